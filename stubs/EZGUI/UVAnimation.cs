// Stand-in for SpriteManager 2's UVAnimation: a named sprite animation. Its frames are not here, only how many
// there are and how fast they play.
using System;

[Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount;
	public float framerate = 15f;

	/// <summary>One pass through the frames, in seconds; an animation with no frames of its own lasts one second.</summary>
	public float GetLength()
	{
		return frameCount > 0 && framerate > 0f ? frameCount / framerate : 1f;
	}
}
