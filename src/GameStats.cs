/*
 * Holds the state of a run and of the player's progress as static fields driven by events from
 * other scripts. Init loads saved values, builds the current level's objectives and subscribes
 * handlers to PanelManager.GameStarted and to events of PlayerCollision and PlayerMovement.
 * NewGame resets the run; IncreaseDistance adds distance, raises the best-distance and head-start
 * events and checks objectives; LootHit and CheckpointHit add and bank loot. ObstacleHit either
 * lets a hat absorb a hit or ends the run, which saves bests and lifetime counters, checks
 * objectives once more and may move up a level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The run, the loot and the player's progress: distance and speed, loot and banking, the hats'
/// protections, lifetime statistics and bests, objectives and rank. What is kept is saved through
/// Data at once.
/// </summary>
public static class GameStats {
	
	public static event GameStatEventHandler GameStart;
	public static event GameStatEventHandler PlayerKilled;
	public static event GameStatEventHandler StartHeadStart;
	public static event GameStatEventHandler EndHeadStart;
	public static event GameStatEventHandler SafetyHat;
	public static event GameStatEventHandler GameOver;
	public static event GameStatEventHandlerWithData BestDistanceEvent;
	public static event GameStatEventHandlerWithData LootDepositEvent;
	
	// The run.
	public static float distanceTravelled;
	/// <summary>
	/// speed is copied into Time.timeScale whenever it changes, so game time runs faster as it
	/// grows; NewGame puts it back to 1.
	/// </summary>
	private static float speed = 1f;
	/// <summary>
	/// currentLoot counts all loot of the run and bankedLoot how much of it is banked; the gap
	/// between them is what the next bank deposits.
	/// </summary>
	private static int currentLoot;
	private static int bankedLoot;
	private static int obstaclesClearedRun;
	private static bool bestDistancePassed;
	private static bool headStartBegun;
	private static bool headStartEnded;
	private static string hatOfRun;
	public static bool isVulnerable = true;
	public static float invincibleTime = 2f;
	/// <summary>
	/// vulnerableAgainAt is the Time.time from which a hit sets isVulnerable back to true.
	/// </summary>
	private static float vulnerableAgainAt;
	public static bool resurrected;
	public static bool deathCapUsed;
	
	// The player's progress.
	public static int currency;
	private static int bestDistance;
	private static int bestLoot;
	
	// Lifetime statistics, each saved under its own name.
	public static int gamesPlayedLifetime;
	/// <summary>
	/// LifetimeFields finds these by their public names ending in "Lifetime", so a new counter is
	/// saved and loaded once it is public and named that way.
	/// </summary>
	public static int lootCollectedLifetime;
	public static float distanceTravelledLifetime;
	public static float distanceTravelledInVaultLifetime;
	public static float distanceTravelledInSewerLifetime;
	public static int gemsCollectedLifetime;
	public static int moneyCollectedLifetime;
	public static int piggyCollectedLifetime;
	public static int fabEggsCollectedLifetime;
	public static int bombsClearedLifetime;
	public static int lasersClearedLifetime;
	public static int anvilsClearedLifetime;
	public static int deathPolesClearedLifetime;
	public static int spikesClearedLifetime;
	public static int lowerLasersClearedLifetime;
	public static int lowerDeathPolesClearedLifetime;
	public static int lowerSpikesClearedLifetime;
	public static int bombsHitLifetime;
	public static int lasersHitLifetime;
	public static int anvilsHitLifetime;
	public static int deathPolesHitLifetime;
	public static int spikesHitLifetime;
	public static int lowerLasersHitLifetime;
	public static int lowerDeathPolesHitLifetime;
	public static int lowerSpikesHitLifetime;
	
	// Objectives and rank: one title and three goals a level.
	public static string[] levelTitles = { "Pickpocket", "Burglar", "Jackal" };
	/// <summary>
	/// The goal arrays are indexed by currentLevel alongside levelTitles, so each must hold one
	/// entry per level.
	/// </summary>
	private static int[] avoidanceGoals = { 3, 10, 25 };
	private static int[] bankGoals = { 100, 1000, 5000 };
	private static int[] distanceGoals = { 100, 1000, 5000 };
	public static int currentLevel;
	public static Objective currentAvoidanceObjective;
	public static Objective currentCollectionObjective;
	public static Objective currentDistanceObjective;
	
	// What the menu shows while a level-up transition runs.
	public static bool levelUp;
	public static string prevAvoidanceName;
	public static string prevCollectionName;
	public static string prevDistanceName;
	public static string prevTitle;
	public static string prevDistanceRun;
	public static string prevLootBank;
	
	public static void Init(){
		// Load comes first because every value below reads from the table it fills; a missing key
		// gives 0.
		Data.Load();
		currency = LoadInt("currency");
		bestDistance = LoadInt("bestDistance");
		bestLoot = LoadInt("bestLoot");
		currentLevel = LoadInt("currentLevel");
		foreach(FieldInfo field in LifetimeFields()){
			// Each lifetime counter is converted back from the text Data keeps to its own field
			// type, int or float.
			string saved = Data.IsDataForKey(field.Name) ? (string)Data.GetSaveDataForKey(field.Name) : "0";
			field.SetValue(null, System.Convert.ChangeType(saved, field.FieldType));
		}
		SetObjectives();
		
		// Init runs each time the game scene loads, so every handler is removed before it is added.
		PanelManager.GameStarted -= NewGame;
		PanelManager.GameStarted += NewGame;
		PlayerCollision.LootHit -= LootHit;
		PlayerCollision.LootHit += LootHit;
		PlayerCollision.CheckpointHit -= CheckpointHit;
		PlayerCollision.CheckpointHit += CheckpointHit;
		PlayerCollision.ObstacleCleared -= ObstacleCleared;
		PlayerCollision.ObstacleCleared += ObstacleCleared;
		PlayerCollision.ObstacleHit -= ObstacleHit;
		PlayerCollision.ObstacleHit += ObstacleHit;
		PlayerMovement.SafetyEnd -= SafetyEnd;
		PlayerMovement.SafetyEnd += SafetyEnd;
	}
	
	private static void NewGame(){
		distanceTravelled = 0;
		// The run's loot starts from the hat's start loot while bankedLoot is 0, so the first bank
		// also deposits that start loot.
		currentLoot = HatManager.GetStartLoot();
		bankedLoot = 0;
		obstaclesClearedRun = 0;
		bestDistancePassed = false;
		headStartBegun = false;
		headStartEnded = false;
		resurrected = false;
		deathCapUsed = false;
		isVulnerable = true;
		speed = 1f;
		Time.timeScale = speed;
		// gamesPlayedLifetime counts up here but is written to Data only when EndRun saves the
		// lifetime counters.
		gamesPlayedLifetime++;
		
		if(GameStart != null){
			GameStart();
		}
	}
	
	public static void IncreaseDistance(float distance){
		distanceTravelled += distance;
		distanceTravelledLifetime += distance;
		if(PlayerMovement.isOnUpperLevel){
			distanceTravelledInVaultLifetime += distance;
		}else{
			distanceTravelledInSewerLifetime += distance;
		}
		
		// Announced once a run, and only once there is a best to beat.
		if(!bestDistancePassed && bestDistance > 0 && (int)distanceTravelled > bestDistance){
			bestDistancePassed = true;
			if(BestDistanceEvent != null){
				BestDistanceEvent(((int)distanceTravelled).ToString());
			}
		}
		
		// A head start begins as the run gets under way and ends at the hat's distance.
		if(HatManager.GetHeadStart() > 0){
			// The first step of a run with a head start only begins it; the end check starts from
			// the next step. If GetHeadStart returned 500, EndHeadStart would fire on the first
			// later step that brings distanceTravelled to 500 or more.
			if(!headStartBegun){
				headStartBegun = true;
				if(StartHeadStart != null){
					StartHeadStart();
				}
			}else if(!headStartEnded && distanceTravelled >= HatManager.GetHeadStart()){
				headStartEnded = true;
				if(EndHeadStart != null){
					EndHeadStart();
				}
			}
		}
		
		// Only objectives not kept for the end of a run are checked here, on every distance step.
		EvaluateObjectives(false);
	}
	
	public static float GetDistance(){
		return distanceTravelled;
	}
	
	public static void IncreaseSpeed(float increase){
		speed += increase;
		Time.timeScale = speed;
	}
	
	public static float GetCurrentSpeed(){
		return speed;
	}
	
	/// <summary>
	/// Bands by run distance: under 100 TRAINING, under 300 EASY, under 700 MEDUIM, else HARD, so
	/// exactly 300 gives MEDUIM. Scenes builds obstacles for every Difficulty, so each band finds
	/// one.
	/// </summary>
	public static Difficulty CalculateDifficulty(){
		if(distanceTravelled < 100){
			return Difficulty.TRAINING;
		}
		if(distanceTravelled < 300){
			return Difficulty.EASY;
		}
		if(distanceTravelled < 700){
			return Difficulty.MEDUIM;
		}
		return Difficulty.HARD;
	}
	
	private static void LootHit(string lootName){
		// A name outside the four cases keeps value 0 and counts nothing. The multiplier applies
		// to both the run's loot and the lifetime total: a Piggy under a multiplier of 2 adds 200.
		int value = 0;
		switch(lootName){
			case "Gem":
				value = 10;
				gemsCollectedLifetime++;
				break;
			case "Money":
				value = 50;
				moneyCollectedLifetime++;
				break;
			case "Piggy":
				value = 100;
				piggyCollectedLifetime++;
				break;
			case "GoldenPiggy":
				value = 500;
				fabEggsCollectedLifetime++;
				break;
		}
		value *= HatManager.GetLootMultiplier();
		currentLoot += value;
		lootCollectedLifetime += value;
	}
	
	private static void CheckpointHit(){
		BankLoot();
		// The safety helmet gives one resurrection per checkpoint.
		if(HatManager.GetCurrentHatId() == "safety"){
			HatManager.safetyHat = true;
		}
	}
	
	private static void BankLoot(){
		// Only what came in since the last bank is deposited: with 350 collected and 200 banked,
		// 150 is added to currency, which SetCurrency saves at once, and the event carries "150".
		int deposit = currentLoot - bankedLoot;
		bankedLoot = currentLoot;
		SetCurrency(currency + deposit);
		if(LootDepositEvent != null){
			LootDepositEvent(deposit.ToString());
		}
	}
	
	private static void ObstacleCleared(string obstacleName){
		obstaclesClearedRun++;
		// A cleared tag such as "LaserCleared" loses "Cleared" before counting;
		// obstaclesClearedRun feeds the avoidance objective.
		CountObstacle(obstacleName.Replace("Cleared", ""), "ClearedLifetime");
	}
	
	// "LowerLaser" counts in lowerLasers plus the suffix; both bombs count in bombs.
	private static void CountObstacle(string obstacle, string suffix){
		// "Anvil" becomes "anvils", "Spikes" keeps its own s, and "LowerBomb" counts as "bombs";
		// with the suffix the result must name a public int field of this class, since GetField
		// searches public fields only.
		string kind = (obstacle == "LowerBomb") ? "Bomb" : obstacle;
		kind = kind.Substring(0, 1).ToLower() + kind.Substring(1);
		if(!kind.EndsWith("s")){
			kind += "s";
		}
		FieldInfo field = typeof(GameStats).GetField(kind + suffix);
		field.SetValue(null, (int)field.GetValue(null) + 1);
	}
	
	private static void ObstacleHit(string obstacleName){
		// After the safety helmet's revive the thief is safe for invincibleTime seconds.
		if(!isVulnerable && Time.time >= vulnerableAgainAt){
			isVulnerable = true;
		}
		// While isVulnerable is false and Time.time is before vulnerableAgainAt, each hit is
		// ignored; after SafetyEnd at time 30 with invincibleTime 2, hits count again from 32.
		if(!isVulnerable){
			return;
		}
		// The protections are checked in order: bombs while bombs are off, then the bullet-proof
		// hat, then the safety hat; only a hit past all three is counted and ends the run.
		if((obstacleName == "Bomb" || obstacleName == "LowerBomb") && !HatManager.BombsEnabled()){
			return;
		}
		if(HatManager.GetBulletProof()){
			return;
		}
		if(HatManager.GetSafetyHat()){
			// MaxValue keeps the thief safe until PlayerMovement.SafetyEnd starts the
			// invincibleTime countdown.
			vulnerableAgainAt = float.MaxValue;
			if(SafetyHat != null){
				SafetyHat();
			}
			return;
		}
		
		CountObstacle(obstacleName, "HitLifetime");
		EndRun();
	}
	
	private static void SafetyEnd(){
		vulnerableAgainAt = Time.time + invincibleTime;
	}
	
	private static void EndRun(){
		// Auto-banking runs before the bests, so loot banked here counts toward bestLoot.
		if(HatManager.autoBank){
			BankLoot();
		}
		if(distanceTravelled > bestDistance){
			bestDistance = (int)distanceTravelled;
		}
		// bestLoot compares this run's banked loot, not currency.
		if(bankedLoot > bestLoot){
			bestLoot = bankedLoot;
		}
		Data.AddSaveData("bestDistance", bestDistance);
		Data.AddSaveData("bestLoot", bestLoot);
		// The bests and every lifetime counter are added to Data together and written by one Save.
		foreach(FieldInfo field in LifetimeFields()){
			Data.AddSaveData(field.Name, field.GetValue(null));
		}
		Data.Save();
		
		// End-of-run objectives are checked before PlayerKilled is raised and before CheckLevelUp
		// reads whether all three are complete.
		EvaluateObjectives(true);
		
		if(PlayerKilled != null){
			PlayerKilled();
		}
		CheckLevelUp();
	}
	
	// Objectives watched at the end of a run are only checked once it is over.
	private static void EvaluateObjectives(bool runOver){
		foreach(Objective objective in new Objective[] { currentAvoidanceObjective, currentCollectionObjective, currentDistanceObjective }){
			if(runOver || objective.GetCategory() != ObjectiveWatchCategory.END_SINGLE_GAME){
				objective.Evaluate();
			}
		}
	}
	
	private static void CheckLevelUp(){
		if(!currentAvoidanceObjective.IsComplete() || !currentCollectionObjective.IsComplete() || !currentDistanceObjective.IsComplete()){
			return;
		}
		// At the last level, index 2 with three titles, completing all objectives raises GameOver
		// and the level stays.
		if(currentLevel == levelTitles.Length - 1){
			if(GameOver != null){
				GameOver();
			}
			return;
		}
		
		levelUp = true;
		// The prev fields keep the finished level's descriptions and this run's figures for the
		// menu before SetObjectives replaces the objectives. The format groups thousands: 12345
		// becomes "12,345" under a culture with comma grouping, and 0 stays "0".
		prevAvoidanceName = currentAvoidanceObjective.GetDescription();
		prevCollectionName = currentCollectionObjective.GetDescription();
		prevDistanceName = currentDistanceObjective.GetDescription();
		prevTitle = levelTitles[currentLevel];
		prevDistanceRun = ((int)distanceTravelled).ToString("###,###,###,##0");
		prevLootBank = bankedLoot.ToString("###,###,###,##0");
		
		currentLevel++;
		Data.AddSaveData("currentLevel", currentLevel);
		Data.Save();
		SetObjectives();
	}
	
	private static void SetObjectives(){
		// currentLevel must be 0 to 2 to index these arrays. The lambdas capture these locals, so
		// each objective keeps its own level's goal; at level 0 the avoidance status reads "1/3"
		// after one clear.
		int avoid = avoidanceGoals[currentLevel];
		int bank = bankGoals[currentLevel];
		int distance = distanceGoals[currentLevel];
		
		currentAvoidanceObjective = new Objective("level" + currentLevel + "Avoidance", "Avoid " + avoid + " obstacles in a run", ObjectiveWatchCategory.DURING_SNGLE_GAME);
		currentAvoidanceObjective.EvaluateDelegate = () => obstaclesClearedRun >= avoid;
		currentAvoidanceObjective.StatusDelegate = () => obstaclesClearedRun + "/" + avoid;
		
		currentCollectionObjective = new Objective("level" + currentLevel + "Collection", "Bank " + bank + " loot in a run", ObjectiveWatchCategory.END_SINGLE_GAME);
		currentCollectionObjective.EvaluateDelegate = () => bankedLoot >= bank;
		currentCollectionObjective.StatusDelegate = () => bankedLoot + "/" + bank;
		
		// Distance is measured over the lifetime total, so this objective can complete across
		// runs: level 1 needs 1000m in all.
		currentDistanceObjective = new Objective("level" + currentLevel + "Distance", "Run " + distance + "m in all", ObjectiveWatchCategory.DURING_MULTIPLE_GAME);
		currentDistanceObjective.EvaluateDelegate = () => distanceTravelledLifetime >= distance;
		currentDistanceObjective.StatusDelegate = () => (int)distanceTravelledLifetime + "/" + distance + "m";
	}
	
	private static IEnumerable<FieldInfo> LifetimeFields(){
		// Type.GetFields returns public fields only, so a private counter named this way would be
		// neither saved nor loaded.
		foreach(FieldInfo field in typeof(GameStats).GetFields()){
			if(field.Name.EndsWith("Lifetime")){
				yield return field;
			}
		}
	}
	
	private static int LoadInt(string key){
		return Data.IsDataForKey(key) ? int.Parse((string)Data.GetSaveDataForKey(key)) : 0;
	}
	
	public static int BestDistance(){
		return bestDistance;
	}
	
	public static int BestLoot(){
		return bestLoot;
	}
	
	public static int GetCurrentLoot(){
		return currentLoot;
	}
	
	public static void SetCurrentLoot(int loot){
		currentLoot = loot;
	}
	
	public static int GetBankedLoot(){
		return bankedLoot;
	}
	
	public static int GetCurrency(){
		return currency;
	}
	
	public static void SetCurrency(int amount){
		currency = amount;
		Data.AddSaveData("currency", currency);
		Data.Save();
	}
	
	public static void HatUsed(string id){
		hatOfRun = id;
	}
}
