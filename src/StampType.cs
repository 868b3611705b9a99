/// <summary>
/// The foreground scenery a stamp shows; stored as a number in a StampCollection's metadata.
/// </summary>
public enum StampType
{
	MeshTree1,
	MeshTree2,
	MeshTree3,
	MeshTree4,
	MeshMushroom,
	MeshFoliage,
	MeshFoliage2,
	MeshFoliage3,
	MeshLampPost,
	MeshBone1,
	MeshBone2,
	MeshMush2,
	MeshBricks1,
	MeshBricks2,
	MeshFence
}
