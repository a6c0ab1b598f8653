/*
 * Controls the hat picker. Init shows the no-loot notice when currency is below 5000 and refreshes
 * each child HatSelectionItem. Confirm either equips the "Initial" hat at once for free, or fills
 * and shows the confirm panel. ConfirmHat then charges the cost and equips the hat, sending
 * "poker" to its own HatManager call.
 */
using UnityEngine;

public class HatSelection : MonoBehaviour {
	
	
	public HatSelectionItem noHatButton;
	
	public UIPanel confirmPanel;
	public UIPanel selectionPanel;
	
	private Hat hatToWear;
	
	
	private int numChildren;
	private HatSelectionItem hatObject;
	
	public int minCurrency;
	public GameObject noLootModal;
	
	void Start(){
		// Counted once in Start, so Init before Start refreshes nothing, and children added later
		// are skipped.
		numChildren = gameObject.transform.childCount;		
		
	}
	

	public void Init(){
		
		if (GameStats.GetCurrency() < 5000){
			noLootModal.SetActiveRecursively(true);
		}
		else {
			noLootModal.SetActiveRecursively(false);
		}
		
		for (int i = 0; i < numChildren; i++){
			// Every child of this object must carry a HatSelectionItem, or Init fails on it.
			hatObject = gameObject.transform.GetChild(i).gameObject.GetComponent<HatSelectionItem>();
			hatObject.Init();
		}
		
		
	}
	
	
	public void ConfirmHat(){
		confirmPanel.Dismiss();
		GameStats.SetCurrency(GameStats.currency - hatToWear.GetCost());
		
		if (hatToWear.id == "poker"){
			HatManager.PokerHat();
		}
		else {
			HatManager.SetCurrentHat(hatToWear);
		}
	}
	
	
	
	public void Confirm(Hat selected){
		
		hatToWear = selected;
		
		if (selected.id == "Initial"){
			
			HatManager.SetCurrentHat(hatToWear);
			
		}
		else{
			ConfirmBehaviours confirmButtons = confirmPanel.GetComponentInChildren<ConfirmBehaviours>();		
			confirmButtons.Init(selected);
			
						
			confirmPanel.BringIn();
			selectionPanel.Dismiss();
			
		}
	}
	
	public void Cancel(){
		confirmPanel.Dismiss();
		selectionPanel.BringIn();	
	}
	
	
	void Update(){
		
	}
	
}
