// Stand-in for the Unity engine's TrailRenderer: it keeps how long its trail lasts and draws nothing.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		/// <summary>How long, in seconds, a point of the trail lasts.</summary>
		public float time { get; set; } = 5f;
	}
}
