/// <summary>
/// Every object a level map can place and every mesh the factories build. The numbers are stored in
/// the maps (a strip's type id), so a value must never change: ground tiles are 0 to 12, pick-ups 13
/// and 14, baddies 20 to 25, foreground meshes 30 to 44, art tiles 60 to 119. Nothing, the empty
/// rows of a column, lies outside them all.
/// </summary>
public enum Prefabs
{
	Nothing = -1,

	FlatTerrain = 0,
	FillTerrain = 1,
	UpInOneTerrain = 11,
	DownInOneTerrain = 12,

	Coin = 13,
	Hoop = 14,

	BushBaddie = 20,
	BenchBaddie = 21,
	TireBaddie = 22,
	ReverseTireBaddie = 23,
	CrateBaddie = 24,
	DeathBaddie = 25,

	FGTree1 = 30,
	FGTree2 = 31,
	FGTree3 = 32,
	FGTree4 = 33,
	MeshFGMush = 34,
	MeshFGMush2 = 35,
	MeshFGFoliage = 36,
	MeshFGFoliage2 = 37,
	MeshFGFoliage3 = 38,
	MeshFGLampPost = 39,
	MeshFGBone = 40,
	MeshFGBoneGrass = 41,
	MeshBricks1 = 42,
	MeshBricks2 = 43,
	MeshFence = 44,

	ArtTile30Down4 = 70,
	ArtTile30DownToFlat = 108,
}
