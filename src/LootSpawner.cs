/*
 * Spawns one random loot prefab each time the player clears an obstacle or hits a checkpoint, if
 * isEnabled was set when Start ran. Loot goes into the upper or lower lane according to
 * PlayerMovement.isOnUpperLevel, not isUpper. isUpper only places the spawner itself.
 */
using UnityEngine;

public class LootSpawner : MonoBehaviour {

	public GameObject[] gems;
	public GameObject cash;
	public GameObject piggy;
	public GameObject egg;
	
	private bool paused = true;
	
	public bool isEnabled = true;
	public bool isUpper = true;
	
	// Use this for initialization
	void Start () {
		
		PanelManager.GamePaused += new PanelManagerEventHandler(Pause);
		PanelManager.GameUnPaused += new PanelManagerEventHandler(UnPause);
		
		if(isEnabled){
			PlayerCollision.ObstacleCleared += new ObstacleCollisionEventHandler(SpawnBomb);
			PlayerCollision.CheckpointHit += new CollisionEventHandler(SpawnBomb);
		}
		
		if(isUpper){
			transform.localPosition = new Vector3(0.0f,0.0f,-0.4f);
		}else{
			// A lower spawner sits 4.5 units below the upper position.
			transform.localPosition = new Vector3(0.0f,-4.5f,-0.4f);
		}
		
		
	}
	
	void OnDisable(){
		PanelManager.GamePaused -= new PanelManagerEventHandler(Pause);
		PanelManager.GameUnPaused -= new PanelManagerEventHandler(UnPause);
		if(isEnabled){
			PlayerCollision.ObstacleCleared -= new ObstacleCollisionEventHandler(SpawnBomb);
			PlayerCollision.CheckpointHit -= new CollisionEventHandler(SpawnBomb);
		}
	}
	
	void Pause(){
		paused = true;
	}
	
	void UnPause(){
		paused = false;
		
	}
	
	/// <summary>
	/// The two overloads fit the two event signatures, and the string is ignored.
	/// </summary>
	void SpawnBomb(){
		SpawnBomb(string.Empty);
	}
	
	void SpawnBomb(string empty){
		SpawnLoot();
		
	}
	
	void SpawnLoot(){
		Vector3 newLootPosition;
		// r runs from 0 to 99, so each branch width below is a percentage.
		int r = Random.Range(0,100);
		
		
		//for upper lane
		if(PlayerMovement.isOnUpperLevel){
			newLootPosition = Vector3.zero;
			// Upper lane: 0–74 gem (75%), 75–89 cash (15%), 90–98 piggy (9%), 99 egg (1%).
			if(r < 75){
				Instantiate(gems[Random.Range(0,gems.Length)],transform.position+newLootPosition,Quaternion.identity);
			}else if(r >= 75 && r < 90){
				Instantiate(cash,transform.position+newLootPosition,Quaternion.identity);
			}else if(r >= 90 && r < 99){
				Instantiate(piggy,transform.position+newLootPosition,Quaternion.identity);
			}else if(r >= 99){
				Instantiate(egg,transform.position+newLootPosition,Quaternion.identity);
			}
		}else{
			// Lower lane loot is shifted 4.5 down, and its odds are 60% gem, 25% cash, 10% piggy
			// and 5% egg.
			newLootPosition = new Vector3(0.0f,-4.5f,0.0f);
			if(r < 60){
				//spawn gem
				Instantiate(gems[Random.Range(0,gems.Length)],transform.position+newLootPosition,Quaternion.identity);
			}else if(r >= 60 && r < 85){
				Instantiate(cash,transform.position+newLootPosition,Quaternion.identity);
			}else if(r >= 85 && r < 95){
				Instantiate(piggy,transform.position+newLootPosition,Quaternion.identity);
			}else if(r >= 95){
				Instantiate(egg,transform.position+newLootPosition,Quaternion.identity);
			}
		}
		
		
	}
}
