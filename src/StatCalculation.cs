/*
 * Builds the lifetime statistics text from GameStats and HatManager counters and puts it into one
 * scroll-list item. The whole string is rebuilt on each CalculateStats call, label by label, with
 * a Color inserted before each label and each value. The list is then repositioned to take up the
 * new text.
 */
using UnityEngine;

public class StatCalculation : MonoBehaviour {
	
	public UIListItem stats;
	public UIScrollList list;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void CalculateStats()
	{
		// Starts with a newline so the heading sits one line down; the lone "\n" entries separate
		// the groups of games, totals, hats, loot types, avoided obstacles and hit obstacles.
		string statContent = "\n";
		// Concatenating a Color appends its text form; labels follow Color.yellow, values follow
		// Color.white, and the heading line ends by switching back to yellow.
		statContent += Color.white + "Bank Job Statistics \n"+Color.yellow;
		statContent += "\n";
		// The format groups digits with the current culture's separator and always shows at least
		// one digit: 1234567 gives 1,234,567 and 0 gives 0.
		statContent += Color.yellow + "Total Games Played: " + Color.white + GameStats.gamesPlayedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += "\n";
		
		statContent += Color.yellow + "Total Loot Collected: " + Color.white + GameStats.lootCollectedLifetime.ToString("###,###,###,##0") + "\n";
		// The format has no decimal placeholder, so a fractional value is rounded by the format:
		// 12.6 prints 13.
		statContent += Color.yellow + "Total Distance Run: " + Color.white + GameStats.distanceTravelledLifetime.ToString("###,###,###,##0") + "m\n";	
		statContent += Color.yellow + "Biggest Haul: " + Color.white + GameStats.BestLoot().ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Longest Run: " + Color.white + GameStats.BestDistance().ToString("###,###,###,##0") + "m\n";
		// These two are cast to int first, which truncates toward zero, so 12.6 prints 12 rather
		// than being rounded by the format.
		statContent += Color.yellow + "Distance run in vault: " + Color.white + ((int)(GameStats.distanceTravelledInVaultLifetime)).ToString("###,###,###,##0") + "m\n";	
		statContent += Color.yellow + "Distance run in sewer: " + Color.white + ((int)(GameStats.distanceTravelledInSewerLifetime)).ToString("###,###,###,##0") + "m\n";	
		statContent += "\n";
		
		// The most used hat is appended as returned, with no number formatting.
		statContent += Color.yellow + "Favourite Hat: " + Color.white + HatManager.GetMostUsedHat() + "\n";
		statContent += Color.yellow + "Hats Purchased: " + Color.white + HatManager.GetHatsPurchased().ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Total Hat Spend: " + Color.white + HatManager.GetTotalSpend().ToString("###,###,###,##0") + "\n";
		statContent += "\n";
		
		statContent += Color.yellow + "Gems Collected: " + Color.white + GameStats.gemsCollectedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Cash Collected: " + Color.white + GameStats.moneyCollectedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Piggy Banks Collected: " + Color.white + GameStats.piggyCollectedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Fabrage Eggs Collected: " + Color.white + GameStats.fabEggsCollectedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += "\n";
		
		statContent += Color.yellow + "Bombs Avoided: " + Color.white + GameStats.bombsClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Vault Lasers Avoided: " + Color.white + GameStats.lasersClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Anvils Avoided: " + Color.white + GameStats.anvilsClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Vault Grinders Avoided: " + Color.white + GameStats.deathPolesClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Vault Spikes Avoided: " + Color.white + GameStats.spikesClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Sewer Lasers Avoided: " + Color.white + GameStats.lowerLasersClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Sewer Grinders Avoided: " + Color.white + GameStats.lowerDeathPolesClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Sewer Spikes Avoided: " + Color.white + GameStats.lowerSpikesClearedLifetime.ToString("###,###,###,##0") + "\n";
		statContent += "\n";
		
		statContent += Color.yellow + "Bombs hit: " + Color.white + GameStats.bombsHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Vault Lasers Hit: " + Color.white + GameStats.lasersHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Anvils hit: " + Color.white + GameStats.anvilsHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Vault Grinders hit: " + Color.white + GameStats.deathPolesHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Vault Spikes hit: " + Color.white + GameStats.spikesHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Sewer Lasers hit: " + Color.white + GameStats.lowerLasersHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Sewer Grinders hit: " + Color.white + GameStats.lowerDeathPolesHitLifetime.ToString("###,###,###,##0") + "\n";
		statContent += Color.yellow + "Sewer Spikes hit: " + Color.white + GameStats.lowerSpikesHitLifetime.ToString("###,###,###,##0") + "\n";
		
		// The whole text is replaced in one assignment, so repeated calls don't accumulate.
		stats.Text = statContent;
		
		// Called after the text changes so the list recomputes its item positions for the new
		// content.
		list.RepositionItems();
	}
}
