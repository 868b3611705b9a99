// Stand-in for SmoothMoves' runtime clip data: what a BoneAnimation's clips are called, how they wrap and how
// long they last. The bones' keyframes are not here.
using System;
using UnityEngine;

namespace SmoothMoves
{
	[Serializable]
	public class AnimationClipSM_Lite
	{
		public string animationName;
		public WrapMode wrapMode;
		/// <summary>In seconds; 0 for a clip with no length of its own, which lasts one second.</summary>
		public float length;
	}
}
