/*
 * Turns the player's physics contacts into static game events with particle, sound and colour
 * feedback, and switches the player's own collider off and on as the game state changes. Trigger
 * contacts (bomb triggers, cleared-obstacle markers, ladder prompts and ladder starts) arrive
 * through OnTriggerEnter and OnTriggerExit. Solid contacts (loot, obstacles, checkpoints) arrive
 * through OnCollisionEnter. Each is matched by tag and passed to a raiser that skips the event
 * when nobody is subscribed. Loot and obstacle hits start a colour fade that Update steps toward
 * grey each frame.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour 
{
	public ParticleSystem lootCollection;
	public ParticleSystem lootExplosion;
	public ParticleSystem[] multiplierParticles;
	public ParticleSystem bombHit;
	
	public Renderer playerRenderer;
	public Material playerNormalMat;
	public Color playerHitColor;
	public Color playerComparisonColor;
	public bool fadePlayerColor;
	public float playerColorLerpValue = 0.0f;
	
	private bool isInvincible = false;
	private bool isAtLadder = false;
	
	public AudioClip lootCollected;
	public AudioClip checkpointHit;
	
	/// <summary>
	/// These events are static, so listeners subscribe without a reference to this component, and
	/// each is raised only after a null check, so having no subscribers is harmless.
	/// </summary>
	public static event CollisionEventHandler LadderHit;
	public static event CollisionEventHandler LadderLeft;
	public static event LootCollisionEventHandler LootHit;
	public static event ObstacleCollisionEventHandler ObstacleHit;
	public static event ObstacleCollisionEventHandler ObstacleCleared;
	public static event CollisionEventHandler CheckpointHit;
	public static event CollisionEventHandler BombTriggerHit;
	public static event CollisionEventHandler LadderPromptHit;
	
	/// <summary>
	/// Subscribed in Start and removed in OnDestroy, so the handlers outlast disabling the object.
	/// </summary>
	void Start ()
	{
		PanelManager.GamePaused += GamePaused;
		PanelManager.GameUnPaused += GameUnPaused;
		PanelManager.GameStarted += GameStarted;
		
		GameStats.StartHeadStart += GamePaused;
		GameStats.EndHeadStart += GameUnPaused;
		GameStats.PlayerKilled += PlayerKilled;
		
		PlayerMovement.VerticalBegin += PlayerStartLadder;
		PlayerMovement.VerticalEnd += PlayerEndLadder;
		
		GameStats.SafetyHat += GamePaused;
		PlayerMovement.SafetyEnd += GameUnPaused;
	}
	
	void OnDestroy()
	{
		PanelManager.GamePaused -= GamePaused;
		PanelManager.GameUnPaused -= GameUnPaused;
		PanelManager.GameStarted -= GameStarted;
		
		GameStats.StartHeadStart -= GamePaused;
		GameStats.EndHeadStart -= GameUnPaused;
		GameStats.PlayerKilled -= PlayerKilled;
		
		PlayerMovement.VerticalBegin -= PlayerStartLadder;
		PlayerMovement.VerticalEnd -= PlayerEndLadder;
		
		GameStats.SafetyHat -= GamePaused;
		PlayerMovement.SafetyEnd -= GameUnPaused;
		
	}
	
	void Update ()
	{
		if(fadePlayerColor)
		{
			// The colour is taken before the step, so the last colour written comes from a value
			// just below 1 rather than pure grey; red starts at 0 and fades over about one second,
			// while gold and white start at 0.25 and take about 0.75 seconds.
			Color newColor = Color.Lerp(playerComparisonColor, Color.grey, playerColorLerpValue);
			
			playerColorLerpValue += Time.deltaTime;
			
			// Writes to the Material asset itself, so every renderer that shares it shows the
			// tint.
			playerNormalMat.SetColor("_Color", newColor);
			
			
			if(playerColorLerpValue >= 1.0f)
			{
				fadePlayerColor = false;
			}
		}
	}
	
	void GamePaused()
	{
		// Also bound to the head-start and safety-hat start events; with the collider off, no
		// trigger or collision callbacks reach this component until a matching handler turns it
		// back on.
		collider.enabled = false;
	}
	void GameUnPaused()
	{
		collider.enabled = true;
	}
	
	void PlayerKilled()
	{
		collider.enabled = false;
	}
	
	/// <summary>
	/// Climbs run between PlayerMovement's VerticalBegin and VerticalEnd, so nothing is hit while
	/// changing level.
	/// </summary>
	void PlayerStartLadder()
	{
		collider.enabled = false;
	}
	void PlayerEndLadder()
	{
		collider.enabled = true;
	}
	
	void GameStarted()
	{
		playerColorLerpValue = 0.25f;
		fadePlayerColor = true;
		playerComparisonColor = Color.white;
		collider.enabled = true;
	}
	
	
	public void OnTriggerEnter (Collider other) 
	{
		string tag = other.transform.tag;
	
		if(tag == "TriggerBomb")
		{
			other.enabled = false;
			
			OnBombTriggerHit();
		}


		else if(tag == "LaserCleared" || tag == "DeathPoleCleared" || tag == "SpikesCleared" || 
			tag == "AnvilCleared" || tag == "BombCleared" || tag == "LowerLaserCleared"  || tag == "LowerDeathPoleCleared" 
			|| tag == "LowerSpikesCleared" || tag == "LowerBombCleared")
		{
			// The cleared marker is disabled so the obstacle counts as cleared once, and its tag
			// is passed on unchanged.
			other.enabled = false;
			OnObstacleCleared(tag);
		}
		else if(tag == "LadderPrompt")
		{
			if(LadderPromptHit != null)
	       	   	LadderPromptHit();
		}
		else if(tag == "LadderBegin")
		{
			OnLadderHit();
		}
	}
	
	public void OnTriggerExit (Collider other)
	{
		string tag = other.transform.tag;
			
			// Leaving a LadderBegin trigger is the only exit case handled, and it pairs with
			// LadderHit so listeners know when the ladder is out of reach.
			if(tag == "LadderBegin")
			{
				OnLadderLeft();
			}
	}
	
	public void OnCollisionExit ( Collision collision )
	{
	}
	
	public void OnCollisionEnter ( Collision collision )
	{
		string tag = collision.transform.tag;
		
		if(tag ==  "Gem" || tag ==  "Money" || tag ==  "Piggy" || tag ==  "GoldenPiggy" )
		{
			OnLootHit(tag);
		}
		else if(tag == "Laser"|| tag == "DeathPole" || tag == "Spikes" || tag == "Anvil" || 
			tag ==  "Bomb" || tag == "LowerLaser"  || tag == "LowerDeathPole" || tag == "LowerSpikes" || tag == "LowerBomb" )
		{
			if(!isInvincible)
			OnObstacleHit(tag);
		}
		else if(tag == "Checkpoint")
		{
			// The checkpoint's collider is switched off so the same checkpoint is counted once.
			collision.collider.enabled = false;
			OnCheckpointHit();
		}
	}
	public void OnLadderHit()
	{
		if(LadderHit != null)
	       	LadderHit();
	}
	
	public void OnLadderLeft()
	{
		if(LadderLeft != null)
	       	LadderLeft();
	}
	
	public void OnLootHit(string lootName)
	{
		if(PanelManager.audioOn)
			audio.PlayOneShot(lootCollected);
		
		// Multipliers are 1-based: a multiplier of 2 plays multiplierParticles[1], and an empty
		// slot plays nothing.
		int multi = HatManager.GetLootMultiplier();
		
		if(multiplierParticles[multi-1] != null)
		{
			multiplierParticles[multi-1].Play();
		}
		
		TurnPlayerGold();
		
		if(LootHit != null)
	       	LootHit(lootName);
	}
	
	
	public void OnObstacleHit(string obstacleName)
	{
		TurnPlayerRed();
		// Only the upper-level Bomb tag plays the bomb particles; LowerBomb does not.
		if(obstacleName == "Bomb") { bombHit.Play(); }
		if(ObstacleHit != null)
	       	ObstacleHit(obstacleName);
	}
	public void OnObstacleCleared(string obstacleName)
	{
		if(ObstacleCleared != null)
	       	ObstacleCleared(obstacleName);
	}
	public void OnCheckpointHit()
	{
		lootCollection.Play();
		if(PanelManager.audioOn)
			audio.PlayOneShot(checkpointHit);
		if(CheckpointHit != null)
       	CheckpointHit();
	}
	public void OnBombTriggerHit()
	{
		if(BombTriggerHit != null)
        	BombTriggerHit();
	}
	
	public void TurnPlayerRed()
	{
		playerColorLerpValue = 0.0f;
		fadePlayerColor = true;
		playerComparisonColor = Color.red;
	}
	public void TurnPlayerGold()
	{
		playerColorLerpValue = 0.25f;
		fadePlayerColor = true;
		playerComparisonColor = Color.yellow;
	}
}
