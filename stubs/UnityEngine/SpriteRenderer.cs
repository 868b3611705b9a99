// Stand-in for the Unity engine's SpriteRenderer: it keeps its sprite and tint and draws nothing.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
