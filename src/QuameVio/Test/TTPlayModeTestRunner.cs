using System.Collections;
using UnityEngine;

namespace QuameVio.Test
{
	/// <summary>
	/// Runs a play-mode test class in the game: puts it on an object of its own, runs all its tests,
	/// logs the totals and removes it.
	/// </summary>
	public class TTPlayModeTestRunner : MonoBehaviour
	{
		public IEnumerator RunPlayModeTest<T>() where T : TTPlayModeTest
		{
			T test = (new GameObject(typeof(T).Name)).AddComponent<T>();

			yield return test.StartCoroutine(test.RunAll());

			Debug.Log("[" + Time.time + "] " + typeof(T).Name + ": " + test.passed + " passed, " + test.failed + " failed");
			Destroy(test.gameObject);
		}
	}
}
