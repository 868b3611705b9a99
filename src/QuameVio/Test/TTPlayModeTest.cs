using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuameVio.Test
{
	/// <summary>
	/// A set of tests that run as coroutines in the running game. RunAll runs each test through
	/// RunAsyncTest, which sets up, runs, tears down and logs "PASS" or "FAIL" with the test's name;
	/// the checks log each mismatch as an error starting with "FAIL".
	/// </summary>
	public abstract class TTPlayModeTest : MonoBehaviour
	{
		public int passed { get; private set; }
		public int failed { get; private set; }

		public abstract IEnumerator RunAll();

		protected virtual IEnumerator DoSetUp()
		{
			yield break;
		}

		protected virtual IEnumerator DoTearDown()
		{
			yield break;
		}

		protected IEnumerator RunAsyncTest(System.Func<AsyncTestResult, IEnumerator> test)
		{
			AsyncTestResult result = new AsyncTestResult();

			yield return StartCoroutine(DoSetUp());
			yield return StartCoroutine(test(result));
			yield return StartCoroutine(DoTearDown());

			if (result.success)
			{
				passed++;
				Debug.Log("PASS: " + GetType().Name + "." + test.Method.Name);
			}
			else
			{
				failed++;
				Debug.LogError("FAIL: " + GetType().Name + "." + test.Method.Name);
			}
		}

		public static bool Matches<T>(T expected, T got, string message)
		{
			if (Equals(expected, got))
			{
				return true;
			}
			Debug.LogError("FAIL: expected '" + expected + "', got '" + got + "' - " + message);
			return false;
		}

		/// <summary>
		/// True when got is greater than lowerBound.
		/// </summary>
		public static bool GreaterThan(int lowerBound, int got, string message)
		{
			if (got > lowerBound)
			{
				return true;
			}
			Debug.LogError("FAIL: expected more than '" + lowerBound + "', got '" + got + "' - " + message);
			return false;
		}

		/// <summary>
		/// True when both lists have the same length and every pair matches; every pair is checked.
		/// </summary>
		public static bool ListsMatch<T>(IEnumerable<T> expected, IEnumerable<T> got, MatchFunction<T> match, string message)
		{
			List<T> expectedList = new List<T>(expected);
			List<T> gotList = new List<T>(got);

			if (expectedList.Count != gotList.Count)
			{
				Debug.LogError("FAIL: expected " + expectedList.Count + " entries, got " + gotList.Count + " - " + message);
				return false;
			}

			bool success = true;
			for (int i = 0; i < expectedList.Count; i++)
			{
				success &= match(expectedList[i], gotList[i], message);
			}
			return success;
		}
	}
}
