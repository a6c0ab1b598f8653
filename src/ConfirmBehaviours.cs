/*
 * Fills a hat confirmation panel. Init writes the hat's name, description, cost prompt and the
 * player's current currency into the text fields, then swaps the shown hat model under hatParent
 * for a freshly loaded one. Update spins hatParent one degree per frame.
 */
using UnityEngine;

public class ConfirmBehaviours : MonoBehaviour {
	
	public SpriteText nameText;
	public SpriteText descText;
	public SpriteText promptText;
	public SpriteText costText;
	public GameObject hatParent;
	
	private GameObject hatModel;
	private Hat hatSelected;
	
	public void Init(Hat hatSelected){
		this.hatSelected = hatSelected;
		
		nameText.Text = hatSelected.GetName();
		descText.Text = hatSelected.GetDescription();
		promptText.Text = "Spend " +hatSelected.GetCost()+" loot\nto use the "+hatSelected.GetName()+ "?";	
		costText.Text = "(You have "+GameStats.GetCurrency().ToString("###,###,###,###") +")";
				
		// Only child 0 is destroyed, so this relies on hatParent holding at most the one model
		// left by the previous Init call.
		if (hatParent.transform.GetChildCount() > 0){
			Destroy(hatParent.transform.GetChild(0).gameObject);
		}
		
		// Loads the prefab from the Resources folder "hats/" by the hat's id, so each hat id needs
		// a matching prefab there.
		hatModel = (GameObject)Instantiate(Resources.Load("hats/" + hatSelected.id),hatParent.transform.position, Quaternion.identity);
		hatModel.transform.parent = hatParent.transform;			
		hatModel.transform.localPosition = new Vector3(0f,0f,0f);
		hatModel.transform.localRotation = Quaternion.Euler(0f,0f,270f);
		hatModel.transform.localScale = new Vector3(3.5f,3.5f,3.5f);			
	}
	
	void Update(){
		hatParent.transform.Rotate(0f,1f,0f);		
	}
}
