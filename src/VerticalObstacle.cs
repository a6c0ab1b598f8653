/*
 * Starts the obstacle animation at a random point in its clip, or at startTime when set, so copies
 * can run out of phase.
 */
using UnityEngine;

public class VerticalObstacle : MonoBehaviour {

	public float startTime = -1;
	private bool vertical = true;
	
	// Use this for initialization
	void Start () {
		if (vertical){
		// -1 means no start time was set; any other value, even 0, is used as the clip time.
		if (startTime == -1){
			animation["VertObstacleAnim"].time = Random.Range(0, animation["VertObstacleAnim"].length);
		}
		else {
			animation["VertObstacleAnim"].time = startTime;
		}
		}else{
			if (startTime == -1){
			animation["HLaserAnim"].time = Random.Range(0, animation["HLaserAnim"].length);
		}
		else {
			animation["HLaserAnim"].time = startTime;
		}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
