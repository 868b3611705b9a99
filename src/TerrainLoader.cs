using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the level maps of a run ahead of time, so that a run does not stop to parse them. Its
/// levels are those listed for its terrain type in Resources/Levels/&lt;type&gt;, one map resource a
/// line, in the order a run meets them. It is kept across scenes, so maps read on the title or the
/// loading screen are ready in the run.
/// </summary>
public class TerrainLoader : MonoBehaviour
{
	public TerrainType terrainType = TerrainType.CHARLIE;

	static TerrainLoader m_instance;

	string[] m_levels;
	int m_levelsRead;
	Dictionary<string, GroundPanel[]> m_groundPanels = new Dictionary<string, GroundPanel[]>();

	/// <summary>
	/// The loader in the scene; one is made when there is none.
	/// </summary>
	public static TerrainLoader instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(TerrainLoader)) as TerrainLoader;
				if (m_instance == null)
				{
					m_instance = (new GameObject("TerrainLoader")).AddComponent<TerrainLoader>();
				}
			}
			return m_instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		TextAsset list = Resources.Load("Levels/" + terrainType, typeof(TextAsset)) as TextAsset;
		List<string> levels = new List<string>();
		if (list == null)
		{
			Debug.LogError("[" + Time.time + "] TerrainLoader has no level list Levels/" + terrainType);
		}
		else
		{
			foreach (string line in list.text.Split('\n'))
			{
				if (line.Trim() != string.Empty)
				{
					levels.Add(line.Trim());
				}
			}
		}
		m_levels = levels.ToArray();
	}

	/// <summary>
	/// Reads now the next count levels of the list that have not been read.
	/// </summary>
	public void LoadLevelsImmediately(int count)
	{
		for (; count > 0 && m_levelsRead < m_levels.Length; count--)
		{
			Read(m_levels[m_levelsRead]);
			m_levelsRead++;
		}
	}

	/// <summary>
	/// Reads now every level of the terrain type that has not been read.
	/// </summary>
	public void LoadLevelsImmediately(TerrainType type)
	{
		if (type == terrainType)
		{
			LoadLevelsImmediately(m_levels.Length);
		}
	}

	/// <summary>
	/// The panels of the level at the index in the list, counting on from the start after the last;
	/// read now if they have not been.
	/// </summary>
	public GroundPanel[] GetLevel(int index)
	{
		string filename = m_levels[index % m_levels.Length];
		Read(filename);
		return m_groundPanels[filename];
	}

	void Read(string filename)
	{
		if (!m_groundPanels.ContainsKey(filename))
		{
			m_groundPanels.Add(filename, TileImporter.LoadGroundPanel(filename));
		}
	}
}
