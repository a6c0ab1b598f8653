/*
 * Pushes each piece with a small explosion force centred 5 units below, toggles the renderers
 * every 0.05 s so they flicker, and destroys itself after one second.
 */
using UnityEngine;

public class LootExplosion : MonoBehaviour {

	public GameObject[] lootPieces;
	
	private float flashTimer;
	
	// Use this for initialization
	void Start () {
		foreach(GameObject g in lootPieces){
			g.rigidbody.AddExplosionForce(1.0f,transform.position-new Vector3(0f,5.0f,0.0f),1.0f,1.0f);
		}
		flashTimer = Time.time+0.05f;
		
		Destroy(this.gameObject,1);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time>flashTimer){
			foreach(GameObject g in lootPieces){
				g.renderer.enabled = !g.renderer.enabled;
				flashTimer = Time.time+0.05f;
			}
		}
	}
}
