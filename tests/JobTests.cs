/*
 * Plays the game through the Play helper in scripted sessions, each opened in a using block so
 * that its save folder is deleted when the block ends. Commands such as "press", "hit", "down" and
 * "up" go through Play.Do, while host.Wait, host.Frame and WaitFor let game time pass before the
 * static game state and the screen's text are checked. Where saved progress must outlast a
 * session, a second Play is opened on the first one's folder inside the first's block. Some tests
 * seed currency with GameStats.SetCurrency, or seed save data through Data, before acting, so that
 * hats can be bought or objectives start out complete.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job of ../shared/jobs.md, played through the example's scene.
/// </summary>
public class JobTests
{
	[Fact]
	public void LaunchShowsTheTitlePausedAndFadesIn()
	{
		using (Play play = new Play()) {
			// With the half second the constructor already waits, this checks the scene after 1.5
			// seconds of game time: the fader's alpha must be zero and the distance must not have
			// moved.
			play.host.Wait(1f);
			Assert.Equal("GameScene", Application.loadedLevelName);
			Assert.Contains("[Title Panel]", play.Screen);
			Assert.Equal(0f, play.Find("Screen Fader").renderer.material.GetColor("_Color").a);
			Assert.Equal(0f, GameStats.GetDistance());
		}
	}

	[Fact]
	public void TopButtonOpensTheHatsAndNoHatOrTheMenuStartBeginsARun()
	{
		using (Play play = new Play()) {
			play.Do("press Menu Button");
			Assert.Contains("[Hat Selection Panel]", play.Screen);
			play.Do("press No Hat");
			// Three seconds give the run time to cover ground, so a distance above zero shows that
			// it began.
			play.host.Wait(3f);
			Assert.DoesNotContain("[Hat Selection Panel]", play.Screen);
			Assert.True(GameStats.GetDistance() > 0f);
		}
		// A fresh game tests the second way in, because the first game is already running.
		using (Play play = new Play()) {
			play.Do("press Menu");
			Assert.Equal("Start", play.Text("Play Text"));
			play.Do("press Play");
			play.host.Wait(3f);
			Assert.True(GameStats.GetDistance() > 0f);
		}
	}

	[Fact]
	public void TouchStopsTheThiefAndTheWorldAndRoomsSpawnObstaclesAndCheckpoints()
	{
		using (Play play = new Play()) {
			play.StartRun();
			// While "down" holds the touch, the distance must stay frozen for a whole second;
			// after "up" it must grow again.
			play.Do("down");
			float stopped = GameStats.GetDistance();
			play.host.Wait(1f);
			Assert.Equal(stopped, GameStats.GetDistance());
			Assert.False(PlayerMovement.walking);
			play.Do("up");
			play.host.Wait(1f);
			Assert.True(PlayerMovement.walking);
			Assert.True(GameStats.GetDistance() > stopped);

			WorldMovement world = play.Get<WorldMovement>("World");
			// WaitFor allows a minute of game time by default before it fails the test.
			play.WaitFor(() => world.currentUpperObstacle != null);
			Assert.Equal(Difficulty.TRAINING, world.currentUpperObstacle.GetComponent<ObstacleInfo>().difficulty);
			play.WaitFor(() => play.There("Checkpoint"));
		}
	}

	[Fact]
	public void LootAddsItsValueFlashesGoldAndGoesAndTheCrownTakesItByItself()
	{
		using (Play play = new Play()) {
			play.StartRun();
			// Loot waits only five seconds for a live piece to appear, while ClearObstacle first
			// waits up to a minute for an upper obstacle and clears it.
			play.ClearObstacle();
			string loot = play.Loot();
			play.Do("hit " + loot);
			Assert.True(GameStats.GetCurrentLoot() > 0);
			Assert.False(play.There(loot));
			// Picking up loot is expected to switch the player's comparison colour to yellow.
			Assert.Equal(Color.yellow, play.Get<PlayerCollision>("Player Collision").playerComparisonColor);
		}
		using (Play play = new Play()) {
			GameStats.SetCurrency(15000);
			play.StartRun("Hat crown");
			play.ClearObstacle();
			string loot = play.Loot();
			// With the crown worn, the hit command's answer names the crown as the taker, and the
			// loot is still counted.
			Assert.Equal(loot + " taken by the crown", play.Do("hit " + loot));
			Assert.False(play.There(loot));
			Assert.True(GameStats.GetCurrentLoot() > 0);
		}
	}

	[Fact]
	public void CheckpointBanksTheRunsLootWithANoticeAndSpawnsLoot()
	{
		using (Play play = new Play()) {
			play.StartRun();
			play.ClearObstacle();
			play.Do("hit " + play.Loot());
			int loot = GameStats.GetCurrentLoot();
			play.WaitFor(() => play.There("Checkpoint"));
			play.Do("hit Checkpoint");
			// The fresh save starts with no currency, so after banking both totals equal the loot
			// picked up; 250 loot, for example, gives currency 250 and the notice "250 Loot
			// Banked".
			Assert.Equal(loot, GameStats.GetCurrency());
			Assert.Equal(loot, GameStats.GetBankedLoot());
			Assert.Equal(loot + " Loot Banked", play.Text("Notification"));
			Assert.NotNull(play.Loot());
		}
	}

	[Fact]
	public void PassingCountsAndHittingEndsTheRunWithItsSummaryThenTheMenu()
	{
		using (Play play = new Play()) {
			play.StartRun();
			string hazard = play.ClearObstacle();
			// A single clear must raise exactly one of the five lifetime counters.
			Assert.Equal(1, GameStats.lasersClearedLifetime + GameStats.deathPolesClearedLifetime + GameStats.spikesClearedLifetime + GameStats.anvilsClearedLifetime + GameStats.bombsClearedLifetime);
			play.Do("hit " + hazard);
			Assert.True(PlayerMovement.dead);
			float distance = GameStats.GetDistance();
			// After death the distance must stay fixed, and the summary prints it truncated by the
			// int cast, so 12.7 shows as "Run Distance: 12m".
			play.host.Wait(0.5f);
			Assert.Equal(distance, GameStats.GetDistance());
			string summary = play.Screen;
			Assert.Contains("Run Distance: " + (int)distance + "m", summary);
			Assert.DoesNotContain("[Loot Counter Panel]", summary);
			// Two more seconds must take the postgame panel away and leave the menu offering
			// Restart.
			play.host.Wait(2f);
			Assert.DoesNotContain("[Postgame Panel]", play.Screen);
			Assert.Equal("Restart", play.Text("Play Text"));
		}
	}

	[Fact]
	public void StoppingAtALadderDropsToTheSewerWithThePrompt()
	{
		using (Play play = new Play()) {
			// Set before the run starts, so that every chance to spawn a ladder yields one.
			play.Get<WorldMovement>("World").ladderSpawnPercentage = 100;
			play.StartRun();
			play.WaitFor(() => play.There("LadderBegin"));
			play.Do("hit LadderPrompt");
			Assert.Contains("<Ladder Prompt>", play.Screen);
			// Touching the ladder's start and leaving it again must hide the prompt; staying on it
			// and pressing "down" must drop the player to y -7.5 within two seconds.
			play.Do("hit LadderBegin", "leave LadderBegin");
			Assert.DoesNotContain("<Ladder Prompt>", play.Screen);
			play.Do("hit LadderBegin", "down");
			play.host.Wait(2f);
			Assert.False(PlayerMovement.isOnUpperLevel);
			Assert.Equal(-7.5f, play.Find("Player").transform.position.y);
		}
	}

	[Fact]
	public void HatsAreBoughtThroughTheConfirmPanelAndWorn()
	{
		using (Play play = new Play()) {
			// 12000 affords the 10000 viking helm but leaves the crown locked, shown with the
			// Black material, and pressing a locked hat opens no confirm panel.
			GameStats.SetCurrency(12000);
			play.Do("press Menu Button");
			Assert.Equal("Black", play.Find("Hat crown").transform.GetChild(0).renderer.material.name);
			Assert.NotEqual("Black", play.Find("Hat viking").transform.GetChild(0).renderer.material.name);
			play.Do("press Hat crown");
			Assert.DoesNotContain("[Confirm Panel]", play.Screen);

			play.Do("press Hat viking");
			Assert.Equal("Viking Helm", play.Text("Hat Name"));
			Assert.Equal("Spend 10000 loot\nto use the Viking Helm?", play.Text("Hat Prompt"));
			// The balance is printed with a thousands separator, and buying leaves 12000 - 10000 =
			// 2000.
			Assert.Equal("(You have 12,000)", play.Text("Balance"));
			play.Do("press No");
			Assert.Contains("[Hat Selection Panel]", play.Screen);
			Assert.DoesNotContain("[Confirm Panel]", play.Screen);

			play.Do("press Hat viking", "press Yes");
			Assert.Equal(2000, GameStats.GetCurrency());
			Assert.Equal("viking", HatManager.GetCurrentHatId());
			GameObject regularHat = play.Find("Regular Hat");
			// The bought hat is expected as a child clone under "Regular Hat", whose own renderer
			// is switched off.
			Assert.False(regularHat.renderer.enabled);
			Assert.Equal("viking(Clone)", regularHat.transform.GetChild(0).name);
		}
	}

	[Fact]
	public void PokerCardRevealsAMultiplierAndStartsTheRun()
	{
		using (Play play = new Play()) {
			GameStats.SetCurrency(15000);
			// 15000 is enough for the poker hat, whose purchase opens the card panel instead of
			// starting the run at once.
			play.Do("press Menu Button", "press Hat poker", "press Yes");
			Assert.Contains("[Poker Panel]", play.Screen);
			play.Do("press Card 3");
			play.host.Wait(3f);
			Assert.Equal("poker", HatManager.GetCurrentHatId());
			// Assert.InRange includes both ends, so multipliers 2 through 5 all pass.
			Assert.InRange(HatManager.GetLootMultiplier(), 2, 5);
			Assert.True(GameStats.GetDistance() > 0f);
		}
	}

	[Fact]
	public void ObjectivesShowInTheMenuAndCompletingAllRaisesTheRank()
	{
		using (Play play = new Play()) {
			// Data.Save followed by GameStats.Init makes the stats reread the saved flags, so
			// objective two starts complete (green, 100%) while objective one starts at (0/3) in
			// red.
			Data.AddSaveData("level0CollectionIsComplete", "True");
			Data.AddSaveData("level0DistanceIsComplete", "True");
			Data.Save();
			GameStats.Init();
			play.Do("press Menu");
			Assert.Equal("Avoid 3 obstacles in a run (0/3)", play.Text("Objective One"));
			Assert.Equal(Color.red, play.Get<SpriteText>("Objective One").color);
			Assert.Equal("Bank 100 loot in a run (100%)", play.Text("Objective Two"));
			Assert.Equal(Color.green, play.Get<SpriteText>("Objective Two").color);
			Assert.Equal("Pickpocket", play.Text("Rank"));
			play.Do("press Play");
			string hazard = null;
			for (int i = 0; i < 3; i++) {
				hazard = play.ClearObstacle();
			}
			// The notice is checked a tenth of a second after the third clear.
			play.host.Wait(0.1f);
			Assert.Equal("Avoid 3 obstacles in a run Complete", play.Text("Notification"));
			play.Do("hit " + hazard);
			play.host.Wait(2.5f);
			// Once the run ends, objective one loses its counter while the rank stays Pickpocket;
			// the rank rises to Burglar, and the next objective asks for 10, only after three more
			// seconds.
			Assert.Equal("Avoid 3 obstacles in a run", play.Text("Objective One"));
			Assert.Equal("Pickpocket", play.Text("Rank"));
			play.host.Wait(3f);
			Assert.Equal("Burglar", play.Text("Rank"));
			Assert.Equal("Avoid 10 obstacles in a run", play.Text("Objective One"));
		}
	}

	[Fact]
	public void MenuPausesTheRunAndTheBackgroundOpensItAndRestartRunsAgain()
	{
		using (Play play = new Play()) {
			play.StartRun();
			play.host.Wait(1f);
			// "up" is sent after resuming, so no touch stays held and the distance can grow again.
			Assert.Contains("<Touch Prompt>", play.Screen);
			play.Do("press Menu Button");
			Assert.Equal("Resume", play.Text("Play Text"));
			Assert.Contains("(Quit)", play.Screen);
			float distance = GameStats.GetDistance();
			play.host.Wait(1f);
			Assert.Equal(distance, GameStats.GetDistance());
			play.Do("press Play", "up");
			play.host.Wait(1f);
			Assert.True(GameStats.GetDistance() > distance);

			// "pause" must set the time scale to zero, and "resume" must bring back the menu
			// panel.
			play.Do("pause");
			Assert.Equal(0f, Time.timeScale);
			play.Do("resume");
			Assert.Contains("[Menu Panel]", play.Screen);
			play.Do("press Play", "up");

			play.Do("hit " + play.ClearObstacle());
			// After death, 2.5 seconds bring the menu; pressing Play then starts a new run from
			// zero, so after three seconds the distance sits between 0.1 and 5.
			play.host.Wait(2.5f);
			play.Do("press Play");
			play.host.Wait(3f);
			Assert.False(PlayerMovement.dead);
			Assert.InRange(GameStats.GetDistance(), 0.1f, 5f);
		}
	}

	[Fact]
	public void RecordShowsLifetimeAndHatStatisticsCreditsAndHelp()
	{
		using (Play play = new Play()) {
			play.StartRun();
			play.Spawn("Laser");
			play.Do("hit Laser");
			play.host.Wait(2.5f);
			play.Do("press Record");
			// The stats text joins each label with Color.white's string, so the first line reads
			// "Total Games Played: RGBA(1.000, 1.000, 1.000, 1.000)1".
			string stats = play.Get<UIListItem>("Stats Text").Text;
			Assert.Contains("Total Games Played: " + Color.white + "1", stats);
			Assert.Contains("Vault Lasers Hit: " + Color.white + "1", stats);
			Assert.Contains("Favourite Hat: " + Color.white + "No hats used", stats);
			play.Do("press Credits");
			Assert.Contains("[Credits Panel]", play.Screen);
			// Backing out of credits and record and then opening help must leave both the help and
			// menu panels on screen.
			play.Do("press Credits Back", "press Record Back", "press Help");
			Assert.Contains("[Help Panel]", play.Screen);
			Assert.Contains("[Menu Panel]", play.Screen);
		}
	}

	[Fact]
	public void FenceListsThePacksOnceTheStoreAnswersAndSellsOnlyWhenPaid()
	{
		using (Play play = new Play()) {
			play.Do("press Menu", "press Fence");
			// The store text must read "Contacting Store..." at first and be empty a tenth of a
			// second later, with the loot list at y 0.
			Assert.Equal("Contacting Store...", play.Text("Store Text"));
			play.host.Wait(0.1f);
			Assert.Equal(string.Empty, play.Text("Store Text"));
			Assert.Equal(0f, play.Find("Loot List").transform.localPosition.y);

			play.Do("press Pack 1");
			play.host.Wait(0.1f);
			// An unpaid purchase logs "[alert] Incomplete" and adds nothing;
			// PayNextPurchaseForTest makes the following one succeed, and pack 2 is expected to
			// bring 150000.
			Assert.Contains("[alert] Incomplete", play.Log);
			Assert.Equal(0, GameStats.GetCurrency());
			IABAndroid.PayNextPurchaseForTest();
			play.Do("press Pack 2");
			play.host.Wait(0.1f);
			Assert.Equal(150000, GameStats.GetCurrency());

			UIScrollList list = play.Get<UIScrollList>("Loot List");
			// Two presses of Right snap from the first item to index 2, and one Left goes back to
			// 1.
			play.Do("press Right", "press Right");
			Assert.Equal(2, list.SnappedItem.Index);
			play.Do("press Left");
			Assert.Equal(1, list.SnappedItem.Index);
		}
	}

	[Fact]
	public void SoundAndHandsAreSwitchedAndKept()
	{
		using (Play play = new Play()) {
			// Sound and Hands are switched in one game and then read back by a second game opened
			// on the same folder, which shows that both settings were saved.
			play.Do("press Menu", "press Sound", "press Hands");
			Assert.Equal("Sound Off", play.Text("Sound Text"));
			Assert.False(PanelManager.audioOn);
			Assert.True(play.Find("Menu Button").transform.localPosition.x < 0f);
			using (Play again = new Play(play.folder)) {
				Assert.Equal("Sound Off", again.Text("Sound Text"));
				Assert.True(again.Find("Menu Button").transform.localPosition.x < 0f);
			}
		}
	}

	[Fact]
	public void SocialPagesAndGameCenterOpen()
	{
		using (Play play = new Play()) {
			// Each button is expected to leave its own line in the captured console log.
			play.Do("press Menu", "press Facebook", "press Twitter", "press Achievements", "press Leaderboard");
			Assert.Contains("[web view] Dorrario on Facebook", play.Log);
			Assert.Contains("[web view] Dorrario on Twitter", play.Log);
			Assert.Contains("[achievements]", play.Log);
			Assert.Contains("[leaderboard] AllTime", play.Log);
		}
	}

	[Fact]
	public void QuitComesBackThroughTheSecondLoadingSceneAndProgressIsKept()
	{
		using (Play play = new Play()) {
			// The fedora costs 20000 of the 30000, leaving the 10000 checked after reopening; a
			// second run is begun and then quit, and the games-played count must still read 1.
			GameStats.SetCurrency(30000);
			play.StartRun("Hat fedora");
			play.Do("hit " + play.ClearObstacle());
			int best = GameStats.BestDistance();
			play.host.Wait(2.5f);
			play.Do("press Sound", "press Play");
			play.host.Wait(1.5f);

			play.Do("press Menu Button", "press Quit");
			// A single frame must show the second loading scene, and a tenth of a second later the
			// game scene must be back.
			play.host.Frame();
			Assert.Equal("LoadingSceneTwo", Application.loadedLevelName);
			play.host.Wait(0.1f);
			Assert.Equal("GameScene", Application.loadedLevelName);
			using (Play again = new Play(play.folder)) {
				Assert.Equal(10000, GameStats.GetCurrency());
				Assert.Equal(best, GameStats.BestDistance());
				Assert.Equal(1, GameStats.gamesPlayedLifetime);
				Assert.Equal(1, HatManager.hatData[2].GetUseCount());
				Assert.Equal("Sound Off", again.Text("Sound Text"));
			}
		}
	}

	[Fact]
	public void UsingHatsReportsTheHatAchievements()
	{
		using (Play play = new Play()) {
			GameStats.SetCurrency(10000);
			play.StartRun("Hat tophat");
			play.Do("press Menu Button", "press Achievements");
			// Wearing the top hat once must report achievement 9 at 10% and achievement 10 at 1%.
			Assert.Contains("achievement 9: 10%", play.Log);
			Assert.Contains("achievement 10: 1%", play.Log);
		}
	}

	[Fact]
	public void SceneryLightsLasersTriggersAndCountersWork()
	{
		using (Play play = new Play()) {
			GameObject lightOne = play.Find("Hazard Light One");
			bool lit = lightOne.active;
			play.host.Wait(0.5f);
			// The hazard light's active state must flip within half a second.
			Assert.NotEqual(lit, lightOne.active);

			GameObject obstacle = (GameObject)Object.Instantiate(play.Get<WorldMovement>("World").upperObstacles[0]);
			// A copy of the first upper obstacle's first child touching the traffic light turns it
			// red, and ending the touch turns it green.
			Engine.Contact(obstacle.transform.GetChild(0).gameObject, play.Find("Traffic Light"), true);
			Assert.True(play.Find("Red Light").active);
			Engine.Contact(obstacle.transform.GetChild(0).gameObject, play.Find("Traffic Light"), false);
			Assert.True(play.Find("Green Light").active);

			// Started at a random point of its cycle, it is further on than the time it has run.
			Assert.True(play.Find("Vertical Obstacle").animation["VertObstacleAnim"].time > Time.time);
			GameStats.SetCurrency(4321);
			// One frame is enough for the coin purse to show 4321 as "4,321".
			play.host.Frame();
			Assert.Equal("4,321", play.Text("Coin Purse"));

			play.StartRun();
			Assert.Null(play.Find("Exploding Loot"));
			// Exploding loot must be absent before the triggers are hit; the proximity and
			// loot-drop triggers then start their animations.
			play.Do("hit ProxiTrigger", "hit LootDrop");
			Assert.True(play.Find("Proxi Cube").animation.isPlaying);
			Assert.True(play.Find("Dropped Loot").animation.IsPlaying("LootDrop"));

			Transform holder = play.Find("Moving Object Holder").transform;
			float x = holder.localPosition.x;
			play.host.Wait(0.5f);
			// The holder's x must fall while the thief walks and stay put while "down" is held.
			Assert.True(holder.localPosition.x < x);
			play.Do("down");
			x = holder.localPosition.x;
			play.host.Wait(0.5f);
			Assert.Equal(x, holder.localPosition.x);
			// Ten more seconds must start the timeout laser's animation.
			play.host.Wait(10f);
			Assert.True(play.Find("Timeout Laser").animation.IsPlaying("TLaserAnim"));
		}
	}
}
