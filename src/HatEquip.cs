using UnityEngine;

public class HatEquip : MonoBehaviour {

	public GameObject headBone;
	public GameObject regularHat;
	
	private GameObject hatObject;
	
	private Transform hatParent;
	
	// Use this for initialization
	void Start () {
		
		// OnDisable removes an equal delegate, so this handler is detached when the object is
		// disabled.
		HatManager.hatSelected += new HatSelectedEvent(equipHat);
		
	}
	
	void OnDisable(){
		HatManager.hatSelected -= new HatSelectedEvent(equipHat);
	}
	
	void equipHat(){
		
		
		// The hat model is the only child added below, so removing child 0 drops the previous hat.
		if(regularHat.transform.GetChildCount() > 0){
			Destroy(regularHat.transform.GetChild(0).gameObject);
		}
		
		if(HatManager.GetCurrentHat() == HatManager.noHat){
			regularHat.renderer.enabled = true;
		}else{
			regularHat.renderer.enabled = false;
			// The prefab must exist under Resources at "Hats/" plus the hat id.
			hatObject = (GameObject)Instantiate(Resources.Load("Hats/"+HatManager.GetCurrentHat().id),headBone.transform.position,headBone.transform.rotation);
			hatObject.transform.parent = regularHat.transform;
			hatObject.layer = 0;
		}
	}
}
