/*
 * Fills the end-of-run panel with the distance, the current loot and the three objectives'
 * descriptions. Each description is coloured green when its objective is complete and red
 * otherwise.
 */
using UnityEngine;

public class PostGameInformation : MonoBehaviour {
	
	public SpriteText distance;
	public SpriteText loot;
	public SpriteText objectiveOne;
	public SpriteText objectiveTwo;
	public SpriteText objectiveThree;

	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void Display()
	{
		// The int cast truncates, so a distance of 152.9 shows as 152m.
		distance.Text = ((int)(GameStats.GetDistance())).ToString() + "m";
		loot.Text = GameStats.GetCurrentLoot().ToString();
		
		Color checkCol = Color.red; 
		if(GameStats.currentAvoidanceObjective.IsComplete())	checkCol = Color.green;
		objectiveOne.color = checkCol;
		objectiveOne.Text = GameStats.currentAvoidanceObjective.GetDescription();
	
		checkCol = Color.red; 
		if(GameStats.currentCollectionObjective.IsComplete())	checkCol = Color.green;
		objectiveTwo.color = checkCol;
		objectiveTwo.Text = GameStats.currentCollectionObjective.GetDescription();
	
		checkCol = Color.red; 
		if(GameStats.currentDistanceObjective.IsComplete()) checkCol = Color.green;
		objectiveThree.color = checkCol;
		objectiveThree.Text = GameStats.currentDistanceObjective.GetDescription();
	}
}
