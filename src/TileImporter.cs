using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

public sealed class TileImporter {
	public TileImporter() {}
	
	/// <summary>
	/// Loads in a ground panel resource from the Resources folder.
	/// </summary>
	/// <param name="filename">Path to the resource from the Resources folder.</param>
	public static GroundPanel[] LoadGroundPanel(string filename) {
		// Reads the text before UnloadAsset below; the unloaded asset must not be touched
		// afterwards.
		TextAsset resource = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
		
		GroundData tcd = JsonUtility.FromJson<GroundData>(resource.text);
		tcd.filename = filename;
		
		Resources.UnloadAsset(resource);
		
		return ConvertGroundDataToGroundPanel(tcd);
	}
	
	/// <summary>
	/// Converts a fully heightened GroundColumnData into a GroundPanel
	/// </summary>
	/// <param name="cols">A full width heightened set of GroundColumnsData</param>
	/// <returns>A GroundPanel which represents the given ground columns</returns>
	public static GroundPanel ColDataToGroundPanel(GroundColumnData[] cols, int height) {
		// The returned panel's column index equals the position in cols; each strip's type is cast
		// straight to Prefabs.
		GroundStack[] grid = new GroundStack[cols.Length];
		for (int width = 0; width < cols.Length; width++) {
			GroundColumnData col = cols[width];
			GroundTileStrip[] strip = new GroundTileStrip[col.s.Length];
			for (int stackIndex = 0; stackIndex < strip.Length; stackIndex++) {
				strip[stackIndex] = new GroundTileStrip((Prefabs)col.s[stackIndex].t, col.s[stackIndex].e);
			}
			grid[width] = new GroundStack(width, strip);
		}
		return new GroundPanel(height, grid);
	}
	
	public static GroundColumnData[] TiledDataToGroundColumns(int[] tiledData, int width, int height) {
		return TiledDataToGroundColumns(tiledData, width, height, null);
	}
	
	public delegate Prefabs TileTypeIdToPrefabType(int tileTypeId);
	
	/// <summary>
	/// Converts a GroundPanel in the Tiled ground import format to a set of GroundColumnsDatas.
	/// Tiled ground import format is top to bottom, GroundPanel columns strips are bottom to top.
	/// Tiled ground data is width wide and height high, columns strips are left to right
	/// </summary>
	/// <param name="tiledData">The top to bottom data from a tiled import</param>
	/// <param name="width">The width of the tiled ground import</param>
	/// <param name="height">The height of the tiled ground import</param>
	/// <returns>The columns runs of Tiles as data structs, ready to pass to a GroundColumnsData.</returns>
	public static GroundColumnData[] TiledDataToGroundColumns(int[] tiledData, int width, int height, TileTypeIdToPrefabType tToP) {
		// Any mismatch throws before indexing, so a short array never reads out of range.
		if (tiledData.Length != (width * height)) {
			throw new System.Exception("Tiled data length does not match expected width and height: width=" + width + ", height=" + height + ", expectedLength=" + (width * height) + ", data.Length=" + tiledData.Length);
		}
		GroundColumnData[] fullCols = new GroundColumnData[width];
		GroundStripData[] colData = new GroundStripData[height];
		// Number of columns is width
		for (int colIndex = 0; colIndex < width; colIndex++) {
			// Indicates how many stacks in the column data at any one time.
			int step = 0;
			// Find the index on the absolute opposite side to this column
			int index = colIndex + (height - 1) * width;
			// Store the current type id, we can do this as there is state
			// after each iteration.
			int colTypeId = tiledData[index];
			for (int i = 0; i < height; i++) {
				// i counts up from the bottom, so strips come out bottom to top; with width 5,
				// height 3 and i = 1, column 0 reads index 5.
				index = colIndex + (height - 1 - i) * width;
				int tiledId = tiledData[index];
				// Each time the tiled id changes as we move through the data, create a
				// new column strip data.
				if (tiledId != colTypeId) {
					// A change seen at the bottom cell has no run beneath it yet, so it only
					// updates the tracked type.
					if (i > 0) {
						colData[step] = new GroundStripData((int)(tToP == null ? (Prefabs)colTypeId : tToP(colTypeId)), i - 1);
						
						// This step is the result of the change, so move it on.
						step++;
					}
					
					colTypeId = tiledId;
				}
			}
			
			// The run still open at the top is stored here, ending at height, unless the last
			// stored strip already reaches height; an all-one-type column ends with a single
			// strip.
			if (step == 0 || colData[step-1].e < height) {
				// Create a new one
				colData[step] = new GroundStripData((int)(tToP == null ? (Prefabs)colTypeId : tToP(colTypeId)), height);
				step++;
			}
			
			// colData is reused for every column and may hold entries from earlier columns, so
			// only the first step entries are copied out.
			GroundStripData[] cleanColData = new GroundStripData[step];
			Array.Copy(colData, cleanColData, cleanColData.Length);
			fullCols[colIndex] = new GroundColumnData(cleanColData);
		}
		return fullCols;
	}
	
