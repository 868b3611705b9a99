using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Streams the terrain of a run: lays out the levels of the TerrainLoader as TerrainBlocks one after
/// another, each block's start anchor on the previous block's end anchor, from one camera width
/// behind the view to one camera width ahead of it, and steps them. The block under the middle of
/// the view is the current level. Its difficulty is the environment (skin): idioteasy 0, easy 1,
/// medium 2, hard 3; entering a new environment is announced.
/// </summary>
public class TerrainManager : MonoBehaviour, HierarchyFrameUpdate, FrameUpdate
{
	/// <summary>
	/// World units per tile side, the unit of the maps' anchors.
	/// </summary>
	const float TILESIZE = 128f;
	const int LASTSKIN = 3;

	public TerrainDebugDisplay debugDisplay;

	public event System.Action<int> NewEnvironmentTransitionEvent;

	/// <summary>
	/// A baddie tile of a block came into view: the baddie prefab and its world position. Not
	/// raised during the boy's boost.
	/// </summary>
	public event System.Action<Baddie, Vector3> BaddieLoadedEvent;

	static TerrainManager m_instance;

	List<TerrainBlock> m_blocks = new List<TerrainBlock>();
	TerrainBlock m_currentBlock;
	int m_nextLevel;
	bool m_boyBoost;

	public static TerrainManager instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(TerrainManager)) as TerrainManager;
			}
			return m_instance;
		}
	}

	/// <summary>
	/// The name of the level panel the pug is on.
	/// </summary>
	public string CurrentLevel { get; private set; }

	public int skinIndex { get; private set; }

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	public void Init(HierarchyFrameUpdate parent)
	{
		StampFactory.instance.Init();

		foreach (AutoLoadTextureData textureData in FindObjectsOfType(typeof(AutoLoadTextureData)))
		{
			textureData.Init();
		}

		m_nextLevel = 0;
		m_currentBlock = null;
		m_boyBoost = false;
		skinIndex = 0;
		CurrentLevel = string.Empty;

		AddBlocksAhead();
	}

	public void FrameUpdate()
	{
		AddBlocksAhead();

		for (int i = 0; i < m_blocks.Count; i++)
		{
			m_blocks[i].FrameUpdate();
		}

		RemoveBlocksBehind();
		UpdateCurrentBlock();

		if (TextureLoaderService.instance != null)
		{
			TextureLoaderService.instance.FrameUpdate();
		}
	}

	public void Exit()
	{
		foreach (TerrainBlock block in m_blocks)
		{
			ExitBlock(block);
		}
		m_blocks.Clear();
	}

	/// <summary>
	/// While the boy's boost lasts, no baddies are handed on.
	/// </summary>
	public void BoyBoost(bool boosting)
	{
		m_boyBoost = boosting;
	}

	void AddBlocksAhead()
	{
		while (m_blocks.Count == 0 || m_blocks[m_blocks.Count - 1].endAnchor.position.x < PugCamera.rightEdge + PugCamera.width)
		{
			GroundPanel[] panels = TerrainLoader.instance.GetLevel(m_nextLevel++);
			Vector3 start = m_blocks.Count == 0 ? transform.position : m_blocks[m_blocks.Count - 1].endAnchor.position;

			TerrainBlock block = (new GameObject(panels[0].filename)).AddComponent<TerrainBlock>();
			block.groundPanel = panels;
			// Placed before Init, which lays the block's stamps out from its position.
			block.transform.position = start - TILESIZE * new Vector3(panels[0].startAnchor.x, panels[0].startAnchor.y, 0f);
			block.Init(this);
			block.BaddieLoadedEvent += OnBaddieLoaded;

			m_blocks.Add(block);
		}
	}

	void RemoveBlocksBehind()
	{
		while (m_blocks.Count > 1 && m_blocks[0].endAnchor.position.x < PugCamera.leftEdge - PugCamera.width)
		{
			ExitBlock(m_blocks[0]);
			m_blocks.RemoveAt(0);
		}
	}

	void ExitBlock(TerrainBlock block)
	{
		block.BaddieLoadedEvent -= OnBaddieLoaded;
		block.Exit();
		Destroy(block.gameObject);
	}

	void UpdateCurrentBlock()
	{
		float viewMiddle = PugCamera.leftEdge + 0.5f * PugCamera.width;

		foreach (TerrainBlock block in m_blocks)
		{
			if (block != m_currentBlock && block.startAnchor.position.x <= viewMiddle && viewMiddle < block.endAnchor.position.x)
			{
				m_currentBlock = block;
				CurrentLevel = block.filename;

				if (debugDisplay != null)
				{
					debugDisplay.AddString(CurrentLevel);
				}

				int newSkinIndex = Mathf.Clamp((int)block.difficulty, 0, LASTSKIN);
				if (newSkinIndex != skinIndex)
				{
					skinIndex = newSkinIndex;
					if (NewEnvironmentTransitionEvent != null)
					{
						NewEnvironmentTransitionEvent(skinIndex);
					}
				}
				return;
			}
		}
	}

	void OnBaddieLoaded(Baddie baddiePrefab, Vector3 position)
	{
		if (!m_boyBoost && BaddieLoadedEvent != null)
		{
			BaddieLoadedEvent(baddiePrefab, position);
		}
	}
}
