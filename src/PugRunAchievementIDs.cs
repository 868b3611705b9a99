/// <summary>
/// The game's achievements; the ids name them in the game center, the goals are the counts that
/// earn them.
/// </summary>
public static class PugRunAchievementIDs
{
	/// <summary>
	/// Every id is its field's name in lower case, and the entries run in alphabetical order of
	/// their ids. The id is what the game center knows, so editing a string changes which
	/// achievement is meant, while the goal and flag only change how progress is counted and shown.
	/// </summary>
	public static readonly PugRunAchievementID BENCH_KNOCK_TOTAL = new PugRunAchievementID("bench_knock_total", 50, true);
	/// <summary>
	/// Its goal of 10000 matches DISTANCE_TOTAL_1's; BoyBoost hands the achievement service the
	/// run's distance when a boost starts and when it stops.
	/// </summary>
	public static readonly PugRunAchievementID BOOST_TOTAL_DISTANCE = new PugRunAchievementID("boost_total_distance", 10000, true);
	/// <summary>
	/// Two tiers of one count, 10 then 50, both showing progress toward the goal.
	/// </summary>
	public static readonly PugRunAchievementID BOYPOWER_TOTAL_1 = new PugRunAchievementID("boypower_total_1", 10, true);
	public static readonly PugRunAchievementID BOYPOWER_TOTAL_2 = new PugRunAchievementID("boypower_total_2", 50, true);
	public static readonly PugRunAchievementID BUSH_SHAKE_TOTAL = new PugRunAchievementID("bush_shake_total", 100, true);
	public static readonly PugRunAchievementID CAT_TOTAL = new PugRunAchievementID("cat_total", 25, true);
	/// <summary>
	/// Single-run goals show no progress bar, like every other SINGLE_RUN or SINGLERUN entry here:
	/// 250, 500 and 1000 in one run.
	/// </summary>
	public static readonly PugRunAchievementID COINS_SINGLE_RUN_1 = new PugRunAchievementID("coins_single_run_1", 250, false);
	public static readonly PugRunAchievementID COINS_SINGLE_RUN_2 = new PugRunAchievementID("coins_single_run_2", 500, false);
	public static readonly PugRunAchievementID COINS_SINGLE_RUN_3 = new PugRunAchievementID("coins_single_run_3", 1000, false);
	/// <summary>
	/// Across runs the coin goals climb 5000, 25000, 100000, 500000, each with a progress bar.
	/// </summary>
	public static readonly PugRunAchievementID COINS_TOTAL_1 = new PugRunAchievementID("coins_total_1", 5000, true);
	public static readonly PugRunAchievementID COINS_TOTAL_2 = new PugRunAchievementID("coins_total_2", 25000, true);
	public static readonly PugRunAchievementID COINS_TOTAL_3 = new PugRunAchievementID("coins_total_3", 100000, true);
	public static readonly PugRunAchievementID COINS_TOTAL_4 = new PugRunAchievementID("coins_total_4", 500000, true);
	public static readonly PugRunAchievementID CRATE_BREAK_TOTAL = new PugRunAchievementID("crate_break_total", 100, true);
	/// <summary>
	/// DISTANCE_SINGLE_RUN_4 and DISTANCE_TOTAL_1 share the goal 10000; they differ in id and in
	/// whether progress is shown.
	/// </summary>
	public static readonly PugRunAchievementID DISTANCE_SINGLE_RUN_1 = new PugRunAchievementID("distance_single_run_1", 1000, false);
	public static readonly PugRunAchievementID DISTANCE_SINGLE_RUN_2 = new PugRunAchievementID("distance_single_run_2", 2500, false);
	public static readonly PugRunAchievementID DISTANCE_SINGLE_RUN_3 = new PugRunAchievementID("distance_single_run_3", 5000, false);
	public static readonly PugRunAchievementID DISTANCE_SINGLE_RUN_4 = new PugRunAchievementID("distance_single_run_4", 10000, false);
	public static readonly PugRunAchievementID DISTANCE_TOTAL_1 = new PugRunAchievementID("distance_total_1", 10000, true);
	public static readonly PugRunAchievementID DISTANCE_TOTAL_2 = new PugRunAchievementID("distance_total_2", 50000, true);
	public static readonly PugRunAchievementID DISTANCE_TOTAL_3 = new PugRunAchievementID("distance_total_3", 100000, true);
	public static readonly PugRunAchievementID DISTANCE_TOTAL_4 = new PugRunAchievementID("distance_total_4", 250000, true);
	public static readonly PugRunAchievementID DISTANCE_TOTAL_5 = new PugRunAchievementID("distance_total_5", 500000, true);
	public static readonly PugRunAchievementID DISTANCE_TOTAL_6 = new PugRunAchievementID("distance_total_6", 1000000, true);
	/// <summary>
	/// Shows progress though its name has no TOTAL: the flag is set per entry, not read from the
	/// name.
	/// </summary>
	public static readonly PugRunAchievementID FLOP_BREAK_1 = new PugRunAchievementID("flop_break_1", 50, true);
	public static readonly PugRunAchievementID FLOP_SINGLERUN_1 = new PugRunAchievementID("flop_singlerun_1", 10, false);
	public static readonly PugRunAchievementID FLOP_TOTAL_1 = new PugRunAchievementID("flop_total_1", 500, true);
	/// <summary>
	/// GAMEOVER_DISTANCE_1 and GAMEOVER_DISTANCE_2 have the same goal and flag and differ only in
	/// id.
	/// </summary>
	public static readonly PugRunAchievementID GAMEOVER_COINS_1 = new PugRunAchievementID("gameover_coins_1", 77, false);
	public static readonly PugRunAchievementID GAMEOVER_DISTANCE_1 = new PugRunAchievementID("gameover_distance_1", 1, false);
	public static readonly PugRunAchievementID GAMEOVER_DISTANCE_2 = new PugRunAchievementID("gameover_distance_2", 1, false);
	public static readonly PugRunAchievementID JUMP_TOTAL_1 = new PugRunAchievementID("jump_total_1", 1000, true);
	public static readonly PugRunAchievementID NOPENCIL_DISTANCE = new PugRunAchievementID("nopencil_distance", 2000, false);
	/// <summary>
	/// Pencil goals follow the coins' pattern: per run 5 and 10 without a bar, across runs 50, 250
	/// and 1000 with one.
	/// </summary>
	public static readonly PugRunAchievementID PENCILS_SINGLE_RUN_1 = new PugRunAchievementID("pencils_single_run_1", 5, false);
	public static readonly PugRunAchievementID PENCILS_SINGLE_RUN_2 = new PugRunAchievementID("pencils_single_run_2", 10, false);
	public static readonly PugRunAchievementID PENCILS_TOTAL_1 = new PugRunAchievementID("pencils_total_1", 50, true);
	public static readonly PugRunAchievementID PENCILS_TOTAL_2 = new PugRunAchievementID("pencils_total_2", 250, true);
	public static readonly PugRunAchievementID PENCILS_TOTAL_3 = new PugRunAchievementID("pencils_total_3", 1000, true);
	/// <summary>
	/// Each entry with a goal of 1 shows no progress bar, from here to the end as well as the two
	/// GAMEOVER_DISTANCE entries above.
	/// </summary>
	public static readonly PugRunAchievementID PURCHASE_BOY_1 = new PugRunAchievementID("purchase_boy_1", 1, false);
	public static readonly PugRunAchievementID PURCHASE_ERASER_1 = new PugRunAchievementID("purchase_eraser_1", 1, false);
	/// <summary>
	/// TIRE_RIDE_TOTAL shares the goal 100 with CRATE_BREAK_TOTAL and BUSH_SHAKE_TOTAL.
	/// </summary>
	public static readonly PugRunAchievementID TIRE_RIDE_TOTAL = new PugRunAchievementID("tire_ride_total", 100, true);
	/// <summary>
	/// The TOTAL_GAMES goals climb 10, 100 and 500, with progress shown.
	/// </summary>
	public static readonly PugRunAchievementID TOTAL_GAMES_1 = new PugRunAchievementID("total_games_1", 10, true);
	public static readonly PugRunAchievementID TOTAL_GAMES_2 = new PugRunAchievementID("total_games_2", 100, true);
	public static readonly PugRunAchievementID TOTAL_GAMES_3 = new PugRunAchievementID("total_games_3", 500, true);
	/// <summary>
	/// Upgrade entries, plain and _FULL alike, have goal 1 and no progress bar.
	/// </summary>
	public static readonly PugRunAchievementID UPGRADE_BALLOON = new PugRunAchievementID("upgrade_balloon", 1, false);
	public static readonly PugRunAchievementID UPGRADE_BALLOON_FULL = new PugRunAchievementID("upgrade_balloon_full", 1, false);
	public static readonly PugRunAchievementID UPGRADE_BOY = new PugRunAchievementID("upgrade_boy", 1, false);
	public static readonly PugRunAchievementID UPGRADE_BOY_FULL = new PugRunAchievementID("upgrade_boy_full", 1, false);
	public static readonly PugRunAchievementID UPGRADE_COINBAG = new PugRunAchievementID("upgrade_coinbag", 1, false);
	public static readonly PugRunAchievementID UPGRADE_COINBAG_FULL = new PugRunAchievementID("upgrade_coinbag_full", 1, false);
	public static readonly PugRunAchievementID UPGRADE_ERASER_FULL = new PugRunAchievementID("upgrade_eraser_full", 1, false);
	public static readonly PugRunAchievementID UPGRADE_MAGNET = new PugRunAchievementID("upgrade_magnet", 1, false);
	/// <summary>
	/// The last entry; a new one keeps the alphabetical order by going in at the place of its id.
	/// </summary>
	public static readonly PugRunAchievementID UPGRADE_MAGNET_FULL = new PugRunAchievementID("upgrade_magnet_full", 1, false);
}
