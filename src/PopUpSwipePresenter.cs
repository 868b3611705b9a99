/*
 * Drives a swipe-to-confirm popup. A slider starts in the middle, and the player must push it to
 * the side that Go picked at random. Bind hooks the slider and the back button, and Unbind removes
 * both. Go resets the slider, plays the popup sound, picks the target side and shows that side's
 * description. LateUpdate moves the slider on key or D-pad input, or carries on a drag that has
 * passed an end. Reaching an end announces success if it is the target side and failure if not,
 * then disables the component. Pressing back also announces failure and disables the component.
 */
using System;
using UnityEngine;

using UI = QuameVio.UI;
using QuameVio.Framework;

public class PopUpSwipePresenter : MBGenericViewComponentPresenter<PopUpSwipeModel, PopUpSwipeView>
{
    /// <summary>
    /// Either 1 (right) or 0 (left), and compared against 0.5 in LateUpdate.
    /// </summary>
    private float targetSliderValue { get; set; }

    /// <summary>
    /// Guards against double-subscribing the slider and back-button handlers.
    /// </summary>
    private bool m_bound;

    /// <summary>
    /// Binding twice only warns.
    /// </summary>
    public override void Bind()
	{
		if (m_bound)
		{
			Debug.LogWarning(string.Format("{{{0}}} Cannot bind. Already bound.", UnityEngine.Time.realtimeSinceStartup));
		}
		else
		{
			base.View.slider.SetValueChangedDelegate(OnSliderValueChanged);
			ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;

			m_bound = true;
		}
	}

	public override void Unbind()
	{
		if (!m_bound)
		{
			Debug.Log(string.Format("{{{0}}} Already unbound but unbinding again.", UnityEngine.Time.realtimeSinceStartup));
		}

		// Removal runs even when not bound, so Unbind can always be called.
		base.View.slider.RemoveValueChangedDelegate(OnSliderValueChanged);
        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;

		m_bound = false;
	}

	public override void Go()
	{
        View.slider.defaultValue = 0.5f;
        lastSliderValue = 0.5f;
        View.slider.Value = 0.5f;

        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

        // The ID string is shown as is, not looked up as a label.
        View.titleText.text = Model.titleId;

		// Example: Random.value 0.3 makes toTheRight false, so the target is 0 and the left
		// description is shown; pushing right past 0.95 then fails.
		bool toTheRight = UnityEngine.Random.value >= 0.5f;
		targetSliderValue = toTheRight ? 1 : 0;
        View.descriptionText.text = toTheRight ? Model.descriptionRightId : Model.descriptionLeftId;
	}

    void OnBackClicked(int ignored)
    {
        // Back counts as a failed swipe; disabling stops LateUpdate from deciding again.
        Model.AnnounceFail();
        this.enabled = false;
    }

	void OnSliderValueChanged(IUIObject sender)
	{
		Debug.Log(string.Format("[{1}] slider has value {0}", View.slider.Value, UnityEngine.Time.time));
        lastSliderValue = View.slider.Value;
	}

    private float lastSliderValue { get; set; }
	/// <summary>
	/// Each held frame moves the slider by 0.05, so going from 0.5 to past 0.95 takes 10 frames.
	/// A drag by touch or mouse counts once it passes an end. Letting go snaps it back to the middle.
	/// </summary>
	private void LateUpdate()
	{
		float increment = 0.05f;

		// The last condition keeps the slider moving each frame once a drag has gone past the end,
		// until it is decided.
		if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightArrow) || UnityEngine.Input.GetAxis("Horizontal-D-Pad") > 0 || lastSliderValue > 0.95f)
		{
			View.slider.Value += increment;
            lastSliderValue = View.slider.Value;

			if (lastSliderValue > 0.95f)
			{
				if (targetSliderValue > 0.5)
				{
                    // Unsubscribing first stops a later back press from also announcing failure
                    // after success.
                    ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
					Model.AnnounceSuccess();
				}
				else
				{
					Model.AnnounceFail();
				}

                // Disabling the component stops LateUpdate, so only one outcome is ever announced.
                this.enabled = false;
			}
		}
		else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftArrow) || UnityEngine.Input.GetAxis("Horizontal-D-Pad") < 0 || lastSliderValue < 0.05f)
		{
			View.slider.Value -= increment;
            lastSliderValue = View.slider.Value;
			
			if (lastSliderValue < 0.05f)
			{
				if (targetSliderValue > 0.5)
				{
					Model.AnnounceFail();
				}
				else
				{
                    ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
					Model.AnnounceSuccess();
				}

                this.enabled = false;
			}
		}
		else if (!UnityEngine.Input.GetMouseButton(0) && UnityEngine.Input.touchCount == 0)
		{
			lastSliderValue = 0.5f;
			View.slider.Value = lastSliderValue;
		}
	}
}
