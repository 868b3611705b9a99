// Stand-in for the Unity engine's AnimationState: one clip of an Animation, with its time, speed and weight.
// Its Animation advances it each frame; nothing is posed.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal readonly Animation m_animation;
		/// <summary>Seconds left before a state faded out by CrossFade stops; negative when not fading.</summary>
		internal float m_fadeOutLeft = -1f;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_animation = animation;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip.length; }
		}

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
			m_fadeOutLeft = -1f;
		}

		/// <summary>Moves the time on by one frame; a clip played once stops at its end (or its start, played backwards).</summary>
		internal void Advance(float deltaTime)
		{
			time += deltaTime * speed;
			if (m_fadeOutLeft >= 0f)
			{
				m_fadeOutLeft -= deltaTime;
				if (m_fadeOutLeft <= 0f)
				{
					Stop();
					return;
				}
			}
			switch (wrapMode)
			{
				case WrapMode.Loop:
				case WrapMode.PingPong:
					time -= Mathf.FloorToInt(time / length) * length;
					break;
				case WrapMode.ClampForever:
					time = Mathf.Clamp(time, 0f, length);
					break;
				default:
					if ((speed > 0f && time >= length) || (speed < 0f && time <= 0f))
						Stop();
					break;
			}
		}
	}
}
