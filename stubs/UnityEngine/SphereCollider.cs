// Stand-in for the Unity engine's SphereCollider: like every shape here, taken as the axis-aligned box around it.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float size = 2f * radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
				return new Bounds(transform.position, new Vector3(size, size, size));
			}
		}
	}
}
