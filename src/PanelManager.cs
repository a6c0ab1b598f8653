/*
 * Drives the game's screens through three phases (before a run, during it, after it), each held in
 * a boolean flag, and shows and dismisses panels to match. Start subscribes to static events from
 * GameStats, HatManager, PlayerMovement and PlayerCollision, and OnDisable removes the same
 * handlers. The class raises its own static events so other components can pause, resume, rewind
 * or react to audio changes. Buttons go through TopButtonHit, Play and DisplayMenu; DisplayMenu
 * toggles the menu and picks its contents from the current phase. Notifications wait in a queue
 * and show one at a time through Invoke timers, and the sound and handedness settings are kept in
 * PlayerPrefs as 0 or 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelManager : MonoBehaviour {

	/// <summary>
	/// Static events need no reference to the instance. Each raiser checks for null first, so an
	/// event with no listeners is simply skipped.
	/// </summary>
	public static event PanelManagerEventHandler GameStarted;
	public static event PanelManagerEventHandler GamePaused;
	public static event PanelManagerEventHandler GameUnPaused;
	public static event PanelManagerEventHandler PreGame;

	public static event PanelManagerEventHandler AudioToggled;
	/// <summary>
	/// Static copy of the sound setting. SetSound writes it before AudioToggled fires, so listeners
	/// can read it inside their handler.
	/// </summary>
	public static bool audioOn = true;
	
	public UIPanel titlePanel;
	public UIPanel lootCounterPanel;
	public UIPanel distanceCounterPanel;
	public UIPanel recordPanel;
	public UIPanel fencePanel;
	public UIPanel notificationPanel;
	public UIPanel postgamePanel;
	public UIPanel menuPanel;
	public UIPanel menuObjectivesPanel;
	public UIPanel hatSelection;
	public UIPanel pokerPanel;
	public UIPanel recordStatsPanel;
	public UIPanel creditsPanel;
	public UIPanel helpPanel;
	public UIPanel statsPanel;
	public UIPanel fenceHatPanel;
	
	public MenuObjectivesPanel objectivesPanelController;
	public PostGameInformation postGamePanelController; 
	public HatSelection hatSelectionController;
	public HatListItemManager hatListController;

	/// <summary>
	/// Phase flags: only StartGame and StartEndGame change them, and each sets one true and the
	/// other two false. pregame starts true, so the first top-button press opens hat selection.
	/// </summary>
	private bool ingame;
	private bool postgame;
	private bool pregame = true;
	/// <summary>
	/// Flipped by DisplayMenu on every call, and cleared by HatSelect when it dismisses the menu.
	/// </summary>
	private bool menuActive;
	/// <summary>
	/// True while a notification is on screen. New items then wait in the queue until
	/// HideNotification shows the next one.
	/// </summary>
	private bool displayingNotification;
	public GameObject rightyMenuButton;
	public GameObject quitButton;
	public GameObject fenceButton;
	public SpriteText musicToggleButtonText;
	public SpriteText soundToggleButtonText;
	public SpriteText menuPlayButtonText;
	public SpriteText notificationText;
	public ScreenFader screenFader;
	public ParticleSystem particles;
	public ParticleSystem gradientParticles;
	public StatCalculation stats;
	public ScreenPrompt touchPrompt;
	public ScreenPrompt ladderPrompt;
	/// <summary>
	/// Parallel queues: every enqueue and dequeue happens on both together, so each text stays
	/// paired with its colour.
	/// </summary>
	public Queue notifications;
	public Queue notiColor;
	/// <summary>
	/// Counts ladder prompts shown in the current run; StartGame resets it to zero.
	/// </summary>
	private int ladderPromptCounter;
	
	private void Start() {
		SetSound(PlayerPrefs.GetInt("sound", 1));

		notifications = new Queue();
		notiColor = new Queue();

		SetSound(PlayerPrefs.GetInt("sound", 1));
		SetHands(PlayerPrefs.GetInt("isRighty", 1));
		objectivesPanelController = menuObjectivesPanel.gameObject.GetComponent< MenuObjectivesPanel >();
		screenFader.FadeIn();
		
		// Raises GamePaused before any run starts, so play is held behind the title screen.
		OnGamePaused();
		
		GameStats.PlayerKilled += EndGame;
		HatManager.hatSelected += OnGameStarted;
		HatManager.pokerHat += showPoker;
		GameStats.BestDistanceEvent += DisplayBestDistanceNotification;
		GameStats.LootDepositEvent += DisplayCheckPointNotification;
		GameStats.StartHeadStart += HideHands;
		GameStats.EndHeadStart += ShowHands;
		GameStats.GameOver += GameOver;
		PlayerMovement.SafetyStart += ClearGameScreen;
		PlayerMovement.SafetyEnd += ShowGameScreen;
		PlayerCollision.LadderHit += LadderPauseDisable;
		PlayerCollision.LadderLeft += ShowHands;
		PlayerCollision.LadderPromptHit += ShowLadderPrompt;
	}
	
	private void OnDisable() {
		GameStats.PlayerKilled -= EndGame;
		HatManager.hatSelected -= OnGameStarted;
		HatManager.pokerHat -= showPoker;
		GameStats.BestDistanceEvent -= DisplayBestDistanceNotification;
		GameStats.LootDepositEvent -= DisplayCheckPointNotification;
		GameStats.StartHeadStart -= HideHands;
		GameStats.EndHeadStart -= ShowHands;
		GameStats.GameOver -= GameOver;
		PlayerMovement.SafetyStart -= ClearGameScreen;
		PlayerMovement.SafetyEnd -= ShowGameScreen;
		PlayerCollision.LadderHit -= LadderPauseDisable;
		PlayerCollision.LadderLeft -= ShowHands;
		PlayerCollision.LadderPromptHit -= ShowLadderPrompt;
	}
	
	private void Update() { }

	/// <summary>
	/// Raises PreGame, clears the menu, title and post-game panels if they are up, then sets up and
	/// shows hat selection. Picking a hat raises HatManager.hatSelected, which leads to
	/// OnGameStarted.
	/// </summary>
	public void HatSelect() {
		HideHands();
		OnPreGame();
		
		if (menuActive) {
			menuPanel.Dismiss();
			menuObjectivesPanel.Dismiss();
			menuActive = false;
		}
		if (titlePanel.controlIsEnabled) {
			titlePanel.Dismiss();
		}
		if (postgamePanel.controlIsEnabled) {
			postgamePanel.Dismiss();
		}
		
		hatSelectionController.Init();
		hatSelection.BringIn();
	}
	
	public void ClearGameScreen() {
		HideHands();
		lootCounterPanel.StartTransition("Dismiss Back");
		distanceCounterPanel.StartTransition("Dismiss Back");
	}
	
	public void ShowGameScreen() {
		ShowHands();
		lootCounterPanel.BringIn();
		distanceCounterPanel.BringIn();
	}

	public void GameOver() {
		DisplayNotification("All Objectives Complete, You are the Jackal!", Color.black);
	}

	public void StartGame() {
		// Each of these handlers removes itself when it fires, and StartEndGame removes all three
		// when a run ends.
		GameStats.currentAvoidanceObjective.ObjectiveComplete += AvoidanceComplete;
		GameStats.currentCollectionObjective.ObjectiveComplete += CollectionComplete;
		GameStats.currentDistanceObjective.ObjectiveComplete += DistanceComplete;
		
		if (titlePanel.controlIsEnabled) {
			titlePanel.Dismiss();
		}
		if (postgamePanel.controlIsEnabled) {
			postgamePanel.Dismiss();
		}
		if (hatSelection.controlIsEnabled) {
			hatSelection.Dismiss();
		}
		// If the hat panel is still animating, HideHatSelect dismisses it again after a tiny
		// delay.
		if (hatSelection.IsTransitioning) {
			Invoke("HideHatSelect", 0.001f);
		}
		
		hidePoker();
		lootCounterPanel.BringIn();
		distanceCounterPanel.BringIn();
		
		pregame = false;
		ingame = true;
		postgame = false;
		
		// The menu button comes back one second in. HideHands cancels this pending call, so
		// pausing or dying first keeps the button hidden.
		Invoke("ShowHands", 1f);
		// The tap prompt appears two seconds in, and only while the current hat's id is "Initial".
		if (HatManager.GetCurrentHat().id == "Initial") {
			Invoke("ShowTouchPrompt", 2f);
		}
		
		OnGameUnPaused();
		ladderPromptCounter = 0;
	}

	public void ShowTouchPrompt() {
		touchPrompt.renderer.enabled = true;
	}

	// Only the first few ladders of a run show the prompt.
	public void ShowLadderPrompt() {
		if (ladderPromptCounter < 3) {
			ladderPromptCounter++;
			ladderPrompt.renderer.enabled = true;
		}
	}

	public void ShowHelp() {
		helpPanel.BringIn();
	}

	public void HideHelp() {
		helpPanel.Dismiss();
	}

	/// <summary>
	/// Turns off the menu button's collider for half a second; the button stays visible but cannot
	/// be tapped.
	/// </summary>
	public void LadderPauseDisable() {
		DisableButShowPause();
		Invoke("ReenablePause", 0.5f);
	}

	public void AvoidanceComplete() {
		GameStats.currentAvoidanceObjective.ObjectiveComplete -= AvoidanceComplete;
		DisplayNotification(GameStats.currentAvoidanceObjective.GetDescription() + " Complete", Color.blue);
	}

	public void CollectionComplete() {
		GameStats.currentCollectionObjective.ObjectiveComplete -= CollectionComplete;
		DisplayNotification(GameStats.currentCollectionObjective.GetDescription() + " Complete", Color.red);
	}

	public void DistanceComplete() {
		GameStats.currentDistanceObjective.ObjectiveComplete -= DistanceComplete;
		DisplayNotification(GameStats.currentDistanceObjective.GetDescription() + " Complete", Color.green);
	}

	/// <summary>
	/// The deposit comes in as text and int.Parse throws on anything that is not a number. Zero
	/// takes the else branch because the "###" pattern would print an empty string for 0. For
	/// example, "1234567" becomes "1,234,567 Loot Banked".
	/// </summary>
	public void DisplayCheckPointNotification(string deposit) {
		if (int.Parse(deposit) > 0) {
			DisplayNotification(int.Parse(deposit).ToString("###,###,###") + " Loot Banked", Color.black);
		} else {
			DisplayNotification("No Loot Banked", Color.black);
		}
	}

	public void DisplayBestDistanceNotification(string distance) {
		// The "##0" ending keeps a 0 visible, so "0" prints "0m" and "1500" prints "1,500m".
		DisplayNotification("New Distance Best " + int.Parse(distance).ToString("###,###,##0") + "m", Color.yellow);
	}

	public void DisplayNotification(string notification, Color particleColor) {
		notifications.Enqueue(notification);
		notiColor.Enqueue(particleColor);
		
		// When nothing is showing, the item just queued is taken straight back out, so the queues
		// only hold items that are waiting.
		if (!displayingNotification) {
			DropDownNotification((string)notifications.Dequeue(), (Color)notiColor.Dequeue());
		}
	}

	/// <summary>
	/// Before or after a run this opens hat selection; during a run it opens or closes the menu.
	/// </summary>
	public void TopButtonHit() {
		if (pregame) {
			HatSelect();
		} else if (ingame) {
			DisplayMenu();
		} else if (postgame) {
			HatSelect();
		}
	}

	public void ShowAchievements() {
		GameCenterBinding.showAchievements();
	}
	
	public void ShowLeaderboard() {
		GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
	}

	private void DropDownNotification(string notification, Color particleColor) {
		displayingNotification = true;
		notificationText.Text = notification;
		notificationPanel.BringIn();
		// The banner stays for one second, and then HideNotification chains to the next queued
		// item, if any.
		Invoke("HideNotification", 1f);
	}

	public void HideNotification() {
		notificationPanel.Dismiss();
		displayingNotification = false;
		
		if (notifications.Count > 0) {
			DropDownNotification((string)notifications.Dequeue(), (Color)notiColor.Dequeue());
		}
	}
	
	public void HideHatSelect() {
		hatSelection.Dismiss();
	}

	/// <summary>
	/// Opening pauses the game and sets the play button's label and which buttons show from the
	/// phase. Closing brings back the title or the counters; it unpauses only during a run.
	/// </summary>
	public void DisplayMenu() {
		menuActive = !menuActive;
		
		if (menuActive) {
			OnGamePaused();
			menuPanel.BringIn();
			objectivesPanelController.Refresh();
			menuObjectivesPanel.BringIn();
			HideHands();
			
			if (pregame) {
				menuPlayButtonText.Text = "Start";
				fenceButton.SetActiveRecursively(true);
				quitButton.SetActiveRecursively(false);
				titlePanel.Dismiss();
			} else if (ingame) {
				menuPlayButtonText.Text = "Resume";
				fenceButton.SetActiveRecursively(false);
				quitButton.SetActiveRecursively(true);
				lootCounterPanel.Dismiss();
				distanceCounterPanel.Dismiss();
			} else if (postgame) {
				menuPlayButtonText.Text = "Restart";
				if (postgamePanel.controlIsEnabled) {
					postgamePanel.Dismiss();
				}
				fenceButton.SetActiveRecursively(true);
				quitButton.SetActiveRecursively(false);
			}
		} else {
			menuPanel.Dismiss();
			menuObjectivesPanel.Dismiss();
			ShowHands();

			if (pregame) {
				titlePanel.BringIn();
			} else if (ingame) {
				lootCounterPanel.BringIn();
				distanceCounterPanel.BringIn();
				OnGameUnPaused();
			} else if (postgame) {}
		}
	}

	public void PauseButtonHit() {
		DisplayMenu();
	}

	/// <summary>
	/// Runs when HatManager raises pokerHat. It hides hat selection, then sets up the poker panel
	/// before showing it.
	/// </summary>
	public void showPoker() {
		HideHatSelect();
		PokerHatPanel pokerHatPanel = pokerPanel.GetComponentInChildren< PokerHatPanel >();
		
		pokerHatPanel.Init();
	
		pokerPanel.BringIn();
	}

	public void hidePoker() {
		// Dismisses only when the panel's world-space y is below 4; otherwise it is left as it is.
		if (pokerPanel.transform.position.y < 4) {
			pokerPanel.Dismiss();
		}
	}
	
	public void SwitchHands() {
		// Flips the stored value: 0 becomes 1, and any other value becomes 0.
		int num = PlayerPrefs.GetInt("isRighty", 1);
		
		if (num == 0) {
			num = 1;
		} else {
			num = 0;
		}
		
		PlayerPrefs.SetInt("isRighty", num);
		SetHands(num);
	}

	public void ShowCredits() {
		creditsPanel.BringIn();
		recordPanel.Dismiss();
	}

	public void DismissCredits() {
		creditsPanel.Dismiss();
		recordPanel.BringIn();
	}

	// The menu button stands on the right for 1 and mirrored to the left for 0.
	private void SetHands(int isRighty) {
		Vector3 pos = rightyMenuButton.transform.localPosition;
		// Mirrors x only when the side it is on does not match the setting. For example, isRighty
		// 1 with x = -3 gives 3, while x = 3 stays 3. Any value other than 1 counts as left.
		if ((isRighty == 1) != (pos.x > 0)) {
			pos.x = -pos.x;
		}
		rightyMenuButton.transform.localPosition = pos;
	}

	private void ShowHands() {
		rightyMenuButton.active = true;
	}

	private void HideHands() {
		// Cancels a pending ShowHands from StartGame, so a delayed call cannot show the button
		// again after it was hidden.
		if (IsInvoking("ShowHands")) {
			CancelInvoke("ShowHands");
		}
		rightyMenuButton.active = false;
	}

	private void DisableButShowPause() {
		rightyMenuButton.collider.enabled = false;
	}

	private void ReenablePause() {
		rightyMenuButton.collider.enabled = true;
	}

	public void ToggleSound() {
		// Same flip as SwitchHands, then SetSound updates the label, audioOn and the listeners.
		int num = PlayerPrefs.GetInt("sound", 1);
		
		if (num == 0) {
			num = 1;
		} else {
			num = 0;
		}
		
		PlayerPrefs.SetInt("sound", num);
		SetSound(num);
	}

	private void SetMusic(int music) {
		if (music == 0) {
			musicToggleButtonText.Text = "Music Off";
		} else {
			musicToggleButtonText.Text = "Music On";
		}
	}

	/// <summary>
	/// Any value other than 0 counts as on.
	/// </summary>
	private void SetSound(int sound) {
		if (sound == 0) {
			soundToggleButtonText.Text = "Sound Off";
			audioOn = false;
		} else {
			soundToggleButtonText.Text = "Sound On";
			audioOn = true;
		}
		
		if (AudioToggled != null) {
			AudioToggled();
		}
	}

	public void Play() {
		ShowHands();
		
		// RestartGame raises GameStarted and runs StartGame first, so the flags read in-game and
		// DisplayMenu's closing branch brings in the counters and unpauses.
		if (pregame) {
			RestartGame();
			DisplayMenu();
		} else if (ingame) {
			DisplayMenu();
		} else if (postgame) {
			// After a run, the menu closes while the flags still read post-game, so its closing
			// branch does nothing. RestartGame then raises PreGame and GameStarted, and StartGame
			// unpauses.
			DisplayMenu();
			RestartGame();
		}
	}

	// PreGame rewinds the thief and the world, so a run after a death starts alive.
	public void RestartGame() {
		OnPreGame();
		OnGameStarted();
	}

	/// <summary>
	/// Runs when GameStats raises PlayerKilled; the phase flags stay unchanged until StartEndGame.
	/// </summary>
	public void EndGame() {
		HideHands();
		lootCounterPanel.StartTransition("Dismiss Back");
		distanceCounterPanel.StartTransition("Dismiss Back");
		// Counters slide out and the run's summary shows; the post-game menu opens two seconds
		// later.
		postGamePanelController.Display();
		postgamePanel.BringIn();
		Invoke("StartEndGame", 2f);
	}

	public void StartEndGame() {
		GameStats.currentAvoidanceObjective.ObjectiveComplete -= AvoidanceComplete;
		GameStats.currentCollectionObjective.ObjectiveComplete -= CollectionComplete;
		GameStats.currentDistanceObjective.ObjectiveComplete -= DistanceComplete;
		HideHands();
		pregame = false;
		ingame = false;
		postgame = true;
		
		// DisplayMenu toggles, so it is called only when the menu is closed; calling it while open
		// would close it.
		if (!menuActive) {
			DisplayMenu();
		}
		OnGamePaused();
	}

	public void Quit() {
		// FadeOutComplete removes itself when it runs, so each Quit leaves no handler behind.
		screenFader.FadeOutComplete += FadeOutComplete;
		screenFader.FadeOut();
		Application.LoadLevel("LoadingSceneTwo");
	}

	public void DisplayRecord() {
		// Stats are worked out before the record panels appear; HideRecord swaps back to the menu.
		stats.CalculateStats();
		menuPanel.Dismiss();
		menuObjectivesPanel.Dismiss();
		recordPanel.BringIn();
		statsPanel.BringIn();
	}
	
	public void HideRecord() {
		recordPanel.Dismiss();
		menuPanel.BringIn();
		menuObjectivesPanel.BringIn();
		statsPanel.Dismiss();
	}
	
	public void DisplayFence() {
		hatListController.Init();
		fencePanel.BringIn();
		fenceHatPanel.BringIn();
		menuPanel.Dismiss();
		menuObjectivesPanel.Dismiss();
	}

	public void HideFence() {
		// Objectives are refreshed on the way back, after the hat list is closed.
		hatListController.HideLoot();
		fencePanel.Dismiss();
		fenceHatPanel.Dismiss();
		menuPanel.BringIn();
		menuObjectivesPanel.BringIn();
		objectivesPanelController.Refresh();
	}

	public void FadeOutComplete() {
		screenFader.FadeOutComplete -= FadeOutComplete;
	}

	/// <summary>
	/// GameStarted listeners run before StartGame reads GameStats' current objectives and sets the
	/// in-game flag.
	/// </summary>
	private void OnGameStarted() {
		if (GameStarted != null) {
			GameStarted();
		}
		StartGame();
	}
	
	public void ShowFacebook() {
		EtceteraAndroid.showWebView("Dorrario on Facebook", "https://social.example/studio-page");
	}
	
	public void ShowTwitter() {
		Debug.Log("TWITTTTEERRRR");
		EtceteraAndroid.showWebView("Dorrario on Twitter", "https://microblog.example/studio-page");
	}
	
	private void OnGamePaused() {
		if (GamePaused != null) {
			GamePaused();
		}
	}

	private void OnGameUnPaused() {
		if (GameUnPaused != null) {
			GameUnPaused();
		}
	}
	
	private void OnPreGame() {
		if (PreGame != null) {
			PreGame();
		}
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background, and time is frozen. On
	/// return, the time scale comes back from GameStats.GetCurrentSpeed. If a run was going with
	/// the menu closed, the game pauses and the menu opens.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if (!pause) {
			Time.timeScale = GameStats.GetCurrentSpeed();
			if (!menuActive && ingame) {
				OnGamePaused();
				DisplayMenu();
			}
		} else {
			Time.timeScale = 0;
		}
	}
}
