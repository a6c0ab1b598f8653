/*
 * Drives the scrolling world. The "Moving" animation carries the level, and its speed switches
 * between 0 and 0.7 as pause, resume and touch events arrive; Update adds distance while moving is
 * set. A collision with SpawnObstacleTrigger flags a spawn, and the next Update shows a room,
 * possibly with a ladder, then places a checkpoint or difficulty-matched upper and lower
 * obstacles. Event handlers are attached in Start, StartListen and StartTouchListen and detached
 * in OnDisable.
 */
using UnityEngine;

public class WorldMovement : MonoBehaviour {
	
	public GameObject[ ] backgrounds;
	public GameObject xrayBackground;
	public GameObject[ ] upperObstacles;
	public GameObject[ ] lowerObstacles;
	public GameObject currentUpperObstacle;
	public GameObject currentLowerObstacle;
	public GameObject checkpointObstacle;
	
	public GameObject currentBackground;
    	
	public float animationStartPosition;
	public bool spawnObstacle;
	public bool canSpawnNew;
	public bool spawnsCheckpoint;
	/// <summary>
	/// Rooms spawned since the last checkpoint; Update compares it with checkpointFrequency.
	/// </summary>
	public int upperObstacleSpawnCount;
	public bool spawnLadder;
	
	/// <summary>
	/// Static, so it counts ladder rooms across instances and PreGame never resets it.
	/// </summary>
	public static int LadderCount = 0;
	private bool spawnCheckpoint;
	public GameObject ladderTriggers;

	/// <summary>
	/// With 10, rooms spawned at counts 0 through 9 get obstacles, and the eleventh room gets the
	/// checkpoint instead.
	/// </summary>
	public int checkpointFrequency = 10;
	
	/// <summary>
	/// Percent chance per room: Random.Range(0,100) yields 0–99, so 10 passes on 10 of 100 values.
	/// </summary>
	public int ladderSpawnPercentage = 10;
	
	private bool headStarting = false;
	
	/// <summary>
	/// Whether the run should advance. Pause zeroes the speed but keeps this set so UnPause can
	/// restore it; PauseMovement clears both.
	/// </summary>
	private bool moving = false;
	
	public bool DEBUG_ROOMS_OFF = false;
	
	/// <summary>
	/// While set, ResumeMovement does nothing, so no event can restart scrolling mid-climb.
	/// </summary>
	private bool playerClimbing = false;
	
	private bool showXRay = false;
	
	public SpriteText upperRoomText;
	public SpriteText lowerRoomText;
	
	private ObstacleInfo upperObstacleInfo;
	private ObstacleInfo lowerObstacleInfo;
		
	// Use this for initialization
	void Start () {

		StartListen();
		PreGame();
		
		PlayerMovement.VerticalBegin += HandleVerticalMovementBegin;
		PlayerMovement.VerticalEnd += HandleVerticalMovementEnd;
		PlayerMovement.XRayStart += XRayStart;
		PlayerMovement.XRayEnd += XRayEnd;
		PlayerMovement.SafetyEnd += ResumeMovement; 
	}
	
	void PreGame(){
		// Rewinds "Moving" to animationStartPosition (normalized 0–1) and freezes it.
		// RemoveLadders below needs currentBackground to be non-null.
		animation["Moving"].normalizedTime = animationStartPosition;
		animation["Moving"].speed = 0.0f;
		moving = false;
		
		if (currentUpperObstacle != null){			
			Destroy(currentUpperObstacle);
		}
		
		if (currentLowerObstacle != null){
			Destroy(currentLowerObstacle);
		}
		upperObstacleSpawnCount = 0;
		RemoveLadders(currentBackground);
		
	}
	
	void NewGame(){
		// Drops a pending resume so a restart does not queue two. Movement and touch handling both
		// begin one second later.
		if (IsInvoking("ResumeMovement")){
			CancelInvoke("ResumeMovement");
		}		
		Invoke("ResumeMovement", 1);
		Invoke("StartTouchListen", 1);
	}
	
	void StartTouchListen(){    	
		// Every run calls this, so the handlers are removed first and never attached twice.
		GameInput.TouchUp -= ResumeMovement;
		GameInput.TouchDown -= PauseMovement;
		GameInput.TouchUp += ResumeMovement;
		GameInput.TouchDown += PauseMovement;
	}
	
