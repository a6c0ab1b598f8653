/*
 * Holds the game's hat catalogue and the gameplay modifiers that the active hat switches on. Init
 * must run first: it resets the modifiers, finds the panel manager and fills hatData with ten hats
 * plus a placeholder, each hat carrying a UseHat delegate that sets one static modifier.
 * SetCurrentHat(Hat) clears all modifiers, runs the chosen hat's delegate, uses up a charge,
 * records stats and achievement progress, then raises hatSelected. Gameplay code reads the
 * modifiers through the getters. The bullet-proof and safety modifiers are cleared the first time
 * they are read as true. The poker hat only gets its effect when PokerResponse supplies a
 * multiplier.
 */
using UnityEngine;

public static class HatManager
{
	// static data
	#region StaticData

	public static Hat[] hatData;
	public static Hat noHat;

	private static Hat currentHat;
	private static GameObject hatBone;
	private static GameObject hatObject; // current hat object attached to hatbone
	private static int hatCount;
	private static bool hatUsed;
	private static PanelManager panelManager;

	public static int headStart;
	public static int lootMultiplier;
	public static float deathBeamMultiplier;
	public static int startLoot;
	public static bool bulletProof;
	public static bool safetyHat;
	public static bool disableBombs;
	public static bool collectAllLoot;
	public static bool autoBank;

	#endregion


	/// <summary>
	/// Puts every modifier back to its neutral value. The multipliers go back to 1, so multiplying
	/// loot by them changes nothing. SetCurrentHat calls this first, so one hat's effect never
	/// carries over to the next.
	/// </summary>
	public static void ResetValues()
	{
		headStart = 0;
		lootMultiplier = 1;
		deathBeamMultiplier = 1;
		autoBank = false;
		startLoot = 0;
		bulletProof = false;
		disableBombs = false;
		collectAllLoot = false;
		safetyHat = false;
	}


	//list of hats and their info
	public static void Init()
	{
		ResetValues();

		// Indices 0-9 hold the real hats and index 10 holds the placeholder. Their positions
		// matter: PokerResponse reads hatData[9], and the all-maxed achievement compares its count
		// against Length - 1.
		int hatDataLength = 11;
		// GameObject.Find looks the object up by name. If no object called "Panel Manager" exists,
		// Find returns null and this line throws.
		panelManager = GameObject.Find("Panel Manager").GetComponent<PanelManager>();
		hatData = new Hat[hatDataLength];

		Hat hatNoBombs = new Hat("deathcap", "The Deactivator", "Strain out those pesky bombs from your level with this blast proof metal marvel.", 5000, 2500, 3);
		hatNoBombs.UseHat = () =>
		{
			disableBombs = true;
			GameStats.deathCapUsed = true;
		};
		hatData[0] = hatNoBombs;


		Hat hatTough = new Hat("bulletproof", "Bullet-proof Beanie", "This Super tough beanie offers an elite level of protection against hazards and 99.9% of household stains", 5000, 750, 3);
		hatTough.UseHat = () =>
		{
			bulletProof = true;
		};
		hatData[1] = hatTough;

		//bank all at checkpoints
		Hat hatBankAll = new Hat("fedora", "The Don's Fedora", "Buy the ultimate Mob protection and ensure all of your loot is banked.", 20000, 1500, 3);
		hatBankAll.UseHat = () =>
		{
			autoBank = true;
		};
		hatData[2] = hatBankAll;


		Hat hatProtection = new Hat("safety", "Safety Helmet", "The Ultimate in workplace protection, one resurrection per checkpoint.", 25000, 3000, 3);
		hatProtection.UseHat = () =>
		{
			safetyHat = true;
		};
		hatData[3] = hatProtection;


		Hat hatSmall = new Hat("xray", "Hyper Goggles", "These Experimental goggles will let you bypass all hazards. Guaranteed to 500m.", 5000, 2000, 3);
		hatSmall.UseHat = () =>
		{
			// The integer overload of Random.Range excludes its upper bound, so the head start is
			// 500 to 999.
			headStart = UnityEngine.Random.Range(500, 1000);
		};
		hatData[4] = hatSmall;


		Hat hatVikingHelm = new Hat("viking", "Viking Helm", "Harness the raw power of the gods and leap a mighty 1000m in a single bound", 10000, 1000, 3);
		hatVikingHelm.UseHat = () =>
		{
			headStart = 1000;
		};
		hatData[5] = hatVikingHelm;



		Hat hatDoubleLoot = new Hat("tophat", "Top Hat", "This classy piece of attire makes all your loot count for double.", 10000, 4000, 3);
		hatDoubleLoot.UseHat = () =>
		{
			lootMultiplier = 2;
		};
		hatData[6] = hatDoubleLoot;



		Hat hat5Loot = new Hat("irish", "Leprechaun's Hat", "Multiply your loot by 5 with the Luck of the Irish.", 25000, 7500, 3);
		hat5Loot.UseHat = () =>
		{
			lootMultiplier = 5;
		};
		hatData[7] = hat5Loot;



		Hat hatCollectLoot = new Hat("crown", "King's Crown", "Become the King of Bling and watch the loot come to you. This item automatically collects the loot.", 15000, 5000, 3);
		hatCollectLoot.UseHat = () =>
		{
			collectAllLoot = true;
		};
		hatData[8] = hatCollectLoot;

		Hat hatPoker = new Hat("poker", "Poker Hat", "Up the ante and take a chance at winning up to 5 times your loot.", 15000, 4500, 3);
		hatPoker.UseHat = () =>
		{
		};
		hatData[9] = hatPoker;


		PanelManager.GameStarted += ResetHat;


		// The placeholder is the no-hat state with zero cost and zero charges. The loops below
		// skip it by its id "Initial", and SetCurrentHat skips it by its name.
		noHat = new Hat("Initial", "Initial", "Inital Hat", 0, 0, 0);
		currentHat = noHat;
		currentHat.UseHat = () => { };
		hatData[10] = currentHat;
	}

