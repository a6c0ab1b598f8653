/*
 * Starts proxiCube's default animation when an object tagged Player enters this trigger, unless it
 * is already playing; DisableProxiCube stops it.
 */
using UnityEngine;

public class ProxiObstacleTrigger : MonoBehaviour 
{
	public GameObject proxiCube;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	}
	
	public void OnTriggerEnter ( Collider other ) 
	{
		if(other.transform.tag == "Player")
		{
			TriggerProxiCube();
		}
	}
	
	public void TriggerProxiCube()
	{
		if(!proxiCube.animation.isPlaying)
		proxiCube.animation.Play();
	}
	
	public void DisableProxiCube()
	{
		proxiCube.animation.Stop();
	}
}