	void HeadStart(){
		if (IsInvoking("ResumeMovement")){
			CancelInvoke("ResumeMovement");
		}
		// Keeps Update from placing normal obstacles until EndHeadStart; the run pauses, then
		// resumes after one second.
		headStarting = true;
		PauseMovement();
		Invoke("ResumeMovement", 1);
	}
	
	void EndHeadStart(){
		headStarting = false;
	}
	
	void OnDisable(){
		
		StopListen();
		PlayerMovement.VerticalBegin -= HandleVerticalMovementBegin;
		PlayerMovement.VerticalEnd -= HandleVerticalMovementEnd;
		PlayerMovement.XRayStart -= XRayStart;
		PlayerMovement.XRayEnd -= XRayEnd;
		PlayerMovement.SafetyEnd -= ResumeMovement; 
	}
	
	// Update is called once per frame
	void Update () {
		if (moving){
			// For example, speed 0.7, deltaTime 0.02 and timeScale 1 add 0.7*0.02*1*2 = 0.028
			// distance this frame.
			GameStats.IncreaseDistance(animation["Moving"].speed*Time.deltaTime*Time.timeScale*2);
		}
		
		if (spawnObstacle && GameStats.GetDistance () > 5){
			spawnObstacle = false;
			upperRoomText.Text = string.Empty;
			lowerRoomText.Text = string.Empty;
			
			if (spawnsCheckpoint){
				spawnCheckpoint = (upperObstacleSpawnCount >= checkpointFrequency);
			}
			else {
				spawnCheckpoint = false;
			}
			
			// Checkpoint rooms never get ladders, and ladders appear only once distanceTravelled
			// exceeds 30.
			spawnLadder = (spawnCheckpoint) ? false: Random.Range(0,100) < ladderSpawnPercentage && GameStats.distanceTravelled > 30;
						
			SetBackground(spawnLadder);
			
			// Obstacles go only into plain rooms, and a lower obstacle is placed only when
			// SpawnUpperObstacle reports the lower level still free.
			if (!spawnCheckpoint && !spawnLadder && !headStarting){				
				if (SpawnUpperObstacle()){				
					SpawnLowerObstacle();
				}				
			}
			
			
			if (spawnCheckpoint){
				SpawnCheckpoint();
			}	
			
			// Empties every room while still advancing the checkpoint count.
			if (DEBUG_ROOMS_OFF){
				ClearObstacles();	
			}
			
			
			upperObstacleSpawnCount ++;			
						
		}
		// Cleared every frame, so a trigger hit while distance is 5 or less is dropped rather than
		// kept for later.
		spawnObstacle = false;
	}
	
	
	/// <summary>
	/// StopListen removes each of these plus the touch handlers. C# events keep duplicates, so a
	/// second call without StopListen would fire each handler twice.
	/// </summary>
	public void StartListen(){		
	 	GameStats.PlayerKilled += PlayerKilled;
	 	
	 	PanelManager.GamePaused += PauseMovement;
		PanelManager.GameUnPaused += UnPause;
		
		PanelManager.GameStarted += NewGame;
	 	PanelManager.PreGame += PreGame;
		
		GameStats.StartHeadStart += HeadStart;
		GameStats.EndHeadStart += EndHeadStart;	 			
		GameStats.SafetyHat += SafetyStart;
		
		// Start also attaches ResumeMovement to this event, so both run when safety ends.
		PlayerMovement.SafetyEnd += SafetyEnd;
		
		PlayerCollision.LadderHit += HandleLadderAreaEntered;
		PlayerCollision.LadderLeft += HandleLadderAreaExited;
		
	}
	
	public void StopListen(){
		GameInput.TouchUp -= ResumeMovement;
		GameInput.TouchDown -= PauseMovement;
		
	 	GameStats.PlayerKilled -= PlayerKilled;
	 	
	 	PanelManager.GamePaused -= PauseMovement;
		PanelManager.GameUnPaused -= UnPause;
		
		PanelManager.GameStarted -= NewGame;
	 	PanelManager.PreGame -= PreGame;
		
		GameStats.StartHeadStart -= HeadStart;
		GameStats.EndHeadStart -= EndHeadStart;	 			
		GameStats.SafetyHat -= SafetyStart;
		
		PlayerMovement.SafetyEnd -= SafetyEnd;
		
		PlayerCollision.LadderHit -= HandleLadderAreaEntered;
		PlayerCollision.LadderLeft -= HandleLadderAreaExited;
		
	}
	
	
	/// <summary>
	/// Detaches touch handlers so touches cannot restart scrolling during a climb;
	/// HandleVerticalMovementEnd attaches them again.
	/// </summary>
	public void HandleVerticalMovementBegin(){
		GameInput.TouchUp -= ResumeMovement;
		GameInput.TouchDown -= PauseMovement;
		
		playerClimbing = true;
		PauseMovement();
		ladderTriggers.SetActiveRecursively(false);
	}
	
