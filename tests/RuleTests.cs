/*
 * Checks the game's rules end to end through the Play harness, which is disposed at the end of
 * each using block. Each test starts a run, often after setting currency so a hat can be bought.
 * It then spawns objects, drives input through Do and waits on the host clock. Finally it asserts
 * on static state in GameStats, PlayerMovement and HatManager and on on-screen text. A Play built
 * from an earlier Play's folder reopens the same saved data, which is how persistence is checked.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: banking, the hats' powers, head starts, difficulty, bests,
/// objectives and rank, the poker draw, achievements, and Init run again.
/// </summary>
public class RuleTests
{
	[Fact]
	public void BankingWithoutLootSaysSoAndOnlyTheFedoraBanksAtDeath()
	{
		// With no hat, the checkpoint reports that nothing was banked, and the gem picked up later
		// is lost at death, so currency stays 0.
		using (Play play = new Play()) {
			play.StartRun();
			play.Spawn("Checkpoint");
			play.Do("hit Checkpoint");
			Assert.Equal("No Loot Banked", play.Text("Notification"));
			play.Spawn("Gem");
			play.Do("hit Gem");
			play.Spawn("Laser");
			play.Do("hit Laser");
			Assert.Equal(0, GameStats.GetCurrency());
		}
		using (Play play = new Play()) {
			// The 20000 set here is gone by the end; only the gem's 10 loot is left, which shows
			// the fedora banked the loot when the laser killed the thief.
			GameStats.SetCurrency(20000);
			play.StartRun("Hat fedora");
			play.Spawn("Gem");
			play.Do("hit Gem");
			play.Spawn("Laser");
			play.Do("hit Laser");
			Assert.Equal(10, GameStats.GetCurrency());
			Assert.True(PlayerMovement.dead);
		}
	}

	[Fact]
	public void DeathcapDisarmsBombsAndTheBeanieTakesOneHit()
	{
		using (Play play = new Play()) {
			GameStats.SetCurrency(10000);
			play.StartRun("Hat deathcap");
			play.Spawn("Bomb");
			// The deathcap makes the bomb harmless, but the laser that follows still kills.
			play.Do("hit Bomb");
			Assert.False(PlayerMovement.dead);
			play.Spawn("Laser");
			play.Do("hit Laser");
			Assert.True(PlayerMovement.dead);
		}
		using (Play play = new Play()) {
			GameStats.SetCurrency(5000);
			play.StartRun("Hat bulletproof");
			play.Spawn("Spikes");
			play.Do("hit Spikes");
			Assert.False(PlayerMovement.dead);
			// The beanie absorbs exactly one hit, so the anvil after it is fatal.
			Assert.Equal("Bulletproof Beanie Used!", play.Text("Notification"));
			play.Spawn("Anvil");
			play.Do("hit Anvil");
			Assert.True(PlayerMovement.dead);
		}
	}

	[Fact]
	public void SafetyHelmetRevivesFlashingAndSafeForAWhileOncePerCheckpoint()
	{
		using (Play play = new Play()) {
			GameStats.SetCurrency(25000);
			play.StartRun("Hat safety");
			play.Spawn("Gem");
			play.Do("hit Gem");
			play.Spawn("Laser");
			// After the revive the thief stands still, plays its death animation, the world stops
			// and the run's loot is cleared.
			play.Do("hit Laser", "down", "up");
			Assert.False(PlayerMovement.walking);
			Assert.True(play.Find("Thief").animation.IsPlaying("death"));
			Assert.Equal(0f, play.Find("World").animation["Moving"].speed);
			Assert.Equal(0, GameStats.GetCurrentLoot());
			Renderer thief = play.Find("Thief").renderer;
			// The renderer going off within 5 seconds shows the thief is flashing while it is
			// invincible.
			play.WaitFor(() => !thief.enabled, 5f);
			Assert.False(PlayerMovement.dead);
			Assert.True(play.Find("Player Collision").collider.enabled);

			play.Spawn("Spikes");
			play.Do("hit Spikes");
			Assert.False(PlayerMovement.dead);
			// Once the invincible time has passed, the flashing has ended with the renderer left
			// on.
			play.host.Wait(GameStats.invincibleTime + 0.1f);
			Assert.True(thief.enabled);
			play.Spawn("Checkpoint");
			// Reaching a checkpoint makes the helmet ready again, so the anvil causes a second
			// revive; the bomb after that kills because that revive is spent.
			play.Do("hit Checkpoint");
			play.Spawn("Anvil");
			play.Do("hit Anvil");
			play.host.Wait(4f + GameStats.invincibleTime);
			Assert.False(PlayerMovement.dead);
			play.Spawn("Bomb");
			play.Do("hit Bomb");
			Assert.True(PlayerMovement.dead);
		}
		// Saved just after a climb, the thief still stops on a touch once revived.
		using (Play play = new Play()) {
			GameStats.SetCurrency(25000);
			// Setting the chance to 100 makes a ladder appear, so the revive is tested just after
			// a climb.
			play.Get<WorldMovement>("World").ladderSpawnPercentage = 100;
			play.StartRun("Hat safety");
			play.WaitFor(() => play.There("LadderBegin"));
			play.Do("hit LadderBegin", "down", "wait 1.1");
			play.Spawn("Laser");
			play.Do("hit Laser", "up", "wait 4", "down");
			Assert.False(PlayerMovement.walking);
		}
	}

	[Fact]
	public void LootIsWorthItsKindTimesTheHatsMultiplier()
	{
		// These three arrays run in parallel, so each index pairs a hat with a loot kind and its
		// expected worth; for example the top hat with Money gives 100.
		string[] hats = { "No Hat", "Hat tophat", "Hat irish" };
		string[] loot = { "GoldenPiggy", "Money", "Piggy" };
		int[] worth = { 500, 100, 500 };
		for (int i = 0; i < hats.Length; i++) {
			using (Play play = new Play()) {
				GameStats.SetCurrency(25000);
				play.StartRun(hats[i]);
				play.Spawn(loot[i]);
				play.Do("hit " + loot[i]);
				Assert.Equal(worth[i], GameStats.GetCurrentLoot());
			}
		}
	}

	[Fact]
	public void HeadStartsSpeedTheRunToTheirDistanceThenSlowDown()
	{
		using (Play play = new Play()) {
			GameStats.SetCurrency(10000);
			play.StartRun("Hat viking");
			Assert.True(PlayerMovement.headStarting);
			Assert.False(play.Find("Player Collision").collider.enabled);
			// The viking run speeds time to 7.5 within 2 seconds and stops its head start between
			// 1000 and 1100 m. One second later the time scale has dropped to 1.6 and collisions
			// are back on.
			play.WaitFor(() => Time.timeScale == 7.5f, 2f);
			play.WaitFor(() => !PlayerMovement.headStarting);
			Assert.InRange(GameStats.GetDistance(), 1000f, 1100f);
			play.host.Wait(1f);
			Assert.Equal(1.6f, Time.timeScale, 3);
			Assert.True(play.Find("Player Collision").collider.enabled);
		}
		using (Play play = new Play()) {
			GameStats.SetCurrency(5000);
			play.StartRun("Hat xray");
			Assert.Equal(7.5f, Time.timeScale);
			// The x-ray head start ends just past its own distance, which lies in 500–999, and
			// then settles at a time scale of 1.35.
			play.WaitFor(() => play.Find("XRay Room").active);
			play.WaitFor(() => !PlayerMovement.headStarting);
			Assert.InRange(GameStats.GetDistance(), HatManager.GetHeadStart(), HatManager.GetHeadStart() + 100);
			Assert.InRange(HatManager.GetHeadStart(), 500, 999);
			Assert.Equal(1.35f, Time.timeScale, 3);
		}
	}

	[Fact]
	public void DifficultyRisesWithTheRunsDistance()
	{
		// The pairs test each boundary and the value just below it: 99 is still TRAINING and 100
		// is EASY, 299 is EASY and 300 is MEDUIM, 699 is MEDUIM and 700 is HARD.
		float[] distances = { 0f, 99f, 100f, 299f, 300f, 699f, 700f, 5000f };
		Difficulty[] expected = { Difficulty.TRAINING, Difficulty.TRAINING, Difficulty.EASY, Difficulty.EASY, Difficulty.MEDUIM, Difficulty.MEDUIM, Difficulty.HARD, Difficulty.HARD };
		for (int i = 0; i < distances.Length; i++) {
			GameStats.distanceTravelled = distances[i];
			Assert.Equal(expected[i], GameStats.CalculateDifficulty());
		}
	}

	[Fact]
	public void ANewBestDistanceIsAnnouncedOnceARunAndSaved()
	{
		using (Play play = new Play()) {
			int announced = 0;
			GameStatEventHandlerWithData count = distance => announced++;
			GameStats.BestDistanceEvent += count;
			play.StartRun();
			play.host.Wait(3f);
			play.Spawn("Laser");
			play.Do("hit Laser");
			// The first run sets a best, but no announcement is made, because there was no earlier
			// best to beat.
			int best = GameStats.BestDistance();
			Assert.True(best > 0);
			Assert.Equal(0, announced);

			play.host.Wait(2.5f);
			play.Do("press Play");
			// Waiting best + 5 seconds carries the second run past the old best. Only one event
			// fires, and the notice names the first metre past it, best + 1.
			play.host.Wait(best + 5f);
			GameStats.BestDistanceEvent -= count;
			Assert.Equal(1, announced);
			Assert.Equal("New Distance Best " + (best + 1) + "m", play.Text("Notification"));
		}
	}

	[Fact]
	public void CompletedObjectivesAreKeptAndTheLastLevelEndsTheGame()
	{
		using (Play play = new Play()) {
			play.StartRun();
			play.ClearObstacle();
			play.host.Wait(0.1f);
			// Clearing one obstacle moves the avoidance objective to 1 of 3.
			Assert.Equal("1/3", GameStats.currentAvoidanceObjective.GetStatus());
			// Setting the lifetime distance to 100 completes the distance objective but not the
			// collection one.
			GameStats.distanceTravelledLifetime = 100f;
			play.host.Wait(0.1f);
			Assert.True(GameStats.currentDistanceObjective.IsComplete());
			Assert.False(GameStats.currentCollectionObjective.IsComplete());

			// The save marks level 2 as fully complete. A reopened Play loads it, and dying then
			// ends the game with the Jackal rank.
			Data.AddSaveData("currentLevel", 2);
			foreach (string goal in new string[] { "Avoidance", "Collection", "Distance" }) {
				Data.AddSaveData("level2" + goal + "IsComplete", "True");
			}
			Data.Save();
			using (Play again = new Play(play.folder)) {
				Assert.True(GameStats.currentDistanceObjective.IsComplete());
				again.StartRun();
				again.Spawn("Laser");
				again.Do("hit Laser");
				Assert.Equal("All Objectives Complete, You are the Jackal!", again.Text("Notification"));
				again.host.Wait(2.5f);
				Assert.Equal("Jackal", again.Text("Rank"));
			}
		}
	}

	[Fact]
	public void TheSummaryAfterARankUpShowsTheRunsCompletedObjectives()
	{
		using (Play play = new Play()) {
			// Two level-0 objectives are already complete and 95 m is run in all. Init reloads
			// this, so the run needs only a few more metres to reach 100 m and rank up to level 1.
			// The summary still lists the run's objectives, with the distance one shown in green.
			Data.AddSaveData("level0AvoidanceIsComplete", "True");
			Data.AddSaveData("level0CollectionIsComplete", "True");
			Data.AddSaveData("distanceTravelledLifetime", 95);
			Data.Save();
			GameStats.Init();
			play.StartRun();
			play.WaitFor(() => GameStats.currentDistanceObjective.IsComplete());
			play.Spawn("Laser");
			play.Do("hit Laser");
			Assert.Equal("Avoid 3 obstacles in a run", play.Text("Run Objective One"));
			Assert.Equal("Run 100m in all", play.Text("Run Objective Three"));
			Assert.Equal(Color.green, play.Get<SpriteText>("Run Objective Three").color);
			Assert.Equal(1, GameStats.currentLevel);
		}
	}

	[Fact]
	public void PokerDrawsEveryMultiplierFromTwoToFive()
	{
		// The array is indexed by the multiplier itself, so index 5 needs a size of 6.
		bool[] seen = new bool[6];
		for (int seed = 0; seed < 20; seed++) {
			using (Play play = new Play()) {
				GameStats.SetCurrency(15000);
				play.Do("press Menu Button", "press Hat poker", "press Yes");
				// The seed is set after the hat is bought and before the card is picked, so each
				// of the 20 runs draws in its own way.
				UnityEngine.Random.seed = seed;
				play.Do("press Card 2");
				play.host.Wait(1.1f);
				int multiplier = HatManager.GetLootMultiplier();
				Assert.InRange(multiplier, 2, 5);
				seen[multiplier] = true;
			}
		}
		Assert.True(seen[2] && seen[3] && seen[4] && seen[5]);
	}

	[Fact]
	public void AchievementsKeepTheirHighestProgressUpToAHundred()
	{
		using (Play play = new Play()) {
			// A lower later value leaves 50 in place, and 150 is capped at 100. The reopened Play
			// shows both were saved.
			Achievements.UnlockAchievement(5, 50f);
			Achievements.UnlockAchievement(5, 20f);
			Achievements.UnlockAchievement(6, 150f);
			using (Play again = new Play(play.folder)) {
				GameCenterBinding.showAchievements();
				Assert.Contains("achievement 5: 50%", again.Log);
				Assert.Contains("achievement 6: 100%", again.Log);
			}
		}
	}

	[Fact]
	public void InitAgainAttachesNoHandlerTwice()
	{
		using (Play play = new Play()) {
			// Calling Init a second time must not attach the handlers twice. If it did, games
			// played would read 2 and the gem would give 20 instead of 10.
			GameStats.Init();
			play.StartRun();
			Assert.Equal(1, GameStats.gamesPlayedLifetime);
			play.Spawn("Gem");
			play.Do("hit Gem");
			Assert.Equal(10, GameStats.GetCurrentLoot());
		}
	}
}
