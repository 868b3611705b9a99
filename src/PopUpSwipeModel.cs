/*
 * Holds the title and left/right description IDs for a swipe popup and raises success or failure
 * events. If an announcement has no subscriber, it logs a warning and returns without throwing.
 */
using System;

public class PopUpSwipeModel : Model
{
	public event Action SwipeSucceeded;
	public event Action SwipeFailed;

	public PopUpSwipeModel(string titleId, string descriptionLeftId, string descriptionRightId)
	{
		this.titleId = titleId;
		this.descriptionLeftId = descriptionLeftId;
		this.descriptionRightId = descriptionRightId;
	}

	public string titleId { get; private set; }
	public string descriptionLeftId { get; private set; }
	public string descriptionRightId { get; private set; }

	public void AnnounceSuccess()
	{
		if (SwipeSucceeded == null)
		{
			// The escaped braces wrap the time in literal braces, for example "{12.5}
			// SwipeSucceeded …".
			UnityEngine.Debug.LogWarning(String.Format("{{{0}}} SwipeSucceeded does not have any listeners.", UnityEngine.Time.realtimeSinceStartup));
			return;
		}

		SwipeSucceeded();
	}

	public void AnnounceFail()
	{
		if (SwipeFailed == null)
		{
			UnityEngine.Debug.LogWarning(String.Format("{{{0}}} SwipeFailed does not have any listeners.", UnityEngine.Time.realtimeSinceStartup));
			return;
		}

		SwipeFailed();
	}
}