	private static void ResetHat()
	{
		hatUsed = false;
	}


	public static int GetHeadStart()
	{
		return HatManager.headStart;
	}

	public static bool GetPoker()
	{
		return currentHat.id == "poker";
	}

	/// <summary>
	/// Works as a one-shot check. It returns true once, marks the run as resurrected and clears the
	/// flag. Later calls return false until a hat sets the flag again.
	/// </summary>
	public static bool GetSafetyHat()
	{
		if (HatManager.safetyHat)
		{
			panelManager.DisplayNotification("Safety Dance!", Color.clear);
			GameStats.resurrected = true;
			safetyHat = false;
			return true;
		}
		else
		{
			return false;
		}

	}

	/// <summary>
	/// Works as a one-shot check like GetSafetyHat: the first true result clears the flag.
	/// </summary>
	public static bool GetBulletProof()
	{
		if (HatManager.bulletProof)
		{
			panelManager.DisplayNotification("Bulletproof Beanie Used!", Color.clear);
			bulletProof = false;
			return true;

		}
		else
		{
			return false;
		}

	}

	public static bool CanCollectAllLoot()
	{
		return HatManager.collectAllLoot;

	}

	public static int GetLootMultiplier()
	{
		return lootMultiplier;
	}

	public static float DeathBeamMultiplier()
	{
		return HatManager.deathBeamMultiplier;
	}

	public static int GetStartLoot()
	{
		return HatManager.startLoot;
	}

	public static Hat GetCurrentHat()
	{

		return HatManager.currentHat;
	}

	public static string GetCurrentHatId()
	{
		return HatManager.currentHat.id;
	}

	/// <summary>
	/// Only switches the reference. Unlike the Hat overload, it does not reset modifiers, run
	/// UseHat, count a use or raise hatSelected.
	/// </summary>
	public static void SetCurrentHat(int index)
	{
		HatManager.currentHat = hatData[index];
	}

