using UnityEngine;

public class ConfirmPanel : MonoBehaviour {
	
	/// <summary>
	/// The parameters are unused and the method has no effect.
	/// </summary>
	public void Confirm(string name, float cost, string currency){
		
		
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
