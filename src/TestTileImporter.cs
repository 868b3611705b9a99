/*
 * Play-mode tests for TileImporter, each a coroutine that fills in an AsyncTestResult. RunAll
 * passes the column conversion test to RunAsyncTest. Setup loads one resource twice, into
 * m_referenceBlock and m_testBlock, so layer and cell comparisons work on two separately built
 * copies, and teardown drops both. The conversion test builds a 5x3 grid by hand and checks that
 * every column and row comes through TiledDataToGroundColumns and then ColDataToGroundPanel
 * unchanged; the serialization test round-trips GroundTileStrip values through JsonUtility. Checks
 * are ANDed into one success flag, so a failed check marks the test failed while the later checks
 * still run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using QuameVio.Test;

public class TestTileImporter : TTPlayModeTest {
	/// <summary>
	/// Both arrays come from the same resource path in LoadTestBlocks and are set to null again in
	/// DoTearDown.
	/// </summary>
	private GroundPanel[] m_referenceBlock;
	private GroundPanel[] m_testBlock;
	public TestTileImporter() {}
	
	public override IEnumerator RunAll() {
		yield return StartCoroutine(RunAsyncTest(ConvertsTiledDataToGroundColumns));
	}
	
	private IEnumerator SameNumberOfLayers(AsyncTestResult result) {
		bool success = true;
		// This assigns rather than ANDs, so it is the first check and the next line accumulates
		// onto it.
		success = GreaterThan(0, m_testBlock.Length, "test block should have at least one layer");
		success &= Matches(m_referenceBlock.Length, m_testBlock.Length, "Reference and test blocks should have the same layer count");
		
		result.success = success;
		
		yield break;
	}
	
	/// <summary>
	/// Casts each tile's type to its integer id so tiles can be compared with the raw ids written
	/// in the expected arrays.
	/// </summary>
	private int[] TilesToInts(IEnumerable<GroundTileData> tiles) {
		List<int> ints = new List<int>();
		foreach (GroundTileData tile in tiles) {
			ints.Add((int)tile.type);
		}
		return ints.ToArray();
	}
	
	private IEnumerator ConvertsTiledDataToGroundColumns(AsyncTestResult result) {
		bool success = true;
		// Rows run top to bottom as in Tiled, so the last row, 0 1 2 3 4, is the bottom of the
		// panel.
		int[] tiledIntArray = {2, 2, 2, 4, 4,
							   1, 2, 2, 3, 5,
							   0, 1, 2, 3, 4, };
		int expectedWidth = 5;
		int expectedHeight = 3;
		
		// TiledDataToGroundColumns reads each column from the bottom up: for column 3 the
		// top-to-bottom ids 4, 3, 3 become the expected 3, 3, 4 below.
		GroundColumnData[] cols = TileImporter.TiledDataToGroundColumns(tiledIntArray, expectedWidth, expectedHeight);
		GroundPanel panel = TileImporter.ColDataToGroundPanel(cols, expectedHeight);
		
		// Logs the expected and received values before returning false, so the console shows which
		// comparison failed.
		MatchFunction<int> intsMatch = delegate(int one, int two, string error) {
			if (one.Equals(two)) {
				return true;
			} else {
				Debug.LogError("FAIL: expected '"+one+"', got '"+two+"' - "+error);
				return false;
			}
		};
		
		// Each call holds x fixed and spans y from 0 to expectedHeight-1, so it reads one column
		// from bottom to top.
		success &= ListsMatch(new int[] {0, 1, 2}, TilesToInts(panel.GetTiles(0, 0, 0, expectedHeight-1)), intsMatch, "Col 0 should be unchanged after conversion through GroundColumnData and GroundPanel");
		success &= ListsMatch(new int[] {1, 2, 2}, TilesToInts(panel.GetTiles(1, 0, 1, expectedHeight-1)), intsMatch, "Col 1 should be unchanged after conversion through GroundColumnData and GroundPanel");
		success &= ListsMatch(new int[] {2, 2, 2}, TilesToInts(panel.GetTiles(2, 0, 2, expectedHeight-1)), intsMatch, "Col 2 should be unchanged after conversion through GroundColumnData and GroundPanel");
		success &= ListsMatch(new int[] {3, 3, 4}, TilesToInts(panel.GetTiles(3, 0, 3, expectedHeight-1)), intsMatch, "Col 3 should be unchanged after conversion through GroundColumnData and GroundPanel");
		success &= ListsMatch(new int[] {4, 5, 4}, TilesToInts(panel.GetTiles(4, 0, 4, expectedHeight-1)), intsMatch, "Col 4 should be unchanged after conversion through GroundColumnData and GroundPanel");
		
		// Row 0 is the bottom row, so it must equal the last line of tiledIntArray, and row 2 must
		// equal the first.
		success &= ListsMatch(new int[] {0, 1, 2, 3, 4}, TilesToInts(panel.GetTiles(0, 0, expectedWidth-1, 0)), intsMatch, "Row 0 should be unchanged after conversion through GroundColumnData and GroundPanel");
		success &= ListsMatch(new int[] {1, 2, 2, 3, 5}, TilesToInts(panel.GetTiles(0, 1, expectedWidth-1, 1)), intsMatch, "Row 1 should be unchanged after conversion through GroundColumnData and GroundPanel");
		success &= ListsMatch(new int[] {2, 2, 2, 4, 4}, TilesToInts(panel.GetTiles(0, 2, expectedWidth-1, 2)), intsMatch, "Row 2 should be unchanged after conversion through GroundColumnData and GroundPanel");
		
		result.success = success;
		
		yield break;
	}
	
	private IEnumerator StacksSerializable(AsyncTestResult result) {
		bool success = true;
		
		GroundTileStrip strip = new GroundTileStrip(Prefabs.Coin, 100);
		
		string stripAsJson = JsonUtility.ToJson(strip);
		GroundTileStrip jsonStrip = JsonUtility.FromJson<GroundTileStrip>(stripAsJson);
		
		success &= MatchesStrip(strip, jsonStrip, "a single GroundTileStrip that has been serialized and then unmarshalled should match the original");
		
		GroundTileStrip[] stripArray = { new GroundTileStrip(Prefabs.Coin, 100), new GroundTileStrip(Prefabs.DownInOneTerrain, 200) };
		
		string stripArrayAsJson = JsonUtility.ToJson(stripArray);
		GroundTileStrip[] jsonStripArray = JsonUtility.FromJson<GroundTileStrip[]>(stripArrayAsJson);
		
		MatchFunction<GroundTileStrip> stripsMatch = delegate(GroundTileStrip one, GroundTileStrip two, string error) {
			if (one.Equals(two)) {
				return true;
			} else {
				Debug.LogError("FAIL: expected '"+one+"', got '"+two+"' - "+error);
				return false;
			}
		};
		
		success &= ListsMatch(stripArray, jsonStripArray, stripsMatch, "an array of GroundTileStrips that have been serialized and then unmarshalled should match the original");
		
		GroundTileStrip[][] doubleStripArray = {
			new GroundTileStrip[] {
				new GroundTileStrip(Prefabs.Coin, 100),
				new GroundTileStrip(Prefabs.DownInOneTerrain, 200),
			},
			new GroundTileStrip[] {
				new GroundTileStrip(Prefabs.ArtTile30Down4, 50),
				new GroundTileStrip(Prefabs.ArtTile30DownToFlat, 60),
			},
		};
		
		// Parsing a fixed JSON text tests unmarshalling apart from ToJson; only the outer array
		// length is checked here.
		string marshalledDoubleStripArrayAsJson = "[[{\"type\":13,\"endY\":100},{\"type\":12,\"endY\":200}],[{\"type\":70,\"endY\":50},{\"type\":108,\"endY\":60}]]";
		GroundTileStrip[][] unmarshalledFixedDoubleStripArray = JsonUtility.FromJson<GroundTileStrip[][]>(marshalledDoubleStripArrayAsJson);
		success &= Matches(2, unmarshalledFixedDoubleStripArray.Length, "json should unmarshal a 2D array with right number of elements");
		
		string doubleStripArrayAsJson = JsonUtility.ToJson(doubleStripArray);
		GroundTileStrip[][] jsonDoubleStripArray = JsonUtility.FromJson<GroundTileStrip[][]>(doubleStripArrayAsJson);
		Debug.Log("["+Time.time+"] "+GetType()+"::StacksSerializable grid as json: "+JsonUtility.ToJson(doubleStripArray));
		
		success &= Matches(doubleStripArray.Length, jsonDoubleStripArray.Length, "2D array of GridTileStrips should have same number of entries before and after serialization");
		
		// Inner arrays are compared by index, so each column's strips must keep their order
		// through the round trip.
		for (int index = 0; index < doubleStripArray.Length; index++) {
			success &= ListsMatch(doubleStripArray[index], jsonDoubleStripArray[index], stripsMatch, "column ["+index+"] in 2D array of GroundTileStrips that have been serialized and then unmarshalled should match the original");
		}
		
		result.success = success;
		
		yield break;
	}
	
	/// <summary>
	/// These are static and have the MatchFunction shape, so MatchesTile can be passed straight to
	/// ListsMatch.
	/// </summary>
	static bool MatchesStrip(GroundTileStrip expected, GroundTileStrip got, string message) {
		return Matches(expected, got, message);
	}
	
	static bool MatchesTile(GroundTileData expected, GroundTileData got, string message) {
		return Matches(expected, got, message);
	}
	
	/// <summary>
	/// Walks every cell of each reference layer and requests a one-cell range from both blocks at
	/// the same layer index.
	/// </summary>
	private IEnumerator AllGridCellsMatch(AsyncTestResult result) {
		bool success = true;
		for (int layerIndex = 0; layerIndex < m_referenceBlock.Length; layerIndex++) {
			for (int width = 0; width < m_referenceBlock[layerIndex].width; width++) {
				for (int height = 0; height < m_referenceBlock[layerIndex].height; height++) {
					success &= ListsMatch(m_referenceBlock[layerIndex].GetTiles(width, height, width, height), m_testBlock[layerIndex].GetTiles(width, height, width, height), MatchesTile, "cells at ["+width+","+height+"] should match");
				}
			}
		}
		
		result.success = success;
		
		yield break;
	}
	
	/// <summary>
	/// Loads the test resource, given by a path relative to a Resources folder, before each test.
	/// </summary>
	protected override IEnumerator DoSetUp() {
		LoadTestBlocks("Medium/Medium_08");
		yield break;
	}
	protected override IEnumerator DoTearDown() {
		m_referenceBlock = null;
		m_testBlock = null;
		yield break;
	}

	
	/// <summary>
	/// Loading twice instead of copying gives two separately built panel arrays, so a cell
	/// comparison cannot pass just by comparing an object with itself.
	/// </summary>
	private void LoadTestBlocks(string resourcePath) {
		m_referenceBlock = TileImporter.LoadGroundPanel(resourcePath);
		m_testBlock = TileImporter.LoadGroundPanel(resourcePath);
	}
}
