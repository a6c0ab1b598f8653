/*
 * Runs the player's walk and stop animations and sounds from touch input, ladder climbs between
 * the upper and lower level, death, the hat-driven head start and the safety-hat revive, and
 * raises static events for each stage. State is shared through static flags that other code reads,
 * such as isClimbing, isOnUpperLevel, walking and dead. Timed steps are chained with Invoke using
 * animation clip lengths: a climb plays its clip, EndVert runs when it ends, and climbing unlocks
 * half a second later. Touch input is bound one second after NewGame, dropped during a climb or
 * after death, and bound again by EndVert.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	
	public static event VerticalBeginEventHandler VerticalBegin;
	public static event VerticalEndEventHandler VerticalEnd;
	public static event LevelChangedHandler LevelChanged;
	public static event GameStatEventHandler SafetyEnd;
	public static event GameStatEventHandler SafetyStart;
	public static event GameStatEventHandler XRayStart;
	public static event GameStatEventHandler XRayEnd;
	public static event GameStatEventHandler ResumeAfterHeadStart;
	
	/// <summary>
	/// True from a climb's start until 0.5 seconds after EndVert; while it is true, StopWalking and
	/// the climb methods do nothing.
	/// </summary>
	public static bool isClimbing = false;
	private bool isAtLadder = false;
	public static bool isOnUpperLevel = true;
	
	public ParticleSystem vikingParticles;
	public ParticleSystem xrayParticles;
	
	public GameObject player;
	public GameObject collision;
	public GameObject crownCollision;
	public static bool walking = false;
	
	
	public static bool dead = false;
	
	public AudioClip[] playerStoppedClips;
	private float stoppedCounter;
	
	
	public Renderer[] playerRenderer;
	public Material whiteMaterial;
	public Material playerMaterial;
	
	public AudioClip walkingAudio;
	private bool isPlaying = false;
	
	
	public Renderer safetyLight;
	
	public static bool headStarting = false;
	
	void Start () 
	{
		PlayerCollision.LadderHit += LadderHit;
		PlayerCollision.LadderLeft += LadderLeft;
		
		PanelManager.GamePaused += Pause;
		PanelManager.GameUnPaused += UnPause;
		PanelManager.GameStarted += NewGame;
		PanelManager.PreGame += PreGame;
		
		GameStats.PlayerKilled += PlayerKilled;
		
		GameStats.StartHeadStart += Headstart;
		GameStats.EndHeadStart += EndHeadStart;
		
		GameStats.SafetyHat += SafetyHatDeath;
		
		PanelManager.AudioToggled += AudioToggled;
	}
	
	void OnDisable()
	{
		PlayerCollision.LadderHit -= LadderHit;
		PlayerCollision.LadderLeft -= LadderLeft;
		
		PanelManager.GamePaused -= Pause;
		PanelManager.GameUnPaused -= UnPause;
		PanelManager.GameStarted -= NewGame;
		PanelManager.PreGame -= PreGame;
		
		GameStats.PlayerKilled -= PlayerKilled;
		
		GameInput.TouchUp -= StartWalking;
		GameInput.TouchDown -= StopWalking;
		
		GameStats.StartHeadStart -= Headstart;
		GameStats.EndHeadStart -= EndHeadStart;
		
		GameStats.SafetyHat -= SafetyHatDeath;
		
		PanelManager.AudioToggled -= AudioToggled;
	}
	
	void Update()
	{	
		if(walking)
		{
			audio.volume -= Time.deltaTime;
		}
	}
	
	void Pause()
	{
		StopWalking();
	}
	
	void UnPause()
	{
	}
	
	void PreGame()
	{
		transform.position = new Vector3(-10.0f, -3.0f, 0.0f);
		
		dead = false; // set as player hasn't been killed
	}
	
	void NewGame()
	{
		isAtLadder = false; //player starts off not at the ladder.
		isOnUpperLevel = true; //player starts upstairs

		animation["FloorRaise"].normalizedTime = 1.0f;
		animation.Play("PlayerBegin"); //animate
		
		PlayWalk(); // Play Walk clip at initial volume try and synch with running start.
		isPlaying = true;
		
		// StartWalking below still runs at once; only touch control waits the second.
		Invoke("StartTouchListening", 1.0f); //allow the player to start running.
		
		StartWalking();
	}
	
	public void StartTouchListening()
	{
		// Pressing the screen stops the player, and releasing it walks again.
		GameInput.TouchUp += StartWalking;
		GameInput.TouchDown += StopWalking;
		
	}
	public void StopTouchListening()
	{
		GameInput.TouchUp -= StartWalking;
		GameInput.TouchDown -= StopWalking;
	}
	
	public void StopWalking()
	{
		if(dead)
		return;
		
		// At a ladder a press becomes a level change instead of a stop; isOnUpperLevel is flipped
		// before the climb starts, so it already names the destination.
		if(isAtLadder && !isClimbing)
		{
			StopTouchListening(); // until he has finished with this ladder completely. 
			
			if(isOnUpperLevel)
			{
				isOnUpperLevel = false;
				
				HoleDrop();
			}
			else
			{
				isOnUpperLevel = true;
				
				HoleRise();
			}
		}
		else if(!isClimbing)
		{
			// Standing puts the collision object at local z 1 and the crown collision at -3, while
			// walking moves them to -1 and -4.5.
			Vector3 tempPos = collision.transform.localPosition;
			tempPos.z = 1.0f;
			collision.transform.localPosition = tempPos;
			
			tempPos = crownCollision.transform.localPosition;
			tempPos.z = -3.0f;
			crownCollision.transform.localPosition = tempPos;
			
			if(walking)
			{
				player.animation.Play("seg_to_stop");
			}
			
			if(PanelManager.audioOn)
			{
				audio.Stop();
				audio.volume = 0.25f;
				audio.PlayOneShot(playerStoppedClips[Random.Range(0, playerStoppedClips.Length)]);
			}
			
			walking = false;
			
			// Pending clip switches are cancelled so only the latest walk or stop decision plays,
			// and stop follows once seg_to_stop has run its length.
			if(IsInvoking("PlayStopped"))
				CancelInvoke("PlayStopped");
			
			if(IsInvoking("PlayWalk"))
				CancelInvoke("PlayWalk");
			
			Invoke("PlayStopped", player.animation["seg_to_stop"].length);
			
		}
		
			
	}
	
	public void StartWalking()
	{
		if(dead)
		return;
		
		// Nothing happens while at a ladder; EndVert clears isAtLadder through LadderLeft.
		if(!isAtLadder)
		{			
			Vector3 tempPos = collision.transform.localPosition;
			tempPos.z = -1.0f;
			collision.transform.localPosition = tempPos;
			
			tempPos = crownCollision.transform.localPosition;
			tempPos.z = -4.5f;
			crownCollision.transform.localPosition = tempPos;
			if(!walking)
			{
				player.animation.Play("seg_to_walk");
				
				
			}
			
			if(IsInvoking("PlayStopped"))
				CancelInvoke("PlayStopped");
			
			if(IsInvoking("PlayWalk"))
				CancelInvoke("PlayWalk");
			
				if(!walking)
				{
					// From standing, walk is delayed by the length of the seg_to_walk transition.
					Invoke("PlayWalk", player.animation["seg_to_walk"].length);
				}
				else
				{
					PlayWalk();
				}
			
			walking = true;
		}
	
	}
	
	void PlayWalk()
	{
		player.animation.Play("walk");
	}
	
	void PlayStopped()
	{
		player.animation.Play("stop");
	}
	
	public static void OnVerticalBegin()
	{
		if(VerticalBegin != null)
	       	VerticalBegin();
	}
	public static void OnVerticalEnd()
	{
		if(VerticalEnd != null)
	       	VerticalEnd();
	}
	
	/// <summary>
	/// Order: touches return, the height snaps to the level now held in isOnUpperLevel, VerticalEnd
	/// lets PlayerCollision enable its collider, and 0.5 seconds later a new climb is allowed.
	/// </summary>
	public void EndVert()
	{
	
		StartTouchListening();
		SetHeight();
		OnVerticalEnd();
		Invoke("EnableClimbing", 0.5f);
		player.animation.Play("walk");
		
		LadderLeft();
	}
	

	public void LadderHit()
	{
		isAtLadder = true;
	}
	
	public void LadderLeft()
	{
		isAtLadder = false;
	}
	
	/// <summary>
	/// The drop plays from the upper height, and SetHeight in EndVert moves the player down to -7.5
	/// once the clip ends.
	/// </summary>
	public void HoleDrop()
	{
		if(!isClimbing)
		{
			player.animation.Play("down_ladder");
			isClimbing = true;
			
			OnVerticalBegin();
			
			OnLevelChanged();
			
			Invoke("EndVert", player.animation["down_ladder"].length);
		}
	}
	
	public void HoleRise()
	{
		if(!isClimbing)
		{
			player.animation.Play("up_ladder");
			
			// Rising moves to the upper height of -3 at the start, since isOnUpperLevel is already
			// true.
			SetHeight();
			
			isClimbing = true;
			
			OnVerticalBegin();
			OnLevelChanged();
			
			Invoke("EndVert", player.animation["up_ladder"].length);
		}
		
		
	}
	
	private void EnableClimbing()
	{
		isClimbing = false;
	}
	
	void SetHeight()
	{
		Vector3 newPos = transform.position;
	
		if(isOnUpperLevel)
		{
			newPos.y = -3.0f;
		}
		else
		{
			newPos.y = -7.5f;
		}
		
		transform.position = newPos;
	}
	
	void OnLevelChanged()
	{
		if(LevelChanged != null)
	       	LevelChanged();
	}
	
	void PlayerKilled()
	{
		
		GameInput.TouchUp -= StartWalking;
		GameInput.TouchDown -= StopWalking;
		
		if(IsInvoking("PlayStopped"))
				CancelInvoke("PlayStopped");
			
			if(IsInvoking("PlayWalk"))
				CancelInvoke("PlayWalk");
		
		// Speed and time are reset because the revive plays this clip backwards from its end.
		player.animation["death"].speed = 1.0f;
		player.animation["death"].time = 0.0f;
		player.animation.Play("death");
		
		
		
		isPlaying = false;
		
		dead = true;
	}
	
	void Headstart()
	{
		headStarting = true;
		
		animation.Stop();
		
		if(HatManager.GetCurrentHat().id == "viking")
		{
			player.animation.Play("viking_up");
			vikingParticles.Play();
			
			// The viking hat speeds time up only after viking_up finishes; any other hat turns the
			// player white and speeds up at once.
			Invoke("SpeedUp", player.animation["viking_up"].length);
		}
		else
		{
			xrayParticles.Clear();
			xrayParticles.Play();
			
			foreach(Renderer r in playerRenderer)
			{
				r.material = whiteMaterial;
			}
			
			if(XRayStart != null)
		       	XRayStart();
			
			SpeedUp();
		}
	}
	
	void EndHeadStart()
	{
		headStarting = false;
		
		GameStats.IncreaseSpeed(0.0f);
		
		if(HatManager.GetCurrentHat().id == "viking")
		{
			player.animation.Play("viking_down");
			
			Invoke("ResumeAfterViking", player.animation["viking_down"].length);
			// Landing particles start half a second before viking_down ends, and play resumes when
			// it ends.
			Invoke("PlayVikingLandingParticles", player.animation["viking_down"].length - 0.5f);
		}
		else
		{
			xrayParticles.Stop();
			
			foreach(Renderer r in playerRenderer)
			{
				r.material = playerMaterial;
			}
			
			if(XRayEnd != null)
		       	XRayEnd();
			
			ResumeAfterXray();
		}
	}
	
	void ResumeAfterXray()
	{
		if(ResumeAfterHeadStart != null)
			ResumeAfterHeadStart();
			
		walking = true;
		
		// The resume speed step is 0.3 after x-ray and 0.6 after viking, passed to
		// GameStats.IncreaseSpeed.
		GameStats.IncreaseSpeed(0.3f);
		
		PlayWalk();
	}
	void ResumeAfterViking()
	{
		if(ResumeAfterHeadStart != null)
			ResumeAfterHeadStart();
			
		walking = true;
		
		GameStats.IncreaseSpeed(0.6f);
		
		PlayWalk();
	}
	
	void PlayVikingLandingParticles()
	{
		vikingParticles.Play();
	}
	
	public void SafetyHatDeath()
	{
		// Cancels the pending walk and stop clip changes before the revive starts; a pending climb
		// end, climbing unlock or touch start still runs.
		if(IsInvoking("PlayStopped")) 
		CancelInvoke("PlayStopped");
		if(IsInvoking("PlayWalk")) 
		CancelInvoke("PlayWalk");
		
		walking = false;
		// Touches are ignored as for a death until EndSafety.
		dead = true;
		
		player.animation["death"].speed = 1.0f;
		player.animation["death"].time = 0.0f;
		player.animation.Play("death");
		
		// The player is made invulnerable and the current loot drops back to the banked total.
		GameStats.isVulnerable = false;
		
		GameStats.SetCurrentLoot(GameStats.GetBankedLoot());
		
		// Revive timing: with a 1.2 second death clip, SafetyHatRevive runs at 1.7 s, the clip
		// plays backwards from 2.7 s, and EndSafety runs 1.1 s later at 3.8 s.
		Invoke("SafetyHatRevive", player.animation["death"].length + 0.5f);
		
		if(SafetyStart != null)
		{
			SafetyStart();
		}
	}
	
	public void SafetyHatRevive()
	{
		safetyLight.enabled = true;
		
		Invoke("SafetyHatReviveAnimation", 1.0f);
	}
	
	void SafetyHatReviveAnimation()
	{
		// Playing at speed -1 from the clip's end runs the death pose in reverse as the revive.
		player.animation["death"].time = player.animation["death"].length;
		player.animation["death"].speed = -1.0f;
		player.animation.Play("death");
		
		Invoke("EndSafety", player.animation["death"].length - 0.1f);
	}
	
	void EndSafety()
	{
		safetyLight.enabled = false;
		
		dead = false;
		// Setting walking first makes StartWalking take its already-walking branch and play walk
		// without seg_to_walk.
		walking = true;
		
		StartWalking();
		
		if(SafetyEnd != null)
		{
			SafetyEnd();
		}
	}
	
	void SpeedUp()
	{
		Time.timeScale = 7.5f;
	}
	
	void AudioToggled()
	{
		if(!PanelManager.audioOn)
		{
			audio.Stop();
		}
	}
}
