using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the screen and popup managers: a node in the manager tree, with fades for renderers.
/// </summary>
public abstract class Manager : MonoBehaviour, HierarchyFrameUpdate
{
	public virtual void Init(HierarchyFrameUpdate parentMaster)
	{
	}

	public virtual void Exit()
	{
	}

	/// <summary>
	/// Fades the renderer's material alpha from 0 to 1 over the duration, then calls fadeEndCall.
	/// </summary>
	protected IEnumerator FadeInRenderer(Renderer thisRenderer, float duration, Action fadeEndCall)
	{
		return FadeRenderer(thisRenderer, 0.0f, 1.0f, duration, fadeEndCall);
	}

	/// <summary>
	/// Fades the renderer's material alpha from 1 to 0 over the duration, then calls fadeEndCall.
	/// </summary>
	protected IEnumerator FadeOutRenderer(Renderer thisRenderer, float duration, Action fadeEndCall)
	{
		return FadeRenderer(thisRenderer, 1.0f, 0.0f, duration, fadeEndCall);
	}

	IEnumerator FadeRenderer(Renderer thisRenderer, float from, float to, float duration, Action fadeEndCall)
	{
		thisRenderer.enabled = true;
		Color myColor = thisRenderer.material.color;
		float timer = 0.0f;
		do
		{
			myColor.a = Mathf.Lerp(from, to, timer / duration);
			thisRenderer.material.color = myColor;
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		} while (timer < duration);

		myColor.a = to;
		thisRenderer.material.color = myColor;
		if (fadeEndCall != null)
		{
			fadeEndCall();
		}
	}

	protected void DefaultDoNothingCallback()
	{
	}
}
