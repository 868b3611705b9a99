// Stand-in for the Unity engine's AnimationClip: a blank clip with a name, a length and a wrap mode; it has no
// curves, so playing it moves nothing.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		float m_length;

		public AnimationClip()
		{
		}

		/// <summary>In seconds; a clip with no length of its own (a blank placeholder) lasts one second.</summary>
		public float length
		{
			get { return m_length > 0f ? m_length : 1f; }
			internal set { m_length = value; }
		}

		public WrapMode wrapMode { get; set; }
	}
}
