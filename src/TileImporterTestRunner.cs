/*
 * Unity component that starts the TileImporter play-mode tests as a coroutine in Start.
 */
using UnityEngine;

using QuameVio.Test;

public class TileImporterTestRunner : TTPlayModeTestRunner {
	public TileImporterTestRunner() : base() {
	}
	private void Start() {
		StartCoroutine(RunPlayModeTest<TestTileImporter>());
	}
}