	public static event HatSelectedEvent hatSelected;

	public static event HatSelectedEvent pokerHat;

	public static void PokerHat()
	{
		if(pokerHat != null)
		{
			pokerHat();
		}
	}

	/// <summary>
	/// The lambda captures value, so the poker hat now applies that multiplier. For example, a
	/// value of 3 gives lootMultiplier = 3 once the call below applies the hat.
	/// </summary>
	public static void PokerResponse(int value)
	{
		Hat hatPoker = hatData[9];
		hatPoker.UseHat = () =>
		{
			lootMultiplier = value;
		};
		SetCurrentHat(hatPoker);
	}

	public static void SetCurrentHat(Hat newHat)
	{
		// Resetting first keeps only the new hat's effect. For example, switching from Top Hat to
		// Viking Helm leaves lootMultiplier at 1.
		ResetValues();

		currentHat = newHat;
		currentHat.UseHat();
		currentHat.ConsumeCharge();
		currentHat.IncrementUseCount();

		if (HatManager.currentHat.GetName() != "Initial")
		{
			GameStats.HatUsed(currentHat.id);
		}


		// Counts the real hats used at least 5 times. The achievement unlocks when that count
		// reaches Length - 1, which is all 10.
		int nbMaxed = 0;
		foreach (Hat hat in hatData)
		{
			if (hat.id != "Initial" && hat.GetUseCount() >= 5)
			{
				nbMaxed++;
			}
		}
		if (nbMaxed == (hatData.Length - 1))
		{
			Achievements.UnlockAchievement(3, 100f);
		}

		int totalSpend = 0;
		int nbHatsUsed = 0;
		foreach (Hat hat in hatData)
		{
			if (hat.id != "Initial")
			{
				nbHatsUsed += hat.GetUseCount();
				totalSpend += hat.GetUseCount() * hat.GetCost();
			}
		}
		// Passes progress as a percentage: a spend of 100000 is 100, so a spend of 25000 gives 25.
		// Hat uses scale the same way, with 100 uses as 100.
		Achievements.UnlockAchievement(9, ((float)totalSpend / 100000) * 100);
		Achievements.UnlockAchievement(10, ((float)nbHatsUsed / 100) * 100);
		OnHatChange();
	}

	public static string GetMostUsedHat()
	{
		// Because the test is strictly greater, a tie keeps the hat that comes earlier in the
		// array. If no hat has been used, the method returns the fallback text.
		int maxUse = 0;
		string hatName = string.Empty;

		foreach (Hat hat in hatData)
		{
			if (hat.id == "Initial")
			{
				continue;
			}

			if (hat.GetUseCount() > maxUse)
			{
				maxUse = hat.GetUseCount();
				hatName = hat.GetName();
			}

		}

		if (hatName == string.Empty)
		{
			hatName = "No hats used";
		}

		return hatName;
	}

	/// <summary>
	/// Sums use counts rather than distinct hats, so one hat bought three times counts as 3.
	/// </summary>
	public static int GetHatsPurchased()
	{
		int totalHats = 0;

		foreach (Hat hat in hatData)
		{
			if (hat.id == "Initial")
			{
				continue;
			}
			totalHats += hat.GetUseCount();
		}
		return totalHats;
	}

	public static int GetTotalSpend()
	{
		int totalCost = 0;

		foreach (Hat hat in hatData)
		{
			if (hat.id == "Initial")
			{
				continue;
			}
			totalCost += hat.GetUseCount() * hat.GetCost();
		}
		return totalCost;
	}

	public static bool BombsEnabled()
	{
		return !disableBombs;
	}

	/// <summary>
	/// Only SetCurrentHat(Hat) raises this event. The null check skips it when nothing is
	/// subscribed.
	/// </summary>
	private static void OnHatChange()
	{
		if (HatManager.hatSelected != null)
		{
			HatManager.hatSelected();
		}
	}

	public static void GetHatById()
	{
	}
}
