using UnityEngine;

public class LoadGameScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Achievements are initialised only when coming from the loading scene.
		if(Application.loadedLevelName == "LoadingScene"){
			Achievements.InitAchievements();
			Application.LoadLevelAsync("GameScene");
		}else{
			Application.LoadLevelAsync("GameScene");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
