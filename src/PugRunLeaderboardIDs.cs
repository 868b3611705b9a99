/*
 * Holds the number of leaderboard rows to show and the single-run distance board ID.
 */
using UnityEngine;

public class PugRunLeaderboardIDs
{
	public static int LEADERBOARD_HOWMANY_TO_DISPLAY = 25;

	public static PugRunLeaderboardID DISTANCE_SINGLE_RUN = new PugRunLeaderboardID("YOUR_LEADERBOARD_ID");
}
