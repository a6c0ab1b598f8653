using UnityEngine;

/// <summary>
/// Turns the touch (mouse button 0) into the TouchDown and TouchUp events.
/// </summary>
public class GameInput : MonoBehaviour {
	
	public static event GameInputEventHandler TouchDown;
	public static event GameInputEventHandler TouchUp;
	
	void Update () {
		if(Input.GetMouseButtonDown(0) && TouchDown != null){
			TouchDown();
		}
		if(Input.GetMouseButtonUp(0) && TouchUp != null){
			TouchUp();
		}
	}
}
