using UnityEngine;

public class CoinPurse : MonoBehaviour {
	
	private int targetCoins;
	private int currentCoins;
	private int counter;
	private SpriteText coinText;
	
	public GameObject gemModel;
	
	private int difference;
	private bool counting;
	
	// Use this for initialization
	void Start () {
				
		coinText = gameObject.GetComponent<SpriteText>();
				
	}
	
	// Update is called once per frame
	void Update () {
		if (coinText != null){
			// This format prints an empty string for zero loot.
			coinText.Text = GameStats.GetCurrency().ToString("###,###,###,###");
		}
		
	}
	
}
