// Stand-in for SmoothMoves' AnimationStateSM: the playing state of one clip of a BoneAnimation, kept by the
// engine's Animation component beside it.
using UnityEngine;

namespace SmoothMoves
{
	public class AnimationStateSM
	{
		readonly Animation m_animation;
		readonly string m_name;

		internal AnimationStateSM(Animation animation, string name)
		{
			m_animation = animation;
			m_name = name;
		}

		AnimationState State
		{
			get { return m_animation[m_name]; }
		}

		public string name
		{
			get { return m_name; }
		}

		public AnimationClip clip
		{
			get { return State.clip; }
		}

		public float length
		{
			get { return State.length; }
		}

		public float speed
		{
			get { return State.speed; }
			set { State.speed = value; }
		}

		public bool enabled
		{
			get { return State.enabled; }
			set { State.enabled = value; }
		}

		public float weight
		{
			get { return State.weight; }
			set { State.weight = value; }
		}

		public float normalizedTime
		{
			get { return State.normalizedTime; }
			set { State.normalizedTime = value; }
		}
	}
}
