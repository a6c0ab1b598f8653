/*
 * Blinks between two light objects. Start shows the first, and Update adds frame time until it
 * reaches half a second, then resets the timer and swaps the active light, so each stays on for
 * 0.5 s.
 */
using UnityEngine;

public class HazardLight : MonoBehaviour {

	public GameObject lightOne;
	public GameObject lightTwo;
	
	private bool topLit = false;
	
	private float timer = 0.0f;
	
	// Use this for initialization
	void Start () {
		ShowLightOne();
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if(timer >= 0.5f){
			timer = 0f;
			if(topLit){
				ShowLightOne();
			}else{
				ShowLightTwo();
			}
			topLit=!topLit;
		}
	}
	
	void ShowLightOne(){
		lightOne.SetActiveRecursively(true);
		lightTwo.SetActiveRecursively(false);
	}
	
	void ShowLightTwo(){
		lightOne.SetActiveRecursively(false);
		lightTwo.SetActiveRecursively(true);
	}
}
