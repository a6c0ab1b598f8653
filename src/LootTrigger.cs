using UnityEngine;

public class LootTrigger : MonoBehaviour {

	//this is really just the loot drop trigger
	public GameObject[] loot;
	public int lootIndex;
	
	// Use this for initialization
	void Start () {
		
		Vector3 position = transform.position;
		// The trigger is shifted randomly up to 2 units along x.
		position.x+=Random.Range(-2.0f,2.0f);
		transform.position = position;
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	
	public void OnCollisionEnter(Collision other){
		if(other.transform.tag == "Player"){
			TriggerLootDrop();
		}
	}
	
	void TriggerLootDrop(){
		// lootIndex must be within the loot array. Null entries are skipped.
		if(loot[lootIndex] != null){
			// The drop plays at 0.4 speed.
			loot[lootIndex].animation["LootDrop"].speed = 0.4f;
			loot[lootIndex].animation.Play("LootDrop");
		}
	}
}
