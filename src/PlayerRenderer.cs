/*
 * Blinks this object's renderer, toggling every 0.1 seconds, for GameStats.invincibleTime after
 * each SafetyEnd, then leaves it visible.
 */
using UnityEngine;

public class PlayerRenderer : MonoBehaviour {
	
	private bool flashing = false;
	private float flashTimer = 0.0f;
	
	void Start () 
	{
		// Flashes while the thief is invulnerable after the safety helmet's revive.
		PlayerMovement.SafetyEnd += StartPlayerFlash;
	}
	
	void OnDisable () 
	{
		PlayerMovement.SafetyEnd -= StartPlayerFlash;
	}
	
	void Update () 
	{
		// flashTimer holds the next toggle time; starting hidden and then toggling gives 0.1 s off
		// and 0.1 s on.
		if(flashing && Time.time > flashTimer)
		{
			flashTimer = Time.time + 0.1f;
			
			renderer.enabled = !renderer.enabled;
		}
	}
	
	void StartPlayerFlash()
	{
		flashing = true;
		
		renderer.enabled = false;
		
		flashTimer = Time.time + 0.1f;
		
		Invoke("StopPlayerFlash", GameStats.invincibleTime );
	}
	
	void StopPlayerFlash()
	{
		flashing = false;
		
		renderer.enabled = true;
	}
}
