/*
 * Polls the Escape key (which also reports the Android back button) each frame. It raises
 * BackButtonPressedEvent, passing the number of handlers subscribed at that moment.
 */
using System;

using UnityEngine;

public class BackButtonService : MonoBehaviour
{
    /// <summary>
    /// Returns 0 when no handler is subscribed.
    /// </summary>
    public int NumListeners() { return BackButtonPressedEvent == null ? 0 : BackButtonPressedEvent.GetInvocationList().Length; }

    public event Action<int> BackButtonPressedEvent;

	private void Update()
	{
		if(UnityEngine.Input.GetKeyDown(KeyCode.Escape))
		{
            if (BackButtonPressedEvent != null)
            {
                // A handler can use the count to tell whether other listeners are also waiting.
                BackButtonPressedEvent(BackButtonPressedEvent.GetInvocationList().Length);
            }
		}
	}
}
