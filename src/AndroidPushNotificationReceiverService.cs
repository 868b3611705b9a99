/*
 * Sets up Android push-notification handling: when the service locator starts it, InitService
 * calls Init with fixed key and secret strings, then Bind, which has nothing to attach. Init and
 * PushNotificationEventReceived only write timestamped log lines. The badge methods keep no count,
 * and GetApplicationBadgeCount returns 0.
 */
using UnityEngine;

public class AndroidPushNotificationReceiverService : PushNotificationReceiverService, AutoInitService
{

    #region Public Methods


    #region AutoInitService Stuff

	public void InitService( ServiceLocator serviceLocator ) {
		Init("AppKey", "AppSecret");

		Bind();
	}

	private void Bind() {
		//Nothing to bind at the moment.
	}

	private void Unbind() {
		//Nothing to unbind at the moment.
	}

    #endregion


    public void Init(string UrbanAirshipAppKey, string UrbanAirshipAppSecret)
    {
        // Only the key is logged; the secret argument is replaced by "***" so it does not appear
        // in the log.
        Debug.Log( "[" + Time.time + "] - " + GetType() + "::Init(" + UrbanAirshipAppKey + ", ***)");
	}

	public void PushNotificationEventReceived( string data ) {
		Debug.Log( "[" + Time.time + "] - " + GetType() + "::PushNotificationEventReceived(" + data + ")");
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
