using System;
using UnityEngine;

namespace QuameVio.Anim
{
	/// <summary>
	/// A set of named clips on one object, played, queued and timed whatever animation system is
	/// underneath. ClipCompleted reports a clip started with Play once it has run its length.
	/// </summary>
	public interface Anim
	{
		event Action<string> ClipCompleted;

		Transform transform { get; }
		GameObject gameObject { get; }
		Color color { get; set; }
		bool isPlaying { get; }
		float speed { get; set; }
		bool isHidden { get; }
		bool isPaused { get; }
		string currentClip { get; }

		void Hide(bool tf);
		void Play(string clipName);
		void Queue(string clipName);
		void PlayIfNotPlaying(string clipName);
		float GetLength(string clipName);
		bool HasClip(string clipName);
		bool IsPlaying(string clipName);
		void SetNormalizedTime(string clipName, float normalizedTime);
	}
}
