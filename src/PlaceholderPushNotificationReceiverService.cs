/*
 * A MonoBehaviour that satisfies the push-notification and auto-init contracts without doing any
 * work: InitService forwards fixed strings to an empty Init, and the badge getter returns 0.
 */
using UnityEngine;

public class PlaceholderPushNotificationReceiverService : MonoBehaviour, PushNotificationReceiverService, AutoInitService
{

    #region Public Methods

    #region AutoInitService Stuff

	public void InitService( ServiceLocator serviceLocator ) {
		Init("AppKey", "AppSecret");
	}

    #endregion

	public void Init(string UrbanAirshipAppKey, string UrbanAirshipAppSecret)
    {
	}

	public void PushNotificationEventReceived( string data ) {
	}

	public void SetApplicationBadgeCount( int number )
	{

	}

    public int GetApplicationBadgeCount()
    {
        return 0;
    }


	public void ChangeBadgeCount( int howMany ) {

	}

    #endregion

}