	public void HandleVerticalMovementEnd(){
		GameInput.TouchUp += ResumeMovement;
		GameInput.TouchDown += PauseMovement;
		
		playerClimbing = false;
		ResumeMovement();
	}
	
	public void HandleLadderAreaEntered(){
		
	}
	
	public void HandleLadderAreaExited(){
		
	}
	
	public void PlayerKilled(){
		PauseMovement();		
	}
	
	public void ResumeMovement(){
		
		if (PlayerMovement.dead || playerClimbing){
			return;
		}
		
		SetSpeedBackToOne();
		moving = true;
	}
	
	private void SetSpeedBackToOne(){
		animation["Moving"].speed = 0.7f;
	}
	
	public void PauseMovement(){
		animation["Moving"].speed = 0.0f;
		moving = false;
	}
	
	public void Pause(){
		animation["Moving"].speed = 0.0f;
	}
	
	public void UnPause(){
		if (moving){
			animation["Moving"].speed = 0.7f;
		}	
	}
	
	/// <summary>
	/// Returns whether the lower level is still free. Player on upper: spawn, return
	/// !isUpperAndLower. Player below with a both-level prefab: spawn, return false. Player below
	/// otherwise, or an empty array: nothing spawned, return true. The pick repeats until a prefab
	/// matches the current difficulty, so at least one must, and each needs an ObstacleInfo.
	/// </summary>
	public bool SpawnUpperObstacle(){
		if (currentUpperObstacle != null){			
			Destroy(currentUpperObstacle);
		}
		
		
		Difficulty currentDifficulty = GameStats.CalculateDifficulty();
		
		if (upperObstacles.Length > 0){
			
			ObstacleInfo info;
			int randomIndex = 0;
			
			do {
				randomIndex = Random.Range(0, upperObstacles.Length);
				info = upperObstacles[randomIndex].GetComponent<ObstacleInfo>();
			}
			while (info.difficulty != currentDifficulty);						
						
			
			if (!PlayerMovement.isOnUpperLevel && info.isUpperAndLower){								
				currentUpperObstacle = (GameObject)Instantiate(upperObstacles[randomIndex], transform.position, Quaternion.identity);
				currentUpperObstacle.gameObject.transform.parent = transform;
				upperObstacleInfo =  currentUpperObstacle.GetComponent<ObstacleInfo>();
				return (!upperObstacleInfo.isUpperAndLower);
			}
			
			else if (PlayerMovement.isOnUpperLevel){
				currentUpperObstacle = (GameObject)Instantiate(upperObstacles[randomIndex], transform.position, Quaternion.identity);
				currentUpperObstacle.gameObject.transform.parent = transform;
				upperObstacleInfo =  currentUpperObstacle.GetComponent<ObstacleInfo>();
				return (!upperObstacleInfo.isUpperAndLower);
			}
						
		}
		
		return true;
	}
	
	/// <summary>
	/// Skipped while the player is on the upper level. The random pick has the same rule: some
	/// lower prefab must match the current difficulty.
	/// </summary>
	public void SpawnLowerObstacle(){
		if (currentLowerObstacle != null){
			Destroy(currentLowerObstacle);
		}
		if (PlayerMovement.isOnUpperLevel){
			return;
		}
		
		Difficulty currentDifficulty = GameStats.CalculateDifficulty();
		
		if (lowerObstacles.Length > 0){
			
			ObstacleInfo info;
			int randomIndex = 0;
			
			do {
				randomIndex = Random.Range(0, lowerObstacles.Length);
				info = lowerObstacles[randomIndex].GetComponent<ObstacleInfo>();
			}
			while (info.difficulty != currentDifficulty);						
			
			
			currentLowerObstacle = (GameObject)Instantiate(lowerObstacles[randomIndex], transform.position, Quaternion.identity);
			currentLowerObstacle.gameObject.transform.parent = transform;
			lowerObstacleInfo = currentLowerObstacle.GetComponent<ObstacleInfo>();
			
						
			
		}		
	}
	
