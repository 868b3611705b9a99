using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	/// <summary>
	/// A run's terrain without the run: the run scene with its GameplayManager off and its camera
	/// moved over the origin. The test moves the camera.
	/// </summary>
	class World
	{
		public TerrainManager terrain;
		public GameObject terrainObject;
		public StampFactory stamps;

		public World()
		{
			Boot.Scene(3);
			GameplayManager.instance.enabled = false;
			PugCamera.instance.transform.position = new Vector3(1024, 384, -100);
			terrain = TerrainManager.instance;
			terrainObject = terrain.gameObject;
			stamps = terrainObject.GetComponent<StampFactory>();
		}

		public void Start()
		{
			PugCamera.instance.FrameUpdate();
			terrain.Init(null);
		}

		public void Move(float dx, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				PugCamera.instance.transform.position += new Vector3(dx, 0, 0);
				PugCamera.instance.FrameUpdate();
				terrain.FrameUpdate();
				Engine.Run(1);
			}
		}

		public List<TerrainTile> Tiles()
		{
			return UnityEngine.Object.FindObjectsOfType<TerrainTile>().ToList();
		}
	}

	[Fact]
	public void BlocksStreamFromTheMapsAndTilesComeAndGoWithTheCamera()
	{
		World world = new World();
		List<KeyValuePair<Baddie, Vector3>> baddies = new List<KeyValuePair<Baddie, Vector3>>();
		world.terrain.BaddieLoadedEvent += (b, p) => baddies.Add(new KeyValuePair<Baddie, Vector3>(b, p));
		// Texture data of two names loads no texture, and the terrain starts all the same.
		TextureData twoNames = new TextureData { textureMaterial = new Material((Shader)null), textureLocation = new[] { "rock", "sand" }, colors = new Color[0] };
		world.terrainObject.AddComponent<AutoLoadTextureData>().textureData = new[] { twoNames };
		world.Start();
		world.Move(0, 1);
		Assert.Null(twoNames.textureMaterial.mainTexture);

		// The first map's ground row lies at y = 0 across the view, its first tile at the origin.
		TerrainTile first = world.Tiles().Single(t => t.transform.position == Vector3.zero);
		Assert.Equal(Prefabs.FlatTerrain, first.terrainType);
		for (int x = 0; x < 16; x++)
			Assert.Contains(world.Tiles(), t => t.transform.position == new Vector3(x * 128, 0, 0));
		Assert.All(world.Tiles(), t => Assert.True(t.transform.position.x <= PugCamera.rightEdge + PugCamera.width));
		Assert.Equal("IdiotEasy/IdiotEasy_01", world.terrain.CurrentLevel);

		List<string> levels = new List<string> { world.terrain.CurrentLevel };
		for (int i = 0; i < 140; i++)
		{
			world.Move(64, 1);
			if (levels.Last() != world.terrain.CurrentLevel)
				levels.Add(world.terrain.CurrentLevel);
		}

		Assert.Equal(new[] { "IdiotEasy/IdiotEasy_01", "Easy/Easy_01", "Medium/Medium_08", "Hard/Hard_01", "IdiotEasy/IdiotEasy_01" }, levels);
		Assert.Equal("IdiotEasy/IdiotEasy_01\nHard/Hard_01\nMedium/Medium_08", world.terrain.debugDisplay.m_debugText.Text);
		// Left behind, the first tile went back to its pool and was handed out again ahead.
		Assert.True(first.transform.position.x > PugCamera.leftEdge - PugCamera.width);
		Assert.True(world.Tiles().Count < 3 * 17 * 4);
		// Easy_01 starts at x = 2048, its surface row at y = 0: the bush is at column 3, row 3.
		Assert.Contains(baddies, b => b.Value == new Vector3(2048 + 3 * 128, 128, 0) && b.Key.name == "BushBaddie");
		Assert.Equal(6, baddies.Select(b => b.Key.name).Distinct().Count());
	}

	[Fact]
	public void LevelImportReadsDifficultyAndFlipsTheAnchors()
	{
		GroundPanel[] medium = TileImporter.LoadGroundPanel("Medium/Medium_08");
		Assert.Equal(new[] { "ground", "items" }, medium.Select(p => p.layerName));
		Assert.All(medium, p => Assert.Equal(Difficulties.medium, p.difficulty));
		Assert.All(medium, p => Assert.Equal("Medium/Medium_08", p.filename));
		Assert.Equal(new intVector2(0, 3), medium[0].startAnchor);
		Assert.Equal(new[] { new intVector2(16, 2) }, medium[0].endAnchors);
		Assert.Equal(Difficulties.hard, TileImporter.LoadGroundPanel("Hard/Hard_01")[0].difficulty);
		Assert.Equal(Difficulties.idioteasy, TileImporter.LoadGroundPanel("IdiotEasy/IdiotEasy_01")[0].difficulty);

		// Unknown difficulty; several end anchors; a start that is no anchor reads as (0, 0), the top row.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "TestUnknownDifficulty.json");
		File.WriteAllText(file, "{\"height\":4,\"width\":1,\"properties\":{\"difficulty\":\"nightmare\",\"start\":\"none\",\"finish\":\"(1, 0)(2, 3) \"},"
			+ "\"layers\":[{\"name\":\"ground\",\"columns\":[{\"s\":[{\"t\":0,\"e\":4}]}]}]}");
		GroundPanel[] unknown = null;
		string log = Boot.Log(() => unknown = TileImporter.LoadGroundPanel("TestUnknownDifficulty"));
		File.Delete(file);
		Assert.Contains("Error: ", log);
		Assert.Contains("nightmare", log);
		Assert.Equal(Difficulties.idioteasy, unknown[0].difficulty);
		Assert.Equal(new intVector2(0, 3), unknown[0].startAnchor);
		Assert.Equal(new[] { new intVector2(1, 3), new intVector2(2, 0) }, unknown[0].endAnchors);
	}

	[Fact]
	public void StampsOfABlockComeAndGoWithTheCameraPastATypeTheEnumLacks()
	{
		World world = new World();
		GameObject holder = new GameObject("prefabs");
		holder.SetActive(false);
		StampCollection prefab = new GameObject("IdiotEasyStamps").AddComponent<StampCollection>();
		prefab.transform.parent = holder.transform;
		prefab.filename = "IdiotEasy/IdiotEasy_01";
		prefab.stampMetadatas = new[] { Meta(StampType.MeshFence, 6000), Meta((StampType)99, 6500), Meta(StampType.MeshTree1, 512), Meta(StampType.MeshLampPost, 7000) };
		world.stamps.stampCollectionPrefabs = new[] { prefab };
		world.Start();

		Func<List<Stamp>> stamps = () => UnityEngine.Object.FindObjectsOfType<Stamp>().ToList();
		Assert.Equal(new[] { StampType.MeshTree1 }, stamps().Select(s => s.type));
		Assert.Equal(new Vector3(512, -256 + 100, 0), stamps()[0].transform.position);

		world.Move(64, 40);
		Assert.Equal(new[] { StampType.MeshTree1, StampType.MeshFence }, stamps().Select(s => s.type).OrderBy(t => t));

		// A type the enum lacks is passed over: the lamp post after it comes.
		world.Move(64, 20);
		Assert.Equal(new[] { StampType.MeshLampPost, StampType.MeshFence }, stamps().Select(s => s.type).OrderBy(t => t));

		// The fence and the lamp post are gone; the maps start over, and the next block of the first map brings its tree.
		world.Move(64, 60);
		Assert.Equal(new Vector3(4 * 2048 + 512, -256 + 100, 0), stamps().Single().transform.position);
	}

	static StampMetadata Meta(StampType type, float x)
	{
		return new StampMetadata { type = type, localPosition = new Vector3(x, 100, 0), localRotation = Quaternion.identity, localScale = Vector3.one };
	}

	[Fact]
	public void EachEnvironmentOfTheRunCrossFadesTheTilesAndTheBackgroundAndEachMapPlacesItsStampsAndTheFirstItsSigns()
	{
		GameplayManager run = Boot.Run();
		Material tiles = PrefabFactory.instance.GetPrefab(Prefabs.FlatTerrain).GetComponent<Renderer>().sharedMaterial;
		Material background = run.scrollManager.backgroundRenderer[0].sharedMaterial;
		Func<List<StampType>> stamps = () => UnityEngine.Object.FindObjectsOfType<Stamp>().Select(s => s.type).ToList();
		Assert.Equal("terrain_S1", tiles.mainTexture.name);
		Assert.Contains(StampType.MeshTree1, stamps());
		// Given again, the tiles' texture data keeps the material the tiles draw with.
		TextureData terrainData = UnityEngine.Object.FindObjectOfType<AutoLoadTextureData>().textureData[0];
		TextureLoaderService.instance.ProvideTextureData(terrainData);
		Assert.Same(tiles, terrainData.textureMaterial);
		TutorialCollection signs = UnityEngine.Object.FindObjectOfType<TutorialCollection>();
		Assert.Equal(new[] { "TapToScamper", "SwipeUpToJump", "SwipeDownToFlop" }, signs.GetComponentsInChildren<Renderer>().Where(r => r.enabled).Select(r => r.name));

		Boot.RunUntil(() => run.terrainManager.CurrentLevel == "Medium/Medium_08");
		Engine.Run(70);
		// Slots 3 and 4 of a skin share its fourth texture.
		Assert.Equal(new[] { "terrain_S2", "terrain_S4" }, new[] { tiles.GetTexture("_MainTex").name, tiles.GetTexture("_BufferTex").name });
		Assert.Equal(new[] { "background_S2", "background_S3" }, new[] { background.GetTexture("_MainTex").name, background.GetTexture("_BufferTex").name });
		Assert.Equal(1f, tiles.GetFloat("_Blend"));
		Assert.Equal(1f, background.GetFloat("_Blend"));
		Assert.DoesNotContain(StampType.MeshTree1, stamps());
		Assert.Contains(StampType.MeshLampPost, stamps());
		Assert.True(signs == null);
	}

	[Fact]
	public void BackgroundLayersKeepUpWithTheCameraAndWrapTheirPanels()
	{
		World world = new World();
		world.Start();
		Scroller hills = new GameObject("hills").AddComponent<Scroller>();
		hills.panels = new[] { Panel(hills, 0), Panel(hills, 1500) };
		ScrollManager background = world.terrainObject.AddComponent<ScrollManager>();
		background.scrollers = new[] { hills };
		background.backgroundMaterialAndTexture = new MaterialAndTextures { sharedMaterial = new Material((Shader)null), textures = new Texture[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() } };
		background.backgroundRenderer = new Renderer[0];
		background.Init();
		Assert.Equal(new[] { 1024f, 3072f }, hills.panels.Select(p => p.transform.position.x));
		Assert.True(hills.panels[1].isHidden);

		for (int i = 0; i < 80; i++)
		{
			world.Move(64, 1);
			background.FrameUpdate();
		}
		// The camera went 5120 on and the layer half as far; the second panel showed after 1500, and
		// the first fell behind the view and went on to the right of the second.
		Assert.Equal(2560f, hills.transform.position.x);
		Assert.False(hills.panels[1].isHidden);
		Assert.Equal(hills.panels[1].transform.position.x + 2048, hills.panels[0].transform.position.x);
	}

	static ScrollPanel Panel(Scroller layer, int appearAt)
	{
		GameObject panel = new GameObject("panel");
		panel.transform.parent = layer.transform;
		panel.transform.localScale = new Vector3(2048, 1536, 1);
		panel.AddComponent<Renderer>();
		ScrollPanel scrollPanel = panel.AddComponent<ScrollPanel>();
		scrollPanel.startAppearingDistance = appearAt;
		return scrollPanel;
	}

	[Fact]
	public void InGameTileImportTestPasses()
	{
		Boot.Scene(7);
		string log = Boot.Log(() => Engine.Run(3));
		Assert.Contains("PASS: TestTileImporter.ConvertsTiledDataToGroundColumns", log);
		Assert.Contains("TestTileImporter: 1 passed, 0 failed", log);
		Assert.DoesNotContain("FAIL", log);
	}

	[Fact]
	public void StripLookupFindsTheStripHoldingTheBottomRow()
	{
		GroundStack stack = new GroundStack(4, new[] { new GroundTileStrip(Prefabs.FillTerrain, 3), new GroundTileStrip(Prefabs.Nothing, 7), new GroundTileStrip(Prefabs.Coin, 12) });
		Assert.Equal(new[] { Prefabs.FillTerrain }, stack.GetTiles(3, 3).Select(t => t.type));
		Assert.Equal(new[] { Prefabs.Coin, Prefabs.Coin }, stack.GetTiles(5, 9).Select(t => t.type));
		Assert.Equal(new[] { 8, 9 }, stack.GetTiles(5, 9).Select(t => t.y));
		Assert.Empty(stack.GetTiles(13, 20));
		// A single strip holds its own end row, as each strip of a taller column does.
		GroundStack single = new GroundStack(0, new[] { new GroundTileStrip(Prefabs.FillTerrain, 3) });
		Assert.Single(single.GetTiles(2, 2));
		Assert.Single(single.GetTiles(3, 3));
	}
}
