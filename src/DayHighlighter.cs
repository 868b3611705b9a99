using UnityEngine;

/// <summary>
/// The row of days of the giveaway's streak; the player's day is the one lit.
/// </summary>
public class DayHighlighter : MonoBehaviour
{
	public GameObject[] days;

	/// <summary>
	/// Lights the day (1 for the first) and no other.
	/// </summary>
	public void HighlightDay(int day)
	{
		for (int i = 0; i < days.Length; i++)
		{
			days[i].SetActive(i == day - 1);
		}
	}
}
