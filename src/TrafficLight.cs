/*
 * Lights red when a hazard-tagged collider enters this trigger and green when one exits; it starts
 * red.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour {
	
	public GameObject greenLight;
	public GameObject redLight;
	// Use this for initialization
	void Start () {
		ShowRedLight();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnTriggerExit(Collider other) {
		string otherTag = other.transform.tag;
		// This tag list must stay identical to the one in OnTriggerEnter. A tag in only one list
		// would leave the light stuck on one colour after that hazard passes.
		if (otherTag == "Laser" || otherTag == "DeathPole" || otherTag == "Spikes" || otherTag == "Anvil" || otherTag == "Bomb" || otherTag == "LowerLaser" || otherTag == "LowerDeathPole" || otherTag == "LowerSpikes" || otherTag == "LowerBomb"){  			
			ShowGreenLight();
    	}		
	}
	
	public void OnTriggerEnter(Collider other) {
		string otherTag = other.transform.tag;
		if (otherTag == "Laser" || otherTag == "DeathPole" || otherTag == "Spikes" || otherTag == "Anvil" || otherTag == "Bomb" || otherTag == "LowerLaser" || otherTag == "LowerDeathPole" || otherTag == "LowerSpikes" || otherTag == "LowerBomb"){ 
			ShowRedLight();
    	}
	}
	
	void ShowRedLight(){
		// Each helper leaves exactly one of the two lights active.
		redLight.SetActiveRecursively(true);
		greenLight.SetActiveRecursively(false);
	}
	
	void ShowGreenLight(){
		redLight.SetActiveRecursively(false);
		greenLight.SetActiveRecursively(true);
	}
}
