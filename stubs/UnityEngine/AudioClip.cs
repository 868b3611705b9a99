// Stand-in for the Unity engine's AudioClip: a blank sound asset that keeps its name and sounds nothing.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip()
		{
		}

		/// <summary>Length in seconds. A blank clip has no length of its own and plays for one second.</summary>
		public float length
		{
			get { return 1f; }
		}
	}
}
