/*
 * One hat button in the picker. Init looks up its hat by hatIndex in HatManager.hatData and draws
 * it with blackMat when unaffordable, otherwise hatMat. SelectHat forwards the hat to the
 * controller only when currency covers the cost.
 */
using UnityEngine;

public class HatSelectionItem : MonoBehaviour {
	
	private Hat thisHat;
	public HatSelection hatSelectionController;
	public int hatIndex;
	private GameObject hatObject;
	
	
	public Material blackMat;
	public Material hatMat;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void Init(){
		thisHat = HatManager.hatData[hatIndex];
		hatObject = gameObject.transform.GetChild(0).gameObject;
		
		if (thisHat.GetCost() > GameStats.GetCurrency()){
			hatObject.renderer.material = blackMat;
		}
		else{
			hatObject.renderer.material = hatMat;
		}
		
	}
	
	public void SelectHat()
	{
		thisHat = HatManager.hatData[hatIndex];
		
		if (GameStats.GetCurrency() >= thisHat.GetCost()){			
			hatSelectionController.Confirm(thisHat);
		}
		else {
			Debug.Log("TOO POOR!"+GameStats.currency);
		}
		
	}
}
