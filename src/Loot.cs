/*
 * A loot piece whose parent carries a "running" animation and whose grandparent is the root object
 * it destroys. The root goes when the animation stops, on contact with the player, on a new game,
 * or on a crown hit when HatManager allows collecting all loot. Pause and unpause freeze and
 * resume the animation speed.
 */
using UnityEngine;

public class Loot : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PanelManager.GamePaused += new PanelManagerEventHandler(Pause);
		PanelManager.GameUnPaused += new PanelManagerEventHandler(UnPause);
		PanelManager.GameStarted += new PanelManagerEventHandler(NewGame);
	}
	
	void OnDisable(){
		PanelManager.GamePaused -= new PanelManagerEventHandler(Pause);
		PanelManager.GameUnPaused -= new PanelManagerEventHandler(UnPause);
		PanelManager.GameStarted -= new PanelManagerEventHandler(NewGame);
	}
	
	// Update is called once per frame
	void Update () {
		// This also ends the loot once its run animation has played out, or once a pause has
		// stopped it.
		if(!transform.parent.animation.IsPlaying("running")){
			Destroy(transform.parent.parent.gameObject);
		}
	}
	
	void Pause(){
		//stop the loot's movement
		transform.parent.gameObject.animation["running"].speed=0.0f;
	}
	
	void UnPause(){
		//allow the loot's movement
		transform.parent.gameObject.animation["running"].speed=1.0f;
	}
	
	public void OnCollisionEnter(Collision other){
		if(other.transform.tag == "Player"){
			Destroy(transform.parent.parent.gameObject);
		}
		
		if(other.transform.tag == "CrownCollider"){
			if(HatManager.CanCollectAllLoot()){
				// The hit is reported with this object's tag before the root is destroyed, so the
				// player side can tell which loot was caught.
				other.transform.parent.GetComponentInChildren<PlayerCollision>().OnLootHit(transform.tag);
				Destroy(transform.parent.parent.gameObject);
			}
		}
		
	}
	
	public void NewGame(){
		Destroy(transform.parent.parent.gameObject);
	}
	
}
