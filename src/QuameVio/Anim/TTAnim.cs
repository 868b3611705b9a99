using System;
using QuameVio.UI;
using UnityEngine;

namespace QuameVio.Anim
{
	/// <summary>
	/// The component form of an Anim, so an animated prefab can be set in the inspector and
	/// instantiated: every member is handed to the Anim the subclass builds.
	/// </summary>
	public abstract class TTAnim : MonoBehaviour, Anim, UIHidable
	{
		protected abstract Anim anim { get; }

		public event Action<string> ClipCompleted
		{
			add { anim.ClipCompleted += value; }
			remove { anim.ClipCompleted -= value; }
		}

		public Color color
		{
			get { return anim.color; }
			set { anim.color = value; }
		}

		public bool isPlaying
		{
			get { return anim.isPlaying; }
		}

		public float speed
		{
			get { return anim.speed; }
			set { anim.speed = value; }
		}

		public bool isHidden
		{
			get { return anim.isHidden; }
		}

		public bool isPaused
		{
			get { return anim.isPaused; }
		}

		public string currentClip
		{
			get { return anim.currentClip; }
		}

		public void Hide(bool tf)
		{
			anim.Hide(tf);
		}

		public void Play(string clipName)
		{
			anim.Play(clipName);
		}

		public void Queue(string clipName)
		{
			anim.Queue(clipName);
		}

		public void PlayIfNotPlaying(string clipName)
		{
			anim.PlayIfNotPlaying(clipName);
		}

		public float GetLength(string clipName)
		{
			return anim.GetLength(clipName);
		}

		public bool HasClip(string clipName)
		{
			return anim.HasClip(clipName);
		}

		public bool IsPlaying(string clipName)
		{
			return anim.IsPlaying(clipName);
		}

		public void SetNormalizedTime(string clipName, float normalizedTime)
		{
			anim.SetNormalizedTime(clipName, normalizedTime);
		}
	}
}
