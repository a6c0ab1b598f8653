/*
 * Shows objective, ranking, loot and distance text read from the static GameStats. Start
 * initialises GameStats before the first Refresh. When GameStats.levelUp is set, Refresh shows the
 * previous level's objectives and stats, clears the flag, then uses delayed Invoke calls to
 * dismiss the panels after one second and bring in the new objectives after three. Otherwise it
 * shows the current objectives, each with its status and coloured by completion.
 */
using UnityEngine;

public class MenuObjectivesPanel : MonoBehaviour
{

	public SpriteText					objectiveOne;
	public SpriteText					objectiveTwo;
	public SpriteText					objectiveThree;
	public SpriteText					ranking;
	
	/// <summary>
	/// Red until the matching objective's IsComplete returns true, then green.
	/// </summary>
	private Color						objectiveOneStatus;
	private Color						objectiveTwoStatus;
	private Color						objectiveThreeStatus;
	
	public SpriteText					distanceTravelledText;
	public SpriteText					lootCollectedText;
	public SpriteText					bestDistanceTravelledText;
	public SpriteText					bestLootCollectedText;
	
	public UIPanel						objectiveOnePanel;
	public UIPanel						objectiveTwoPanel;
	public UIPanel						objectiveThreePanel;
	public UIPanel						titlePanel;
	
	public PanelManager					panelManager;
	
	public SpriteText					totalLoot;
	
	
	
	
	
	private void Start()
	{
		// GameStats is initialised here so that Refresh reads set-up values.
		GameStats.Init();
		
		Refresh();
	}
	
	







	private void Update()
	{
	}

	public void Refresh()
	{
		// The format groups digits and its final 0 makes zero print as "0" rather than blank, e.g.
		// 1234567 becomes "1,234,567" under a culture that uses commas.
		totalLoot.Text = "Loot: " + GameStats.GetCurrency().ToString("###,###,###,##0");
		
		if(GameStats.levelUp)			// New Level Reached
		{
			panelManager.DisplayNotification("New Level Reached", Color.clear);
			objectiveOne.Text = GameStats.prevAvoidanceName;
			objectiveTwo.Text = GameStats.prevCollectionName;
			objectiveThree.Text = GameStats.prevDistanceName;
			ranking.Text = GameStats.prevTitle;
			
			objectiveOneStatus = Color.green;
			objectiveTwoStatus = Color.green;
			objectiveThreeStatus = Color.green;
			
			// Invoke looks the method up by its name string, so renaming DismissObjectives or
			// BringInNewObjectives without updating these strings silently stops the sequence.
			Invoke("DismissObjectives", 1f);
			
			bestLootCollectedText.Text = "Best: " + GameStats.BestLoot().ToString("###,###,###,##0");
			bestDistanceTravelledText.Text = "Best: " + GameStats.BestDistance().ToString("###,###,###,##0") + "m";
			distanceTravelledText.Text = GameStats.prevDistanceRun + "m";
			lootCollectedText.Text 	 = GameStats.prevLootBank;
			
			// Clearing the flag sends the next Refresh down the normal branch; left set, every
			// Refresh would replay the level-up sequence.
			GameStats.levelUp = false;
			
			// Three seconds against the one-second dismiss leaves two seconds between panels
			// leaving and the new objectives arriving.
			Invoke("BringInNewObjectives", 3f);
			
			
		}else{
				
			SetCurrentObjectives();
			
			bestLootCollectedText.Text = "Best: " + GameStats.BestLoot().ToString("###,###,###,##0");
			bestDistanceTravelledText.Text = "Best: " + GameStats.BestDistance().ToString("###,###,###,##0") + "m";
			// The cast truncates the distance, e.g. 152.9 shows as "152m".
			distanceTravelledText.Text = ((int)GameStats.distanceTravelled).ToString("###,###,###,##0") + "m";
			lootCollectedText.Text = GameStats.GetBankedLoot().ToString("###,###,###,##0");
		
		}
	}
	
	
	
	
	
	void DismissObjectives()
	{
		objectiveOnePanel.Dismiss();
		objectiveTwoPanel.Dismiss();
		objectiveThreePanel.Dismiss();
		titlePanel.Dismiss();
	}
	
	void BringInNewObjectives()
	{
		objectiveOne.Text = GameStats.currentAvoidanceObjective.GetDescription();
		objectiveTwo.Text = GameStats.currentCollectionObjective.GetDescription();
		objectiveThree.Text = GameStats.currentDistanceObjective.GetDescription();
		// levelTitles must hold an entry for currentLevel or this index throws.
		ranking.Text = GameStats.levelTitles[GameStats.currentLevel];
		
		objectiveOnePanel.BringIn();
		objectiveTwoPanel.BringIn();
		objectiveThreePanel.BringIn();
		titlePanel.BringIn();
		
		
	}
	
	
	
	/// <summary>
	/// Resets every status to red, turns each completed objective green, then writes each line as
	/// description plus status in brackets.
	/// </summary>
	private void SetCurrentObjectives()
	{
		objectiveOneStatus = Color.red;
		objectiveTwoStatus = Color.red;
		objectiveThreeStatus = Color.red;
		
		
		if(GameStats.currentAvoidanceObjective.IsComplete())
		{
			objectiveOneStatus = Color.green;
		}
		
		if(GameStats.currentCollectionObjective.IsComplete())
		{
			objectiveTwoStatus = Color.green;
		}	
		
		if(GameStats.currentDistanceObjective.IsComplete())
		{
			objectiveThreeStatus = Color.green;
		}
		
		// The status colour colours the text, which is the description and the status in brackets.
		objectiveOne.color = objectiveOneStatus;
		objectiveOne.Text = GameStats.currentAvoidanceObjective.GetDescription()
				+ " (" + GameStats.currentAvoidanceObjective.GetStatus() + ")";
		
		objectiveTwo.color = objectiveTwoStatus;
		objectiveTwo.Text = GameStats.currentCollectionObjective.GetDescription()
				+ " (" + GameStats.currentCollectionObjective.GetStatus() + ")";
		
		objectiveThree.color = objectiveThreeStatus;
		objectiveThree.Text = GameStats.currentDistanceObjective.GetDescription()
				+ " (" + GameStats.currentDistanceObjective.GetStatus() + ")";
		
		
		
		
	
	
		ranking.Text = GameStats.levelTitles[GameStats.currentLevel];
	
	}
	
	
}
