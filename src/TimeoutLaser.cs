/*
 * Plays a laser animation once a touch has been held long enough. TouchDown schedules SpawnLaser
 * after the delay. TouchUp cancels a pending spawn and plays a running animation backwards at
 * double speed.
 */
using UnityEngine;

public class TimeoutLaser : MonoBehaviour {
	
	public float baseDelay = 10;
	public float animSpeed = 0.25f;	
	
	void Start() {
		GameInput.TouchUp += RemoveTimer;
		GameInput.TouchDown += StartTimer;
	}	
	
	void OnDisable() {
		GameInput.TouchUp -= RemoveTimer;
		GameInput.TouchDown -= StartTimer;
	
	}	

	void Update () {		
	}
	
	void StartTimer(){
		float delay = (baseDelay*Time.timeScale)*HatManager.DeathBeamMultiplier();
		Invoke("SpawnLaser", delay);
		
	}
	
	void RemoveTimer(){
		
		if (IsInvoking("SpawnLaser")){
			// CancelInvoke with no name cancels every pending Invoke on this component, not only
			// SpawnLaser.
			CancelInvoke();			
		}
		
		if (animation.isPlaying){
		animation["TLaserAnim"].speed = animSpeed*-2;
		}
	}
	
	void SpawnLaser(){
		animation["TLaserAnim"].speed = animSpeed;
		animation.Play();
		
	}
}