	static GroundPanel[] ConvertGroundDataToGroundPanel(GroundData tcd) {
		GroundPanel[] layers = new GroundPanel[tcd.layers.Length];
		for (int layerIndex = 0; layerIndex < layers.Length; layerIndex++) {
			layers[layerIndex] = ColDataToGroundPanel(tcd.layers[layerIndex].columns, tcd.height);
			layers[layerIndex].layerName = tcd.layers[layerIndex].name;
		}
		// Process metadata
		ProcessMetadata(tcd, layers);
		
		return layers;
	}
	
	static void ProcessMetadata(GroundData tcd, GroundPanel[] layers) {
		Difficulties difficulty = GetDifficulty(tcd);
		
		intVector2 startAnchor = GetStartAnchor(tcd);
		intVector2[] endAnchors = GetEndAnchors(tcd);
		
		// Every layer gets the same endAnchors array instance, so changing one panel's anchors
		// changes all layers.
		foreach (GroundPanel panel in layers) {
			panel.difficulty = difficulty;
			
			panel.startAnchor = startAnchor;
			panel.endAnchors = endAnchors;
			
			panel.filename = tcd.filename;
		}
	}
	
	static intVector2[] GetEndAnchors (GroundData tcd) {
		string incomingEndAnchors = tcd.properties.finish;
		string[] anchors = SplitAnchorStringList(incomingEndAnchors);
		intVector2[] endAnchors = new intVector2[anchors.Length];
		for (int index = 0; index < anchors.Length; index++) {
			endAnchors[index] = ConvertAnchorString(anchors[index]);
			// Anchors are written top-down; this flips them to bottom-up rows. With height 3, y =
			// 0 becomes 2.
			endAnchors[index].y = (tcd.height - 1) - endAnchors[index].y;
		}
		
		return endAnchors;
	}
	
	
	/// <summary>
	/// Split a list of anchor strings, each closed by ')', into an array of individual anchor strings.
	/// </summary>
	/// <param name="incomingAnchorList">String of anchor strings, each closed by ')'.</param>
	/// <returns>An array of anchor strings.</returns>
	static string[] SplitAnchorStringList (string incomingAnchorList) {
		List<string> anchorList = new List<string>(incomingAnchorList.Split(')'));
		// Walks backwards so RemoveAt does not shift entries still to be visited. "(1, 2)(3, 4)"
		// splits into "(1, 2", "(3, 4" and a trailing empty entry, which is dropped.
		for (int index = anchorList.Count-1; index >= 0; index--) {
			anchorList[index] = anchorList[index].Trim();
			if (anchorList[index] == null || anchorList[index] == string.Empty) {
				anchorList.RemoveAt(index);
			}
		}
		return anchorList.ToArray();
	}
	
	/// <summary>
	/// Converts an anchor string to an intVector2.
	/// </summary>
	/// <param name="anchorString">Anchor string in the form "(x, y)" where x and y are integer numbers.</param>
	/// <returns>A new intVector2 representing the string's values.</returns>
	static intVector2 ConvertAnchorString (string anchorString) {
		// Empty, malformed or non-integer input always yields (0, 0), which the callers then flip
		// to row height - 1.
		if (anchorString == null || anchorString == string.Empty) {
			return new intVector2(0, 0);
		}
		string[] anchors = anchorString.Split(',');
		if (anchors.Length != 2) {
			return new intVector2(0, 0);
		}
		string xString = anchors[0];
		string yString = anchors[1];
		// The '(' left by the split and any spaces are trimmed off; "(1, 2" gives x 1 and y 2.
		xString = xString.Trim(new char[] {' ', '(', ')'});
		yString = yString.Trim(new char[] {' ', '(', ')'});
		int x, y;
		if (int.TryParse(xString, out x) && int.TryParse(yString, out y) ) {
			return new intVector2(x, y);
		}
		return new intVector2(0, 0);
	}
	
	/// <summary>
	/// Gets the start anchor.
	/// </summary>
	/// <returns>The start anchor.</returns>
	/// <param name="tcd">GroundData resource.</param>
	static intVector2 GetStartAnchor (GroundData tcd) {
		string incomingStartAnchor = tcd.properties.start;
		intVector2 startAnchor = ConvertAnchorString(incomingStartAnchor);
		startAnchor.y = (tcd.height - 1) - startAnchor.y;
		return startAnchor;
	}
	
	/// <summary>
	/// Get the panel difficulty.
	/// </summary>
	/// <param name="tcd">GroundData resource.</param>
	/// <returns>Parsed difficulty from incoming data.</returns>
	static Difficulties GetDifficulty(GroundData tcd) {
		string difficultyString = tcd.properties.difficulty;
		Difficulties difficulty = Difficulties.idioteasy;
		// Default to idioteasy, no need to do more
		// processing
		if (difficultyString == null || difficultyString == string.Empty) {
			return difficulty;
		}
		// Parse the difficulty string, which is a straight
		// match against values in Difficulties (case insensitive)
		try {
			// Matching ignores case; an unknown name throws ArgumentException, which is logged and
			// leaves idioteasy.
			difficulty = (Difficulties)Enum.Parse(typeof(Difficulties), difficultyString, true);
		}
		catch (ArgumentException ae) {
			Debug.LogError("["+Time.time+"] TileImporter received the invalid difficulty string "+difficultyString+" for file "+tcd.filename+". Returning "+Difficulties.idioteasy+". Error: "+ae);
		}
		return difficulty;
	}

}
