using UnityEngine;

/// <summary>
/// Obstacle data set in the inspector: lane coverage and difficulty.
/// </summary>
public class ObstacleInfo : MonoBehaviour {

	public string myname;
	public bool isUpperAndLower;
	public Difficulty difficulty;
	
	// Use this for initialization
	void Start () {
		name = transform.name;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
