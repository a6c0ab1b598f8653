/*
 * Shop row for one hat. Init fills the labels and points buyButton at Purchase by method name.
 * Purchase opens confirmPanel when currency is strictly greater than the cost. PurchaseConfirmed
 * unlocks the hat, deducts the cost, retargets the button and closes the panel. Update spins the
 * shown model.
 */
using UnityEngine;

public class HatListItem : MonoBehaviour {
	
	public SpriteText nameText;
	public SpriteText costLabel;
	public SpriteText costText;
	
	public SpriteText usesLabel;
	public SpriteText usesText;
	
	public UIButton buyButton;
	public SpriteText buyButtonText;
	
	public UIPanel confirmPanel;
	private UIButton YesButton;
	private UIButton NoButton;
	
	private GameObject hatObject;
	private Hat hatItem;
	
	// Use this for initialization
	void Start () {
		// Finds the Yes button by its child position, so confirmPanel's children must keep that
		// order.
		YesButton = confirmPanel.transform.GetChild(2).GetComponent<UIButton>();
	}
	
	// Update is called once per frame
	void Update () {
		if (hatObject != null){
			hatObject.transform.Rotate(1,0,0);
		}
	
	}
	
	public void Init(Hat hatItem, GameObject hatObject){
		this.hatItem = hatItem;
		this.hatObject = hatObject;
		
		nameText.Text = hatItem.GetName();
		
		usesText.Text = hatItem.GetMaxCharges().ToString();
		
		hatObject.transform.localScale = new Vector3(2,2,2);
		// UIButton calls methodToInvoke by name on this script, which is how the private Purchase
		// method is reached.
		buyButton.scriptWithMethodToInvoke = this;
		buyButton.methodToInvoke = "Purchase";
		buyButtonText.Text = "Buy";
		
		costLabel.Text = "Cost";
		costText.Text = hatItem.GetCost().ToString();
		
	}
	
	public Hat GetHat(){
		return hatItem;
	}
	


	private void Purchase(){
		if (GameStats.GetCurrency() > hatItem.GetCost()){
			Confirm(string.Empty);	
		} else {
			Debug.Log("Not enough loot");
		}
	}

	public void PurchaseConfirmed(){
		hatItem.Unlock();		
		GameStats.SetCurrency(GameStats.GetCurrency() - hatItem.GetCost());
		// Replaces the "Purchase" target set in Init, so later presses of this row's button no
		// longer reach Purchase.
		buyButton.methodToInvoke = string.Empty;
		confirmPanel.Dismiss();
	}
	
	private void Confirm(string action){
		confirmPanel.BringIn();
		Debug.Log(action);
		
	}
	
	public void Cancel(){
		confirmPanel.Dismiss();		
		
	}
}
