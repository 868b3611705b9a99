/*
 * Each function maps elapsed time within a duration to a value running from start toward start
 * plus distance along its own curve. A zero duration returns the end value for any elapsed time
 * that is not negative.
 */
using UnityEngine;

/// <summary>
/// Easing curves in Penner's form: start value, change, elapsed time, duration. Once elapsed time
/// reaches the duration the end value (start + change) is returned.
/// </summary>
public static class Interpolate
{
	public static float Linear(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		return distance * elapsedTime / duration + start;
	}

	public static float EaseInQuad(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		// Turns elapsed time into a 0 to 1 fraction; with start 0 and distance 10, halfway gives
		// 10 × 0.25 = 2.5.
		elapsedTime /= duration;
		return distance * elapsedTime * elapsedTime + start;
	}

	public static float EaseOutQuad(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		elapsedTime /= duration;
		// For fraction t, -t(t - 2) rises fast, then flattens; halfway gives 10 × 0.75 = 7.5.
		return -distance * elapsedTime * (elapsedTime - 2) + start;
	}

	public static float EaseOutSine(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		// Quarter sine wave: halfway gives 10 × sin(π/4), about 7.07.
		return distance * Mathf.Sin(elapsedTime / duration * (Mathf.PI / 2)) + start;
	}

	public static float EaseInExpo(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		return distance * Mathf.Pow(2, 10 * (elapsedTime / duration - 1)) + start;
	}

	public static float EaseOutExpo(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		return distance * (-Mathf.Pow(2, -10 * elapsedTime / duration) + 1) + start;
	}

	public static float EaseInOutExpo(float start, float distance, float elapsedTime, float duration)
	{
		if (elapsedTime >= duration)
		{
			return start + distance;
		}
		// Pins the start, since the curve alone gives distance × 2^-10 at zero.
		if (elapsedTime <= 0)
		{
			return start;
		}
		// Measures time in half-durations: below 1 eases in toward half the distance, above 1
		// eases out; halfway gives start + distance / 2.
		elapsedTime /= duration / 2;
		if (elapsedTime < 1)
		{
			return distance / 2 * Mathf.Pow(2, 10 * (elapsedTime - 1)) + start;
		}
		return distance / 2 * (-Mathf.Pow(2, -10 * (elapsedTime - 1)) + 2) + start;
	}
}
