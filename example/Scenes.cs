/*
 * Builds the game's objects in code when a scene is asked for: Register maps both loading-scene
 * names to one builder and the game scene to another, and makes one model resource per hat id.
 * BuildGameScene calls the builders for scenery, world, player and loot spawner, then wires the
 * panel manager's panels, texts and buttons. Each builder fills the fields of the scripts it adds
 * with objects it creates through the small helpers at the end, which make a named object under an
 * optional parent and add one component. Several names and tags set here are ones Host finds by
 * name and GameStats matches on.
 */
using UnityEngine;

/// <summary>
/// The three scenes the scripts name, built in code as the engine's scene files would hold them:
/// every script on the objects its fields expect, art as blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Order gives each hat its index in the selection list: "deathcap" gets 0 and "poker" 9, and
	/// the extra "No Hat" item after them gets hatIds.Length, 10. Each id also names a resource
	/// "Hats/" plus the id, made in Register.
	/// </summary>
	public static readonly string[] hatIds = { "deathcap", "bulletproof", "fedora", "safety", "xray", "viking", "tophat", "irish", "crown", "poker" };
	/// <summary>
	/// Obstacle kinds of the upper and lower floors; each string becomes the hazard's name and tag
	/// and, with "Cleared" added, the tag of its cleared trigger, which GameStats.CountObstacle
	/// turns into a counter name, e.g. "LowerSpikes" to lowerSpikesClearedLifetime.
	/// </summary>
	private static readonly string[] upperKinds = { "Laser", "DeathPole", "Spikes", "Anvil", "Bomb" };
	private static readonly string[] lowerKinds = { "LowerLaser", "LowerDeathPole", "LowerSpikes", "LowerBomb" };

	/// <summary>
	/// Host's constructor calls this before loading "LoadingScene", the first name registered here.
	/// </summary>
	public static void Register()
	{
		// Both loading names build the same single Loader object.
		Engine.RegisterScene("LoadingScene", BuildLoadingScene);
		Engine.RegisterScene("LoadingSceneTwo", BuildLoadingScene);
		Engine.RegisterScene("GameScene", BuildGameScene);
		// The hat models are made once at registration rather than inside a scene builder; each
		// gets a renderer whose material is named after the id and is stored as a resource such as
		// "Hats/fedora".
		foreach (string id in hatIds) {
			GameObject model = Obj(id, null);
			Rend(model);
			Engine.AddResource("Hats/" + id, model);
		}
	}

	private static void BuildLoadingScene()
	{
		Obj("Loader", null).AddComponent<LoadGameScene>();
	}

	/// <summary>
	/// The world is built before the loot spawner because the spawner is made a child of the world
	/// object; the panels follow as the panel manager's fields.
	/// </summary>
	private static void BuildGameScene()
	{
		// GameInput reads mouse button 0, which Host's down and up commands drive through
		// Engine.Touch.
		Obj("GameInput", null).AddComponent<GameInput>();
		BuildScenery();
		WorldMovement world = BuildWorld();
		PlayerMovement player = BuildPlayer();
		BuildLootSpawner(world.gameObject);

		GameObject managerObject = Obj("Panel Manager", null);
		PanelManager manager = managerObject.AddComponent<PanelManager>();
		// Title Panel is the one top-level panel created with controlIsEnabled true; every other
		// top-level Panel call here passes false.
		manager.titlePanel = Panel("Title Panel", true);
		Text("Title Text", manager.titlePanel.gameObject, "Touch to stop, let go to run");
		Button("Menu", manager.titlePanel.gameObject, manager, "DisplayMenu");
		manager.lootCounterPanel = Panel("Loot Counter Panel", false);
		// The purse is both a SpriteText and a CoinPurse, and its gem model is a child of it.
		GameObject purse = Obj("Coin Purse", manager.lootCounterPanel.gameObject);
		purse.AddComponent<SpriteText>();
		purse.AddComponent<CoinPurse>().gemModel = Obj("Gem Model", purse);
		manager.distanceCounterPanel = Panel("Distance Counter Panel", false);
		manager.notificationPanel = Panel("Notification Panel", false);
		manager.notificationText = Text("Notification", manager.notificationPanel.gameObject, "");

		// Menu Button has no parent, so Host.Screen lists it in round brackets among the buttons
		// outside panels; it is the only button given a Collider here, which makes it the one
		// button Host.Press can refuse when that collider is off.
		manager.rightyMenuButton = Button("Menu Button", null, manager, "TopButtonHit").gameObject;
		manager.rightyMenuButton.transform.localPosition = new Vector3(4f, 6f, 0f);
		manager.rightyMenuButton.AddComponent<Collider>();

		manager.menuPanel = Panel("Menu Panel", false);
		GameObject menu = manager.menuPanel.gameObject;
		// Play Text is a child of the Play button, so Host.Describe prints it under the button
		// when it lists the menu.
		manager.menuPlayButtonText = Text("Play Text", Button("Play", menu, manager, "Play").gameObject, "Start");
		manager.fenceButton = Button("Fence", menu, manager, "DisplayFence").gameObject;
		manager.quitButton = Button("Quit", menu, manager, "Quit").gameObject;
		Button("Record", menu, manager, "DisplayRecord");
		manager.soundToggleButtonText = Text("Sound Text", Button("Sound", menu, manager, "ToggleSound").gameObject, "");
		manager.musicToggleButtonText = Text("Music Text", Button("Music", menu, manager, "").gameObject, "Music On");
		Button("Hands", menu, manager, "SwitchHands");
		Button("Help", menu, manager, "ShowHelp");
		Button("Facebook", menu, manager, "ShowFacebook");
		Button("Twitter", menu, manager, "ShowTwitter");
		Button("Achievements", menu, manager, "ShowAchievements");
		Button("Leaderboard", menu, manager, "ShowLeaderboard");
		// The objectives panel is a top-level panel of its own, not a child of Menu Panel.
		manager.menuObjectivesPanel = BuildObjectivesPanel(manager);

		manager.helpPanel = Panel("Help Panel", false);
		Text("Help Text", manager.helpPanel.gameObject, "Touch to stop before a hazard, let go to run. Stop at a ladder to change floor.");
		Button("Help Back", manager.helpPanel.gameObject, manager, "HideHelp");
		manager.recordPanel = Panel("Record Panel", false);
		Button("Credits", manager.recordPanel.gameObject, manager, "ShowCredits");
		Button("Record Back", manager.recordPanel.gameObject, manager, "HideRecord");
		manager.creditsPanel = Panel("Credits Panel", false);
		Text("Credits Text", manager.creditsPanel.gameObject, "Made by the studio team");
		Button("Credits Back", manager.creditsPanel.gameObject, manager, "DismissCredits");
		manager.recordStatsPanel = Panel("Record Stats Panel", false);
		manager.statsPanel = Panel("Stats Panel", false);
		// The stats chain nests Stats Panel, Stats, Stats List and Stats Text, each under the one
		// before.
		manager.stats = Obj("Stats", manager.statsPanel.gameObject).AddComponent<StatCalculation>();
		manager.stats.list = Obj("Stats List", manager.stats.gameObject).AddComponent<UIScrollList>();
		manager.stats.stats = Obj("Stats Text", manager.stats.list.gameObject).AddComponent<UIListItem>();

		manager.postgamePanel = Panel("Postgame Panel", false);
		manager.postGamePanelController = BuildPostGame(manager.postgamePanel.gameObject);
		manager.fencePanel = Panel("Fence Panel", false);
		manager.fenceHatPanel = Panel("Fence Hat Panel", false);
		manager.hatListController = BuildFence(manager.fencePanel.gameObject, manager);
		BuildFenceHat(manager.fenceHatPanel.gameObject);
		// The hat selection's confirm panel is made inside BuildHatSelection as a top-level panel,
		// not under this one.
		manager.hatSelection = Panel("Hat Selection Panel", false);
		manager.hatSelectionController = BuildHatSelection(manager.hatSelection);
		manager.pokerPanel = Panel("Poker Panel", false);
		BuildPoker(manager.pokerPanel.gameObject);

		GameObject fader = Obj("Screen Fader", null);
		Rend(fader);
		manager.screenFader = fader.AddComponent<ScreenFader>();
		manager.particles = Particles("Particles", managerObject);
		manager.gradientParticles = Particles("Gradient Particles", managerObject);
		// Both prompts start with their renderer off; Host.Screen shows a prompt in angle brackets
		// only once its renderer is enabled.
		manager.touchPrompt = Prompt("Touch Prompt", false);
		manager.ladderPrompt = Prompt("Ladder Prompt", true);
	}

	private static WorldMovement BuildWorld()
	{
		// World carries a Collider and a looping "Moving" clip; Host.Frame watches that clip's
		// time fall back after a step and then reports a contact between World and
		// SpawnObstacleTrigger, finding both by these names, so neither may be renamed.
		GameObject worldObject = Obj("World", null);
		worldObject.AddComponent<Collider>();
		Animation moving = worldObject.AddComponent<Animation>();
		// The clip is 2 seconds long; if each Host.Frame advances it by FrameLength, 0.02 seconds
		// at a clip speed of 1, it wraps once every 100 frames and so gives one spawn contact per
		// 100 frames.
		moving.AddClip(new AnimationClip("Moving", 2f, WrapMode.Loop), "Moving");
		Obj("SpawnObstacleTrigger", null).AddComponent<Collider>();

		WorldMovement world = worldObject.AddComponent<WorldMovement>();
		world.spawnsCheckpoint = true;
		// The three rooms are the backgrounds in order and the first is current at start; the
		// x-ray room is kept apart from them.
		world.backgrounds = new GameObject[] { Room("Room A"), Room("Room B"), Room("Room C") };
		world.xrayBackground = Room("XRay Room");
		world.currentBackground = world.backgrounds[0];
		// Both ladder triggers share one parent; their tags "LadderPrompt" and "LadderBegin" are
		// what sets them apart.
		world.ladderTriggers = Obj("Ladder Triggers", null);
		Trigger("Ladder Prompt Trigger", world.ladderTriggers, "LadderPrompt");
		Trigger("Ladder Begin Trigger", world.ladderTriggers, "LadderBegin");
		world.upperRoomText = Text("Upper Room Text", worldObject, "");
		world.lowerRoomText = Text("Lower Room Text", worldObject, "");

		// Upper and lower prefab arrays come from the same builder, so both hold every kind at
		// every difficulty.
		world.upperObstacles = Obstacles(upperKinds);
		world.lowerObstacles = Obstacles(lowerKinds);
		// The checkpoint is a single collider tagged "Checkpoint" with no renderer, passed to
		// Engine.MakeAsset like the obstacle and loot prefabs.
		world.checkpointObstacle = Obj("Checkpoint", null);
		world.checkpointObstacle.tag = "Checkpoint";
		world.checkpointObstacle.AddComponent<Collider>();
		Engine.MakeAsset(world.checkpointObstacle);
		return world;
	}

	// Every kind at every difficulty, so the world finds one whatever the run's difficulty.
	private static GameObject[] Obstacles(string[] kinds)
	{
		// count is the number of Difficulty values, so the array holds kinds.Length times count
		// prefabs; the cast below gives each block of kinds.Length prefabs the next difficulty,
		// which takes the enum's values to run from 0 up in steps of one.
		int count = System.Enum.GetValues(typeof(Difficulty)).Length;
		GameObject[] prefabs = new GameObject[kinds.Length * count];
		for (int i = 0; i < prefabs.Length; i++) {
			// The remainder of i by kinds.Length picks the kind and the quotient picks the
			// difficulty: with the five upper kinds, i = 7 gives kinds[2], "Spikes", at
			// (Difficulty)1.
			string kind = kinds[i % kinds.Length];
			GameObject obstacle = Obj(kind + " Obstacle", null);
			obstacle.AddComponent<ObstacleInfo>().difficulty = (Difficulty)(i / kinds.Length);
			GameObject hazard = Obj(kind, obstacle);
			// The hazard's tag is the kind itself, the form of name GameStats.ObstacleHit compares
			// against, such as "Bomb" and "LowerBomb".
			hazard.tag = kind;
			hazard.AddComponent<Collider>();
			Rend(hazard);
			// Each obstacle carries a trigger tagged with the kind plus "Cleared", e.g.
			// "AnvilCleared", the form GameStats.ObstacleCleared strips back to the kind.
			Trigger(kind + " Cleared", obstacle, kind + "Cleared");
			// Both "Bomb" and "LowerBomb" end in "Bomb", so each bomb obstacle gets a second
			// trigger tagged "TriggerBomb".
			if (kind.EndsWith("Bomb")) {
				Trigger("Bomb Trigger", obstacle, "TriggerBomb");
			}
			Engine.MakeAsset(obstacle);
			prefabs[i] = obstacle;
		}
		return prefabs;
	}

	/// <summary>
	/// Each room holds a "NORMAL" and a "LADDER" child, each drawn with a material of its own name.
	/// </summary>
	private static GameObject Room(string name)
	{
		GameObject room = Obj(name, null);
		Rend(Obj("NORMAL", room));
		Rend(Obj("LADDER", room));
		return room;
	}

	private static PlayerMovement BuildPlayer()
	{
		GameObject playerObject = Obj("Player", null);
		// The player root sits at (-10, -3, 0); its clips "FloorRaise" and "PlayerBegin" last half
		// a second each and play once.
		playerObject.transform.position = new Vector3(-10f, -3f, 0f);
		playerObject.AddComponent<AudioSource>();
		Clips(playerObject, "FloorRaise", 0.5f, "PlayerBegin", 0.5f);
		PlayerMovement player = playerObject.AddComponent<PlayerMovement>();

		player.player = Obj("Thief", playerObject);
		Renderer body = Rend(player.player);
		// The negative lengths make "stop" and "walk" one-second loops; every other clip here
		// plays once.
		Clips(player.player, "seg_to_stop", 0.25f, "seg_to_walk", 0.25f, "stop", -1f, "walk", -1f, "down_ladder", 1f, "up_ladder", 1f, "death", 1f, "viking_up", 0.5f, "viking_down", 0.5f);
		player.player.AddComponent<PlayerRenderer>();
		HatEquip equip = player.player.AddComponent<HatEquip>();
		equip.headBone = Obj("Head", player.player);
		equip.regularHat = Obj("Regular Hat", equip.headBone);
		Rend(equip.regularHat);

		// The body renderer is shared: the player script's renderer list and material and the
		// collision script's renderer and material all take the Thief's.
		player.playerRenderer = new Renderer[] { body };
		player.playerMaterial = body.material;
		player.whiteMaterial = new Material("White");
		player.playerStoppedClips = new AudioClip[] { new AudioClip() };
		player.walkingAudio = new AudioClip();
		player.vikingParticles = Particles("Viking Particles", playerObject);
		player.xrayParticles = Particles("XRay Particles", playerObject);
		GameObject light = Obj("Safety Light", playerObject);
		player.safetyLight = Rend(light);
		// The safety light is built with a renderer but switched off at start.
		player.safetyLight.enabled = false;

		// Player Collision is the object Host.Contact measures distances from and reports the body
		// contact for; its tag is "Player".
		player.collision = Obj("Player Collision", playerObject);
		player.collision.tag = "Player";
		player.collision.AddComponent<Collider>();
		player.collision.AddComponent<Rigidbody>();
		player.collision.AddComponent<AudioSource>();
		PlayerCollision collision = player.collision.AddComponent<PlayerCollision>();
		collision.lootCollection = Particles("Loot Collection", player.collision);
		collision.lootExplosion = Particles("Loot Explosion", player.collision);
		collision.bombHit = Particles("Bomb Hit", player.collision);
		// Five multiplier particle systems, named "Multiplier 1" to "Multiplier 5", fill slots 0
		// to 4.
		collision.multiplierParticles = new ParticleSystem[5];
		for (int i = 0; i < 5; i++) {
			collision.multiplierParticles[i] = Particles("Multiplier " + (i + 1), player.collision);
		}
		collision.playerRenderer = body;
		collision.playerNormalMat = body.material;
		collision.lootCollected = new AudioClip();
		collision.checkpointHit = new AudioClip();

		// Crown Collision, tagged "CrownCollider", is the collider Host.Contact reports first,
		// before the body.
		player.crownCollision = Obj("Crown Collision", playerObject);
		player.crownCollision.tag = "CrownCollider";
		player.crownCollision.AddComponent<Collider>();
		return player;
	}

	/// <summary>
	/// The spawner is a child of World, and its prefabs carry the tags GameStats.LootHit prices:
	/// "Gem" 10, "Money" 50, "Piggy" 100 and "GoldenPiggy" 500, before the hat's multiplier.
	/// </summary>
	private static void BuildLootSpawner(GameObject world)
	{
		LootSpawner spawner = Obj("Loot Spawner", world).AddComponent<LootSpawner>();
		// The two gem entries are separate prefabs built from the same tag.
		spawner.gems = new GameObject[] { Loot("Gem"), Loot("Gem") };
		spawner.cash = Loot("Money");
		spawner.piggy = Loot("Piggy");
		spawner.egg = Loot("GoldenPiggy");
	}

	// Loot runs along its parent's "running" clip and goes when the clip ends.
	private static GameObject Loot(string tag)
	{
		// Each prefab nests holder, runner and loot; the runner plays an 8-second "running" clip
		// once, starting on its own, and the loot at the bottom carries the tag, collider,
		// renderer and Loot script.
		GameObject holder = Obj(tag + " Loot", null);
		GameObject runner = Obj(tag + " Runner", holder);
		Clips(runner, "running", 8f);
		runner.animation.playAutomatically = true;
		GameObject loot = Obj(tag, runner);
		loot.tag = tag;
		loot.AddComponent<Collider>();
		Rend(loot);
		loot.AddComponent<Loot>();
		Engine.MakeAsset(holder);
		return holder;
	}

	private static UIPanel BuildObjectivesPanel(PanelManager manager)
	{
		UIPanel panel = Panel("Menu Objectives Panel", false);
		MenuObjectivesPanel objectives = panel.gameObject.AddComponent<MenuObjectivesPanel>();
		objectives.panelManager = manager;
		// The three objective panels and the rank panel are created shown, but Host.Shown checks
		// every panel above an object, so they count as shown only while Menu Objectives Panel is
		// in; Host.Screen lists them inside it because their parent has a UIPanel.
		objectives.objectiveOnePanel = Panel("Objective One Panel", true, panel.gameObject);
		objectives.objectiveOne = Text("Objective One", objectives.objectiveOnePanel.gameObject, "");
		objectives.objectiveTwoPanel = Panel("Objective Two Panel", true, panel.gameObject);
		objectives.objectiveTwo = Text("Objective Two", objectives.objectiveTwoPanel.gameObject, "");
		objectives.objectiveThreePanel = Panel("Objective Three Panel", true, panel.gameObject);
		objectives.objectiveThree = Text("Objective Three", objectives.objectiveThreePanel.gameObject, "");
		objectives.titlePanel = Panel("Rank Panel", true, panel.gameObject);
		objectives.ranking = Text("Rank", objectives.titlePanel.gameObject, "");
		objectives.distanceTravelledText = Text("Last Distance", panel.gameObject, "");
		objectives.lootCollectedText = Text("Last Loot", panel.gameObject, "");
		objectives.bestDistanceTravelledText = Text("Best Distance", panel.gameObject, "");
		objectives.bestLootCollectedText = Text("Best Loot", panel.gameObject, "");
		objectives.totalLoot = Text("Total Loot", panel.gameObject, "");
		return panel;
	}

	private static PostGameInformation BuildPostGame(GameObject panel)
	{
		// The summary texts sit directly on the postgame panel, beside the Run Summary object
		// rather than under it.
		PostGameInformation info = Obj("Run Summary", panel).AddComponent<PostGameInformation>();
		info.distance = Text("Run Distance", panel, "");
		info.loot = Text("Run Loot", panel, "");
		info.objectiveOne = Text("Run Objective One", panel, "");
		info.objectiveTwo = Text("Run Objective Two", panel, "");
		info.objectiveThree = Text("Run Objective Three", panel, "");
		return info;
	}

	private static HatListItemManager BuildFence(GameObject panel, PanelManager manager)
	{
		HatListItemManager fence = Obj("Fence", panel).AddComponent<HatListItemManager>();
		fence.storeText = Text("Store Text", panel, "");
		// prices is an empty array, so no price texts are wired.
		fence.prices = new SpriteText[0];
		fence.lootList = Obj("Loot List", panel).AddComponent<UIScrollList>();
		// Five packs, "Pack 1" to "Pack 5", are list items under Loot List that name the fence's
		// methods "Buy1" to "Buy5".
		for (int i = 1; i <= 5; i++) {
			UIListItem pack = Obj("Pack " + i, fence.lootList.gameObject).AddComponent<UIListItem>();
			pack.scriptWithMethodToInvoke = fence;
			pack.methodToInvoke = "Buy" + i;
		}
		// The Left and Right buttons name methods of the side-buttons script, which holds the same
		// scroll list as the fence.
		ScrollListSideButtons side = Obj("Side Buttons", panel).AddComponent<ScrollListSideButtons>();
		side.scrollList = fence.lootList;
		Button("Left", panel, side, "Left");
		Button("Right", panel, side, "Right");
		Button("Fence Back", panel, manager, "HideFence");
		return fence;
	}

	// The fence's hat item; nothing hands it a hat, so it waits on its panel.
	private static void BuildFenceHat(GameObject panel)
	{
		// Each text sits directly on the fence hat panel; only the buy label is nested, under the
		// buy button.
		HatListItem item = Obj("Fence Hat", panel).AddComponent<HatListItem>();
		item.nameText = Text("Fence Hat Name", panel, "");
		item.costLabel = Text("Fence Hat Cost Label", panel, "");
		item.costText = Text("Fence Hat Cost", panel, "");
		item.usesLabel = Text("Fence Hat Uses Label", panel, "");
		item.usesText = Text("Fence Hat Uses", panel, "");
		item.buyButton = Button("Fence Hat Buy", panel, item, "");
		item.buyButtonText = Text("Fence Hat Buy Text", item.buyButton.gameObject, "");
		// The confirm panel is a hidden child panel, so its question and buttons count as shown
		// only when it is in as well as its parent.
		item.confirmPanel = Panel("Fence Hat Confirm", false, panel);
		Text("Fence Hat Question", item.confirmPanel.gameObject, "");
		Button("Fence Hat No", item.confirmPanel.gameObject, item, "Cancel");
		Button("Fence Hat Yes", item.confirmPanel.gameObject, item, "PurchaseConfirmed");
	}

	private static HatSelection BuildHatSelection(UIPanel panel)
	{
		// The selection gets one item per hat plus "No Hat", a hidden top-level confirm panel, and
		// a "No Loot" object holding its notice text.
		UIPanel confirmPanel = Panel("Confirm Panel", false);
		HatSelection selection = Obj("Hat Selection", panel.gameObject).AddComponent<HatSelection>();
		selection.selectionPanel = panel;
		selection.confirmPanel = confirmPanel;
		selection.noLootModal = Obj("No Loot", panel.gameObject);
		Text("No Loot Text", selection.noLootModal, "Collect 5,000 loot to buy hats");
		Material black = new Material("Black");
		// The loop runs one past the last id: i from 0 to hatIds.Length gives 11 items, the last
		// named "No Hat" with hatIndex 10.
		for (int i = 0; i <= hatIds.Length; i++) {
			string name = i < hatIds.Length ? "Hat " + hatIds[i] : "No Hat";
			// The button is made with no script because the item does not exist until AddComponent
			// returns; the next line points the button at the item.
			HatSelectionItem item = Button(name, selection.gameObject, null, "SelectHat").gameObject.AddComponent<HatSelectionItem>();
			item.GetComponent<UIButton>().scriptWithMethodToInvoke = item;
			item.hatSelectionController = selection;
			item.hatIndex = i;
			// All items share one black material; each gets a hat material named after the item.
			item.blackMat = black;
			item.hatMat = new Material(name);
			Rend(Obj("Model", item.gameObject));
		}

		ConfirmBehaviours confirm = Obj("Confirm", confirmPanel.gameObject).AddComponent<ConfirmBehaviours>();
		confirm.nameText = Text("Hat Name", confirmPanel.gameObject, "");
		confirm.descText = Text("Hat Description", confirmPanel.gameObject, "");
		confirm.promptText = Text("Hat Prompt", confirmPanel.gameObject, "");
		confirm.costText = Text("Balance", confirmPanel.gameObject, "");
		confirm.hatParent = Obj("Hat Stand", confirmPanel.gameObject);
		Button("Yes", confirmPanel.gameObject, selection, "ConfirmHat");
		Button("No", confirmPanel.gameObject, selection, "Cancel");
		return selection;
	}

	private static void BuildPoker(GameObject panel)
	{
		// Five card faces, each drawn and each holding a button "Card n" that names the poker
		// script's method "Flipn".
		PokerHatPanel poker = Obj("Poker", panel).AddComponent<PokerHatPanel>();
		poker.cardButtons = new UIButton[5];
		poker.cardMaterials = new Material[5];
		for (int i = 0; i < 5; i++) {
			GameObject face = Obj("Card Face " + (i + 1), panel);
			Rend(face);
			poker.cardButtons[i] = Button("Card " + (i + 1), face, poker, "Flip" + (i + 1));
			// The first card material is named "Card Back" and the others "x2" to "x5".
			poker.cardMaterials[i] = new Material(i == 0 ? "Card Back" : "x" + (i + 1));
		}
	}

	// One of each scenery script, in a corner of the scene of its own.
	private static void BuildScenery()
	{
		// Every scenery object sits under one root named Scenery.
		GameObject scenery = Obj("Scenery", null);
		HazardLight hazard = Obj("Hazard Light", scenery).AddComponent<HazardLight>();
		hazard.lightOne = Obj("Hazard Light One", hazard.gameObject);
		hazard.lightTwo = Obj("Hazard Light Two", hazard.gameObject);
		// The traffic light is built through Trigger, so it has a trigger collider, tagged
		// "Untagged".
		TrafficLight traffic = Trigger("Traffic Light", scenery, "Untagged").gameObject.AddComponent<TrafficLight>();
		traffic.greenLight = Obj("Green Light", traffic.gameObject);
		traffic.redLight = Obj("Red Light", traffic.gameObject);
		GameObject laser = Obj("Timeout Laser", scenery);
		Clips(laser, "TLaserAnim", 1f);
		laser.animation.playAutomatically = false;
		laser.AddComponent<TimeoutLaser>();
		GameObject vertical = Obj("Vertical Obstacle", scenery);
		// The -10f makes "VertObstacleAnim" a 10-second loop, and unlike the timeout laser, proxi
		// cube and dropped loot it starts playing on its own.
		Clips(vertical, "VertObstacleAnim", -10f);
		vertical.animation.playAutomatically = true;
		vertical.AddComponent<VerticalObstacle>();
		ProxiObstacleTrigger proxi = Trigger("Proxi Trigger", scenery, "ProxiTrigger").gameObject.AddComponent<ProxiObstacleTrigger>();
		proxi.proxiCube = Obj("Proxi Cube", scenery);
		Clips(proxi.proxiCube, "ProxiCube", 1f);
		proxi.proxiCube.animation.playAutomatically = false;
		LootTrigger drop = Obj("Loot Drop Trigger", scenery).AddComponent<LootTrigger>();
		// The loot drop's collider is added directly rather than through Trigger, so isTrigger
		// keeps the component's default.
		drop.gameObject.tag = "LootDrop";
		drop.gameObject.AddComponent<Collider>();
		drop.loot = new GameObject[] { Obj("Dropped Loot", scenery) };
		Clips(drop.loot[0], "LootDrop", 1f);
		drop.loot[0].animation.playAutomatically = false;
		LootExplosion explosion = Obj("Exploding Loot", scenery).AddComponent<LootExplosion>();
		explosion.lootPieces = new GameObject[] { Obj("Loot Piece", explosion.gameObject) };
		explosion.lootPieces[0].AddComponent<Rigidbody>();
		Rend(explosion.lootPieces[0]);
		Obj("Moving Object Holder", scenery).AddComponent<MovingObjectHolder>();
		Obj("Goo Light", scenery).AddComponent<GooLightScript>();
		Obj("Confirm Panel Script", scenery).AddComponent<ConfirmPanel>();
	}

	private static ScreenPrompt Prompt(string name, bool ladder)
	{
		GameObject prompt = Obj(name, null);
		// A prompt is a top-level object whose renderer starts off; the ladder flag is what tells
		// the two prompts apart.
		Rend(prompt).enabled = false;
		ScreenPrompt screenPrompt = prompt.AddComponent<ScreenPrompt>();
		screenPrompt.ladder = ladder;
		return screenPrompt;
	}

	/// <summary>
	/// With a null parent the object stays at the root, which is where Host.Screen looks for loose
	/// buttons and prompts.
	/// </summary>
	private static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	private static Renderer Rend(GameObject go)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		// The material takes the object's name, which Host.Describe prints in square brackets,
		// e.g. "Card Face 1 [Card Face 1]".
		renderer.material = new Material(go.name);
		return renderer;
	}

	private static Collider Trigger(string name, GameObject parent, string tag)
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		Collider trigger = go.AddComponent<Collider>();
		// A trigger is a named, tagged child whose Collider has isTrigger set.
		trigger.isTrigger = true;
		return trigger;
	}

	private static UIPanel Panel(string name, bool shown, GameObject parent = null)
	{
		UIPanel panel = Obj(name, parent).AddComponent<UIPanel>();
		// controlIsEnabled is what Host.Shown reads to decide whether this panel and everything
		// under it are in.
		panel.controlIsEnabled = shown;
		return panel;
	}

	private static SpriteText Text(string name, GameObject parent, string text)
	{
		SpriteText spriteText = Obj(name, parent).AddComponent<SpriteText>();
		// Host.Describe prints this text after the object's name.
		spriteText.Text = text;
		return spriteText;
	}

	private static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method)
	{
		// A null script is allowed here; BuildHatSelection sets the target after the item script
		// exists.
		UIButton button = Obj(name, parent).AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return button;
	}

	private static ParticleSystem Particles(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<ParticleSystem>();
	}

	// Clips given as name and length pairs; a negative length makes a loop of that many seconds.
	private static void Clips(GameObject go, params object[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		// The Animation starts with playAutomatically off; callers that want a clip to run at once
		// set it true after this returns.
		animation.playAutomatically = false;
		// Arguments come as name and length pairs, so their count must be even; each length is
		// unboxed as a float, so it must be passed as a float literal, as every call here does.
		// "stop", -1f becomes a one-second loop and "death", 1f a one-second clip played once.
		for (int i = 0; i < clips.Length; i += 2) {
			float length = (float)clips[i + 1];
			WrapMode wrap = length < 0f ? WrapMode.Loop : WrapMode.Once;
			animation.AddClip(new AnimationClip((string)clips[i], System.Math.Abs(length), wrap), (string)clips[i]);
		}
	}
}