	public void SpawnCheckpoint(){
		if (currentUpperObstacle != null){			
			Destroy(currentUpperObstacle);
		}		
		
		// Stored as the upper obstacle, so ClearObstacles and the next spawn remove it like any
		// obstacle.
		currentUpperObstacle = (GameObject)Instantiate(checkpointObstacle, transform.position, Quaternion.identity);
		currentUpperObstacle.gameObject.transform.parent = transform;
		// Resetting the count starts the next checkpoint interval; Update then counts this spawn,
		// bringing it to zero, so every interval is checkpointFrequency rooms as the first is.
		upperObstacleSpawnCount = -1;
	}
	
	public void SetBackground(bool willSpawnLadder)
	{
		if (willSpawnLadder){
			LadderCount ++;
		}
		// All rooms are hidden before one is shown, so only one background is active afterward.
		ClearObstacles();		
		HideRooms();
		
		ShowRandomRoom(willSpawnLadder);
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.name == "SpawnObstacleTrigger"){
			// Only raises the flag; the spawning itself happens in the next Update.
			spawnObstacle = true;
		}
	}
	
	public void ClearObstacles(){
		if (currentUpperObstacle != null){			
			Destroy(currentUpperObstacle);
		}
		
		if (currentLowerObstacle != null){
			Destroy(currentLowerObstacle);
		}
	}
	
	public void HideRooms(){
		for (int i= 0; i < backgrounds.Length; i++){
			backgrounds[i].SetActiveRecursively(false);
		}
		
		xrayBackground.SetActiveRecursively(false);
	}
	
	public GameObject ShowRandomRoom(bool spawnLadder)
	{
		
		GameObject selectedRoom;
		
		if (!showXRay){
			// backgrounds must be non-empty, since Random.Range(0, 0) returns 0 and indexing would
			// fail.
			selectedRoom = backgrounds[Random.Range(0, backgrounds.Length)];
		}
		else {
			selectedRoom = xrayBackground;
		}
		
		selectedRoom.SetActiveRecursively(true);
		ladderTriggers.SetActiveRecursively(spawnLadder);
		
		int selectedRoomChildCount = selectedRoom.transform.childCount;
		
		for (int i = 0; i < selectedRoomChildCount; i++){
			Transform child = selectedRoom.transform.GetChild(i);
			
			// Children named with "NORMAL" are hidden in ladder rooms and those with "LADDER" in
			// plain rooms; names containing neither always stay visible.
			if (spawnLadder) {
				if ((child.name).Contains("NORMAL")){
					child.gameObject.SetActiveRecursively(false);
				}
				
			} else {
				if ((child.name).Contains("LADDER")){
					child.gameObject.SetActiveRecursively(false);
				}
			}
		}
		
		currentBackground = selectedRoom;
		return selectedRoom;
		
	}
	
	public void SafetyStart(){
		ClearObstacles();
		HideRooms();
		// Pause keeps moving set, so SafetyEnd's UnPause can restore 0.7 unless the run was
		// stopped meanwhile.
		Pause();
	}
	
	public void SafetyEnd(){		
		// Always shows a room without a ladder, even if the room it replaces had one.
		ShowRandomRoom(false);
		UnPause();
	}
	
	public void XRayStart(){
		showXRay = true;
	}
	
	public void XRayEnd(){
		// Each x-ray end raises game speed by 0.05 through GameStats.
		GameStats.IncreaseSpeed(0.05f);
		showXRay = false;
	}
	
	public void RemoveLadders(GameObject background){
		// Reactivates the whole background first, then hides only its "LADDER" children and the
		// ladder triggers.
		background.SetActiveRecursively(true);
		ladderTriggers.SetActiveRecursively(false);
		
			int selectedRoomChildCount = background.transform.childCount;
		
		for (int i = 0; i < selectedRoomChildCount; i++){
			Transform child = background.transform.GetChild(i);
						
			if ((child.name).Contains("LADDER")){
				child.gameObject.SetActiveRecursively(false);
			}			
		}
		
	}
	
	
	
}
