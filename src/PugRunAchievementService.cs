/*
 * Keeps per-run and lifetime gameplay counters, checks them against achievement goals, reports
 * unlocks and partial progress through the game-center service, and sends run and purchase
 * analytics to Flurry. AppStartUp loads lifetime totals from save data once and signs in.
 * LevelStart clears the run counters and turns off saving. Gameplay event methods and the
 * throttled LevelProgress then add to both sets of counters. LevelOver or LevelQuit turns saving
 * back on and applies the final deltas. Each counter setter does the award checks, so assigning a
 * property is what triggers achievements. m_updateCoinAndDistanceProgress decides whether lifetime
 * totals are written to the save and whether partial progress is sent.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using RALRENOR.Framework;

public class PugRunAchievementService : AutoInitService
{
	/// <summary>
	/// Filled lazily by the gameCenterService property, not by InitService.
	/// </summary>
	private IGameCenterPlayStoreService m_gameCenterService;

	/// <summary>
	/// Overall* fields mirror lifetime totals kept in save data; Level* fields count only the
	/// current run and are zeroed by ClearLevelSpecificValues.
	/// </summary>
	private int m_overallTotalDistance;
	private int m_levelDistance;
	private int m_overallTotalCoins;
	private int m_levelCoins;
	private int m_overallTotalPencils;
	private int m_levelPencils;
	private int m_overallPlays;
	private int m_overallJumps;
	private int m_levelJumps;
	private int m_overallSlides;
	private int m_levelSlides;
	private int m_overallComboDives;
	private int m_levelComboDives;
	private int m_overallBoostDistance;
	private int m_levelBoostDistance;
	private int m_overallCrateBreak;
	private int m_levelCrateBreak;
	private int m_overallBushShake;
	private int m_levelBushShake;
	private int m_overallTireRide;
	private int m_levelTireRide;
	private int m_overallBenchKnock;
	private int m_levelBenchKnock;
	private int m_overallBoys;
	private int m_levelBoys;
	private int m_overallCats;
	private int m_levelCats;
	private Difficulties m_levelDifficulty;

	/// <summary>
	/// Time.time of the last LevelProgress call that was accepted. It starts at 0, so calls in the
	/// first two seconds of app time are dropped.
	/// </summary>
	private float m_levelUpdateTimer;
	/// <summary>
	/// Counts purchases logged since the app started; AppStartUp resets it and each
	/// SpecialPurchaseFlurryEvent raises it before logging.
	/// </summary>
	private int m_purchaseIndex;
	/// <summary>
	/// While false, lifetime setters skip writing to save data and award checks send only full
	/// completions, not partial progress. LevelStart clears it; LevelOver and LevelQuit set it.
	/// </summary>
	private bool m_updateCoinAndDistanceProgress;
	/// <summary>
	/// Makes AppStartUp run its body only on the first call.
	/// </summary>
	private bool m_didInit;

	/// <summary>
	/// Activations per power-up type in the current run, keyed by type name. LevelStart rebuilds it
	/// with every known type at 0.
	/// </summary>
	private Dictionary<string, int> m_powerUpsUsed = new Dictionary<string, int>();
	/// <summary>
	/// Distance where the open boost began; -1 means no boost is being measured.
	/// </summary>
	private int m_startBoostDistance = -1;
	/// <summary>
	/// Achievement IDs already reported as complete in this session, so AwardAchievement does not
	/// report them again. Only ResetState empties it.
	/// </summary>
	private List<string> m_waitingForCallbackList = new List<string>();

	#region ServiceLocator Bindings

	/// <summary>
	/// Stores the save service first, because the counter setters and ClearPersistentValues read
	/// it. Reading gameCenterService also caches the game-center lookup; if that lookup is null,
	/// Bind is skipped and only a warning is logged.
	/// </summary>
	public void InitService( ServiceLocator serviceLocator ) {
		Debug.Log("[" + Time.time + "] Achievement service initting.");
		save = serviceLocator.GetService<SaveService>();
		if( gameCenterService == null ){
			Debug.LogWarning("[" + Time.time + "] Need to register the GameCenterService before registering the PugRunAchievementService. PugRunAchievementService will not work.");
		}else{
			Bind();
		}
	}

	private void Bind() {
		//Nothing to bind at the moment.
	}

	private void Unbind() {
		//Nothing to unbind at the moment.
	}

	#endregion

	/// <summary>
	/// AppStartUp loads totals while m_updateCoinAndDistanceProgress is normally still false, so
	/// the setters do not write back and only check for full completions. Those checks run before
	/// Authenticate is requested, so AwardAchievement returns early unless the service already
	/// reports being signed in.
	/// </summary>
	public void AppStartUp()
	{
		if( m_didInit ){
			return;
		}
		m_didInit = true;

		ClearPersistentValues(false);
		ClearLevelSpecificValues();
		m_purchaseIndex = 0;

		gameCenterService.Init();
		// Lists are refreshed only after a successful sign-in; a failed sign-in is ignored here.
		gameCenterService.Authenticate( success => {
			if( success ){
				gameCenterService.RefreshAchievementList();
				gameCenterService.RefreshLeaderboardList( new string[]{ PugRunLeaderboardIDs.DISTANCE_SINGLE_RUN.Id } );
			}
		});
	}

	/// <summary>
	/// Zeroes the run counters through their setters, so award checks run with 0.
	/// UpdateAchievementProgress never lowers reported progress, so these checks cannot undo
	/// earlier progress.
	/// </summary>
	private void ClearLevelSpecificValues()
	{
		LevelDistance = 0;
		LevelCoins = 0;
		LevelPencils = 0;
		LevelJumps = 0;
		LevelSlides = 0;
		LevelComboDives = 0;
		LevelBoostDistance = 0;
		LevelCrateBreak = 0;
		LevelBushShake = 0;
		LevelTireRide = 0;
		LevelBenchKnock = 0;
		LevelBoys = 0;
		LevelCats = 0;
	}

	/// <summary>
	/// Passing true zeroes the totals; passing false copies them from save.data.achievements.
	/// Either way each setter runs. OverallPlays writes its value to the save unconditionally,
	/// while the other totals are written only when m_updateCoinAndDistanceProgress is true.
	/// </summary>
	private void ClearPersistentValues( bool clearSave )
	{
		if( clearSave ){
			OverallTotalDistance = 0;
			OverallTotalCoins = 0;
			OverallTotalPencils = 0;
			OverallPlays = 0;
			OverallJumps = 0;
			OverallSlides = 0;
			OverallComboDives = 0;
			OverallBoostDistance = 0;
			OverallCrateBreak = 0;
			OverallBushShake = 0;
			OverallTireRide = 0;
			OverallBenchKnock = 0;
			OverallBoys = 0;
			OverallCats = 0;
		}else{
			var achievements = save.data.achievements;
			OverallTotalDistance = achievements.totalDistance;
			OverallTotalCoins = achievements.totalCoins;
			OverallTotalPencils = achievements.totalPencils;
			OverallPlays = achievements.totalPlays;
			OverallJumps = achievements.totalJumps;
			OverallSlides = achievements.totalSlides;
			OverallComboDives = achievements.totalComboDives;
			OverallBoostDistance = achievements.totalBoostDistance;
			OverallCrateBreak = achievements.totalCratesBroken;
			OverallBushShake = achievements.totalBushesShakenOff;
			OverallTireRide = achievements.totalTiresRidden;
			OverallBenchKnock = achievements.totalBenchesRanInto;
			OverallBoys = achievements.totalBoyPowerupsUsed;
			OverallCats = achievements.totalCatsFought;
		}
	}

	/// <summary>
	/// Zeroes lifetime and run counters and forgets reported IDs, so the same achievements can be
	/// reported again later.
	/// </summary>
	public void ResetState()
	{
		ClearPersistentValues(true);
		ClearLevelSpecificValues();
		m_waitingForCallbackList.Clear();
	}

	/// <summary>
	/// Caches the locator result; if the lookup returns null, it is retried on the next access.
	/// </summary>
	private IGameCenterPlayStoreService gameCenterService {
		get {
			if( m_gameCenterService == null ){
				m_gameCenterService = ServiceLocator.Get.GetService<IGameCenterPlayStoreService>();
			}
			return m_gameCenterService;
		}
	}

	#region Properties

	/// <summary>
	/// Every lifetime setter follows this pattern: store the value, copy it to save data when
	/// saving is on, then check each tier. With saving off, only full completions are reported.
	/// </summary>
	public int OverallTotalDistance {
		get { return m_overallTotalDistance; }
		private set {
			m_overallTotalDistance = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalDistance = value;
			}
			CheckAwardAchievement( m_overallTotalDistance, PugRunAchievementIDs.DISTANCE_TOTAL_1, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalDistance, PugRunAchievementIDs.DISTANCE_TOTAL_2, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalDistance, PugRunAchievementIDs.DISTANCE_TOTAL_3, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalDistance, PugRunAchievementIDs.DISTANCE_TOTAL_4, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalDistance, PugRunAchievementIDs.DISTANCE_TOTAL_5, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalDistance, PugRunAchievementIDs.DISTANCE_TOTAL_6, m_updateCoinAndDistanceProgress );
		}
	}

	/// <summary>
	/// Run distances are never saved; each of the four tiers is checked on every assignment.
	/// </summary>
	public int LevelDistance {
		get { return m_levelDistance; }
		private set {
			m_levelDistance = value;
			CheckAwardAchievement( m_levelDistance, PugRunAchievementIDs.DISTANCE_SINGLE_RUN_1, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_levelDistance, PugRunAchievementIDs.DISTANCE_SINGLE_RUN_2, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_levelDistance, PugRunAchievementIDs.DISTANCE_SINGLE_RUN_3, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_levelDistance, PugRunAchievementIDs.DISTANCE_SINGLE_RUN_4, m_updateCoinAndDistanceProgress );
		}
	}

	public int OverallTotalCoins {
		get { return m_overallTotalCoins; }
		private set {
			m_overallTotalCoins = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalCoins = value;
			}
			CheckAwardAchievement( m_overallTotalCoins, PugRunAchievementIDs.COINS_TOTAL_1, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalCoins, PugRunAchievementIDs.COINS_TOTAL_2, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalCoins, PugRunAchievementIDs.COINS_TOTAL_3, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalCoins, PugRunAchievementIDs.COINS_TOTAL_4, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelCoins {
		get { return m_levelCoins; }
		private set {
			m_levelCoins = value;
			CheckAwardAchievement( m_levelCoins, PugRunAchievementIDs.COINS_SINGLE_RUN_1, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_levelCoins, PugRunAchievementIDs.COINS_SINGLE_RUN_2, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_levelCoins, PugRunAchievementIDs.COINS_SINGLE_RUN_3, m_updateCoinAndDistanceProgress );
		}
	}

	public int OverallTotalPencils {
		get { return m_overallTotalPencils; }
		private set {
			m_overallTotalPencils = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalPencils = value;
			}
			CheckAwardAchievement( m_overallTotalPencils, PugRunAchievementIDs.PENCILS_TOTAL_1, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalPencils, PugRunAchievementIDs.PENCILS_TOTAL_2, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallTotalPencils, PugRunAchievementIDs.PENCILS_TOTAL_3, m_updateCoinAndDistanceProgress );
		}
	}

	/// <summary>
	/// Uses the two-argument check, so partial progress is sent mid-run whatever the saving flag
	/// says.
	/// </summary>
	public int LevelPencils {
		get { return m_levelPencils; }
		private set {
			m_levelPencils = value;
			CheckAwardAchievement( m_levelPencils, PugRunAchievementIDs.PENCILS_SINGLE_RUN_1 );
			CheckAwardAchievement( m_levelPencils, PugRunAchievementIDs.PENCILS_SINGLE_RUN_2 );
		}
	}

	/// <summary>
	/// Unlike the other totals, plays are written to save data on every assignment, and the
	/// two-argument check always sends partial progress.
	/// </summary>
	public int OverallPlays {
		get { return m_overallPlays; }
		private set {
			m_overallPlays = value;
			save.data.achievements.totalPlays = value;
			CheckAwardAchievement( m_overallPlays, PugRunAchievementIDs.TOTAL_GAMES_1 );
			CheckAwardAchievement( m_overallPlays, PugRunAchievementIDs.TOTAL_GAMES_2 );
			CheckAwardAchievement( m_overallPlays, PugRunAchievementIDs.TOTAL_GAMES_3 );
		}
	}

	public int OverallJumps {
		get { return m_overallJumps; }
		private set {
			m_overallJumps = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalJumps = value;
			}
			CheckAwardAchievement( m_overallJumps, PugRunAchievementIDs.JUMP_TOTAL_1, m_updateCoinAndDistanceProgress );
		}
	}

	/// <summary>
	/// Run jumps are only counted; no achievement is tied to them.
	/// </summary>
	public int LevelJumps {
		get { return m_levelJumps; }
		private set { m_levelJumps = value; }
	}

	public int OverallSlides {
		get { return m_overallSlides; }
		private set {
			m_overallSlides = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalSlides = value;
			}
			CheckAwardAchievement( m_overallSlides, PugRunAchievementIDs.FLOP_TOTAL_1, m_updateCoinAndDistanceProgress );
		}
	}

	/// <summary>
	/// Uses the two-argument check, so flop progress is sent even while saving is off.
	/// </summary>
	public int LevelSlides {
		get { return m_levelSlides; }
		private set {
			m_levelSlides = value;
			CheckAwardAchievement( m_levelSlides, PugRunAchievementIDs.FLOP_SINGLERUN_1 );
		}
	}

	public int OverallComboDives {
		get { return m_overallComboDives; }
		private set {
			m_overallComboDives = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalComboDives = value;
			}
			CheckAwardAchievement( m_overallComboDives, PugRunAchievementIDs.FLOP_BREAK_1, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelComboDives {
		get { return m_levelComboDives; }
		private set { m_levelComboDives = value; }
	}

	public int OverallBoostDistance {
		get { return m_overallBoostDistance; }
		private set {
			m_overallBoostDistance = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalBoostDistance = value;
			}
			CheckAwardAchievement( m_overallBoostDistance, PugRunAchievementIDs.BOOST_TOTAL_DISTANCE, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelBoostDistance {
		get { return m_levelBoostDistance; }
		private set { m_levelBoostDistance = value; }
	}

	public int OverallCrateBreak {
		get { return m_overallCrateBreak; }
		private set {
			m_overallCrateBreak = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalCratesBroken = value;
			}
			CheckAwardAchievement( m_overallCrateBreak, PugRunAchievementIDs.CRATE_BREAK_TOTAL, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelCrateBreak {
		get { return m_levelCrateBreak; }
		private set { m_levelCrateBreak = value; }
	}

	public int OverallBushShake {
		get { return m_overallBushShake; }
		private set {
			m_overallBushShake = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalBushesShakenOff = value;
			}
			CheckAwardAchievement( m_overallBushShake, PugRunAchievementIDs.BUSH_SHAKE_TOTAL, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelBushShake {
		get { return m_levelBushShake; }
		private set { m_levelBushShake = value; }
	}

	public int OverallTireRide {
		get { return m_overallTireRide; }
		private set {
			m_overallTireRide = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalTiresRidden = value;
			}
			CheckAwardAchievement( m_overallTireRide, PugRunAchievementIDs.TIRE_RIDE_TOTAL, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelTireRide {
		get { return m_levelTireRide; }
		private set { m_levelTireRide = value; }
	}

	public int OverallBenchKnock {
		get { return m_overallBenchKnock; }
		private set {
			m_overallBenchKnock = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalBenchesRanInto = value;
			}
			CheckAwardAchievement( m_overallBenchKnock, PugRunAchievementIDs.BENCH_KNOCK_TOTAL, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelBenchKnock {
		get { return m_levelBenchKnock; }
		private set { m_levelBenchKnock = value; }
	}

	public int OverallBoys {
		get { return m_overallBoys; }
		private set {
			m_overallBoys = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalBoyPowerupsUsed = value;
			}
			CheckAwardAchievement( m_overallBoys, PugRunAchievementIDs.BOYPOWER_TOTAL_1, m_updateCoinAndDistanceProgress );
			CheckAwardAchievement( m_overallBoys, PugRunAchievementIDs.BOYPOWER_TOTAL_2, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelBoys {
		get { return m_levelBoys; }
		private set { m_levelBoys = value; }
	}

	public int OverallCats {
		get { return m_overallCats; }
		private set {
			m_overallCats = value;
			if( m_updateCoinAndDistanceProgress ){
				save.data.achievements.totalCatsFought = value;
			}
			CheckAwardAchievement( m_overallCats, PugRunAchievementIDs.CAT_TOTAL, m_updateCoinAndDistanceProgress );
		}
	}

	public int LevelCats {
		get { return m_levelCats; }
		private set { m_levelCats = value; }
	}

	public Difficulties LevelDifficulty {
		get { return m_levelDifficulty; }
		set { m_levelDifficulty = value; }
	}

	#endregion

	#region Game Events

	/// <summary>
	/// Clears the run counters, then logs a timed "GameStart" event naming up to three equipped
	/// power-ups. For example, two equipped items give the keys EquippedItem1 and EquippedItem2 and
	/// no third key.
	/// </summary>
	public void LevelStart()
	{
		ClearLevelSpecificValues();

		Dictionary<string, string> equippedParams = new Dictionary<string, string>();
		for( int i = 0; i < 3; i++ ){
			InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
			if( inventory.EquippedPowerUps.Length > i ){
				equippedParams.Add( "EquippedItem" + (i + 1).ToString(), inventory.EquippedPowerUps[i].ToString() );
			}
		}
		ServiceLocator.Get.GetService<FlurryService>().LogEvent( "GameStart", equippedParams, true );

		// Each known type must be present at 0, because ActivatePowerUp increments through the
		// indexer, and a Dictionary indexer throws KeyNotFoundException for a missing key.
		m_powerUpsUsed = new Dictionary<string, int>();
		foreach( string powerUpType in PowerUpItemType.GetAllTypesList() ){
			m_powerUpsUsed.Add( powerUpType, 0 );
		}
		m_updateCoinAndDistanceProgress = false;
	}

	/// <summary>
	/// Feeds in-run distance and coins, but returns early unless more than two seconds of Time.time
	/// have passed since the last accepted call.
	/// </summary>
	public void LevelProgress( int distance, int coins )
	{
		if( Time.time - m_levelUpdateTimer <= 2f ){
			return;
		}
		m_levelUpdateTimer = Time.time;

		// The total receives only the gain since the last report, so it must be computed before
		// LevelDistance is overwritten. For example, LevelDistance 120 and distance 150 add 30 to
		// the total.
		OverallTotalDistance += distance - LevelDistance;
		LevelDistance = distance;
		OverallTotalCoins += coins - LevelCoins;
		LevelCoins = coins;

		// The no-pencil distance award is possible only while no pencil has been collected this
		// run.
		if( LevelPencils == 0 ){
			CheckAwardAchievement( LevelDistance, PugRunAchievementIDs.NOPENCIL_DISTANCE );
		}
	}

	/// <summary>
	/// Turning saving on before the final deltas makes the distance and coin setters write to save
	/// data and send partial progress.
	/// </summary>
	public void LevelOver( int distance, int coins )
	{
		m_updateCoinAndDistanceProgress = true;
		ServiceLocator.Get.GetService<FlurryService>().EndTimedEvent( "GameStart" );

		OverallTotalDistance += distance - LevelDistance;
		LevelDistance = distance;
		OverallTotalCoins += coins - LevelCoins;
		LevelCoins = coins;

		// Re-assigning stores the totals now that progress saving is enabled.
		OverallBenchKnock = OverallBenchKnock;
		OverallBoostDistance = OverallBoostDistance;
		OverallBoys = OverallBoys;
		OverallBushShake = OverallBushShake;
		OverallCats = OverallCats;
		OverallComboDives = OverallComboDives;
		OverallCrateBreak = OverallCrateBreak;
		OverallJumps = OverallJumps;
		OverallSlides = OverallSlides;
		OverallTireRide = OverallTireRide;
		OverallTotalPencils = OverallTotalPencils;
		// Adding one play runs the setter, which saves the count and checks the total-games tiers.
		OverallPlays++;

		if( LevelPencils == 0 ){
			CheckAwardAchievement( LevelDistance, PugRunAchievementIDs.NOPENCIL_DISTANCE );
		}
		// The coin award needs an exact match with the goal, not a minimum; the distance awards
		// use inclusive windows of 500 to 700 and 1000 to 1100.
		if( LevelCoins == PugRunAchievementIDs.GAMEOVER_COINS_1.Goal ){
			AwardAchievement( PugRunAchievementIDs.GAMEOVER_COINS_1.Id );
		}
		if( LevelDistance >= 500 && LevelDistance <= 700 ){
			AwardAchievement( PugRunAchievementIDs.GAMEOVER_DISTANCE_1.Id );
		}
		if( LevelDistance >= 1000 && LevelDistance <= 1100 ){
			AwardAchievement( PugRunAchievementIDs.GAMEOVER_DISTANCE_2.Id );
		}

		// The leaderboard receives the raw distance passed in, and the Flurry "GameEnd" event
		// follows.
		gameCenterService.ReportScore( PugRunLeaderboardIDs.DISTANCE_SINGLE_RUN.Id, distance );
		DoFlurryEndGameCall( true );
	}

	/// <summary>
	/// Applies the same final distance and coin deltas as LevelOver, but it does not re-save the
	/// other totals, count a play, check the game-over awards or report a score. It logs "GameQuit"
	/// instead.
	/// </summary>
	public void LevelQuit( int distance, int coins )
	{
		m_updateCoinAndDistanceProgress = true;
		ServiceLocator.Get.GetService<FlurryService>().EndTimedEvent( "GameStart" );

		OverallTotalDistance += distance - LevelDistance;
		LevelDistance = distance;
		OverallTotalCoins += coins - LevelCoins;
		LevelCoins = coins;

		DoFlurryEndGameCall( false );
	}

	/// <summary>
	/// Any pencil makes LevelPencils nonzero, which rules out the no-pencil distance award for the
	/// rest of the run.
	/// </summary>
	public void CollectPencil()
	{
		OverallTotalPencils++;
		LevelPencils++;
	}

	public void UseEraser()
	{
	}

	public void PugJump()
	{
		OverallJumps++;
		LevelJumps++;
	}

	public void PugHitCat()
	{
		LevelCats++;
		OverallCats++;
	}

	/// <summary>
	/// For each upgradable type, reaching maxLevel gives the full-upgrade award; a level above 1
	/// but below max gives the partial one; level 1 gives neither. For example, Magnet at level 3
	/// of 5 gives UPGRADE_MAGNET. Boy and Eraser also give their purchase award on every call, and
	/// AwardAchievement drops repeats. Eraser has no partial-upgrade branch, and unknown types do
	/// nothing.
	/// </summary>
	public void PurchasePowerUpItem( string type, int curLevel, int maxLevel )
	{
		switch( type ){
		case "Boy":
			AwardAchievement( PugRunAchievementIDs.PURCHASE_BOY_1.Id );
			if( curLevel >= maxLevel ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_BOY_FULL.Id );
			}else if( curLevel > 1 ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_BOY.Id );
			}
			break;
		case "CoinBag":
			if( curLevel >= maxLevel ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_COINBAG_FULL.Id );
			}else if( curLevel > 1 ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_COINBAG.Id );
			}
			break;
		case "Eraser":
			AwardAchievement( PugRunAchievementIDs.PURCHASE_ERASER_1.Id );
			if( curLevel >= maxLevel ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_ERASER_FULL.Id );
			}
			break;
		case "FloatBalloon":
			if( curLevel >= maxLevel ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_BALLOON_FULL.Id );
			}else if( curLevel > 1 ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_BALLOON.Id );
			}
			break;
		case "Magnet":
			if( curLevel >= maxLevel ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_MAGNET_FULL.Id );
			}else if( curLevel > 1 ){
				AwardAchievement( PugRunAchievementIDs.UPGRADE_MAGNET.Id );
			}
			break;
		}
	}

	/// <summary>
	/// Only "Boy" counts toward the boy-power tiers; every type is tallied for the end-of-run
	/// analytics.
	/// </summary>
	public void ActivatePowerUp( string type, int totalActivePowerups )
	{
		if( type == "Boy" ){
			LevelBoys++;
			OverallBoys++;
		}
		m_powerUpsUsed[type]++;
	}

	/// <summary>
	/// A slide at combo level 2 or higher also counts as a combo dive. For example, comboLevel 2
	/// raises both slide and combo-dive counters.
	/// </summary>
	public void PugSlide( int comboLevel )
	{
		LevelSlides++;
		OverallSlides++;
		if( comboLevel > 1 ){
			LevelComboDives++;
			OverallComboDives++;
		}
	}

	public void PugBreakCrate()
	{
		LevelCrateBreak++;
		OverallCrateBreak++;
	}

	public void PugBushShake()
	{
		LevelBushShake++;
		OverallBushShake++;
	}

	public void PugTireRide()
	{
		LevelTireRide++;
		OverallTireRide++;
	}

	public void PugBenchKnock()
	{
		LevelBenchKnock++;
		OverallBenchKnock++;
	}

	/// <summary>
	/// Only the first boost-on is recorded while a boost is open; later calls do not move the start
	/// point.
	/// </summary>
	public void PugBoostOn( int distance )
	{
		if( m_startBoostDistance == -1 ){
			m_startBoostDistance = distance;
		}
	}

	/// <summary>
	/// A boost-off without a recorded start is ignored. Otherwise the distance covered is added to
	/// both counters, for example start 300 and off at 420 add 120, and the start marker is
	/// cleared.
	/// </summary>
	public void PugBoostOff( int distance )
	{
		if( m_startBoostDistance < 0 ){
			return;
		}
		int boostedDistance = distance - m_startBoostDistance;
		LevelBoostDistance += boostedDistance;
		OverallBoostDistance += boostedDistance;
		m_startBoostDistance = -1;
	}

	#endregion

	#region Analytics

	/// <summary>
	/// "Time" is minutes of Time.time, so 90 seconds is sent as 1.5. The index is raised before
	/// logging, so the first purchase is 1.
	/// </summary>
	public void SpecialPurchaseFlurryEvent( string itemName, string storeLocation, bool isRealMoneyIAP )
	{
		m_purchaseIndex++;

		Dictionary<string, string> purchaseParams = new Dictionary<string, string>();
		purchaseParams.Add( "Time", (Time.time / 60f).ToString() );
		purchaseParams.Add( "Purchase Index", m_purchaseIndex.ToString() );
		purchaseParams.Add( "Item Name", itemName );
		purchaseParams.Add( "Which Store", storeLocation );

		string eventName = isRealMoneyIAP ? "SessionInAppPurchaseInfo" : "SessionCoinPurchaseInfo";
		ServiceLocator.Get.GetService<FlurryService>().LogEvent( eventName, purchaseParams );
	}

	/// <summary>
	/// Sends run distance, coins, current terrain level and pencils, then one entry per power-up
	/// type with its activation count for this run.
	/// </summary>
	private void DoFlurryEndGameCall( bool didEnd )
	{
		Dictionary<string, string> endParams = new Dictionary<string, string>();
		endParams.Add( "Distance", LevelDistance.ToString() );
		endParams.Add( "Coins", LevelCoins.ToString() );
		endParams.Add( "EndLevel", TerrainManager.instance.CurrentLevel );
		endParams.Add( "PencilsTotal", LevelPencils.ToString() );
		foreach( KeyValuePair<string, int> used in m_powerUpsUsed ){
			endParams.Add( used.Key, used.Value.ToString() );
		}

		string eventName = didEnd ? "GameEnd" : "GameQuit";
		ServiceLocator.Get.GetService<FlurryService>().LogEvent( eventName, endParams );
	}

	#endregion

	#region Helper Functions

	/// <summary>
	/// A counter at or above the goal gives the award. Otherwise, if the achievement shows a
	/// progress bar, the percentage is sent. For example, 250 against a goal of 1000 sends 25.
	/// </summary>
	private void CheckAwardAchievement( int testCase, PugRunAchievementID PugRunAchievementInfo )
	{
		if( testCase >= PugRunAchievementInfo.Goal ){
			AwardAchievement( PugRunAchievementInfo.Id );
		}else if( PugRunAchievementInfo.ShowProgressBar ){
			UpdateAchievementProgress( testCase, PugRunAchievementInfo );
		}
	}

	/// <summary>
	/// With updatePartialProgress false, only a full completion is reported; no progress bar is
	/// updated.
	/// </summary>
	private void CheckAwardAchievement( int testCase, PugRunAchievementID PugRunAchievementInfo, bool updatePartialProgress )
	{
		if( updatePartialProgress ){
			CheckAwardAchievement( testCase, PugRunAchievementInfo );
		}else if( testCase >= PugRunAchievementInfo.Goal ){
			AwardAchievement( PugRunAchievementInfo.Id );
		}
	}

	/// <summary>
	/// Does nothing unless signed in, the achievement is below 100 percent and it has not already
	/// been reported this session. Adding the ID after reporting is what blocks repeated reports.
	/// </summary>
	private void AwardAchievement( string achievementID )
	{
		if( !gameCenterService.IsAuthenticated ){
			return;
		}
		if( gameCenterService.GetAchievementProgress( achievementID ) >= 100d ){
			return;
		}
		if( m_waitingForCallbackList.Contains( achievementID ) ){
			return;
		}
		Debug.LogWarning( GetType() + "::AwardAchievement(" + achievementID + ") - Reporting to Game Center Now." );
		gameCenterService.SetAchievementProgress( achievementID, 100d );
		m_waitingForCallbackList.Add( achievementID );
	}

	/// <summary>
	/// Progress is a clamped percentage from 0 to 100 and is sent only if it rises by more than
	/// 0.000001. For example, 250 of 1000 gives 25, which is not sent when 30 is already recorded.
	/// A goal of 0 with a positive counter divides to infinity and clamps to 100.
	/// </summary>
	private void UpdateAchievementProgress( int testCase, PugRunAchievementID PugRunAchievementInfo )
	{
		if( !gameCenterService.IsAuthenticated ){
			return;
		}
		double newProgress = 100f * Mathf.Clamp01( (float)testCase / (float)PugRunAchievementInfo.Goal );
		double currentProgress = gameCenterService.GetAchievementProgress( PugRunAchievementInfo.Id );
		if( newProgress - currentProgress > 0.000001f ){
			gameCenterService.SetAchievementProgress( PugRunAchievementInfo.Id, newProgress );
		}
	}

	/// <summary>
	/// Turns the stored percentage back into counter units, truncating the result. For example,
	/// 37.5 percent of a goal of 80 returns 30; when not signed in it returns 0.
	/// </summary>
	private int GetGameCenterAchievementProgressGoal( PugRunAchievementID PugRunAchievementInfo )
	{
		if( !gameCenterService.IsAuthenticated ){
			return 0;
		}
		IAchievement achievement = gameCenterService.GetAchievementData( PugRunAchievementInfo.Id );
		double fraction = achievement.percentCompleted / 100d;
		return (int)(fraction * PugRunAchievementInfo.Goal);
	}

	/// <summary>
	/// Returns the completion as a fraction from 0 to 1, or 0 when not signed in.
	/// </summary>
	private float GetGameCenterAchievementProgress( PugRunAchievementID PugRunAchievementInfo )
	{
		if( !gameCenterService.IsAuthenticated ){
			return 0f;
		}
		IAchievement achievement = gameCenterService.GetAchievementData( PugRunAchievementInfo.Id );
		double fraction = achievement.percentCompleted / 100d;
		return (float)fraction;
	}

	/// <summary>
	/// Set in InitService; until then the setters that touch save data would fail on a null
	/// reference.
	/// </summary>
	private SaveService save { get; set; }

	#endregion
}
