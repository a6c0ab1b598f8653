/*
 * Hides this renderer's prompt on GameStart and on PlayerKilled. In between it also hides on each
 * touch-down or, with ladder set, on leaving a ladder. Listeners are removed on death and on
 * disable.
 */
using UnityEngine;

public class ScreenPrompt : MonoBehaviour {
	
	public bool ladder = false;

	void Start () 
	{
		GameStats.GameStart += StartListeners;
		GameStats.PlayerKilled += StopListeners;
	}
	
	void StartListeners()
	{

		HidePrompt();
			
		if(!ladder)
		{
			GameInput.TouchDown += HidePrompt;
		}
		else
		{
			PlayerCollision.LadderLeft += HidePrompt;
		}
	}
	
	void StopListeners()
	{

		HidePrompt();
		
		if(!ladder)
		{
			GameInput.TouchDown -= HidePrompt;
		}
		else
		{
			
			PlayerCollision.LadderLeft -= HidePrompt;
		}
	}
	
	void OnDisable()
	{

		StopListeners();
		GameStats.GameStart -= StartListeners;
		GameStats.PlayerKilled -= StopListeners;
	}
	
	void HidePrompt()
	{
		renderer.enabled = false;
	}
	
	void Update ()
	{
	}
}
