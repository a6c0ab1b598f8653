using UnityEngine;

public class HatEquip : MonoBehaviour {

	public GameObject headBone;
	public GameObject regularHat;
	
	private GameObject hatObject;
	
	private Transform hatParent;
	
	// Use this for initialization
	void Start () {
		
		// OnDestroy removes an equal delegate, so this handler stays attached while the object is
		// disabled and is detached when it goes.
		HatManager.hatSelected += new HatSelectedEvent(equipHat);
		
	}
	
	void OnDestroy(){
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
