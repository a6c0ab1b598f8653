/*
 * Lets the player pick one of five cards. Only the first pick counts: it rolls a multiplier, shows
 * the matching material on that card and, one second later, passes the multiplier to
 * HatManager.PokerResponse.
 */
using UnityEngine;

public class PokerHatPanel : MonoBehaviour {
	
	public UIButton[] 	cardButtons;
	public Material[] 	cardMaterials;
	
	private int			multiplier;
	/// <summary>
	/// Set by the first Flip so later picks are ignored until Init clears it.
	/// </summary>
	private bool		cardPicked;
	
	
	public void Init()
	{
		foreach(UIButton button in cardButtons)
		{
			GameObject go = button.transform.parent.gameObject;
			go.renderer.material = cardMaterials[0];
			cardPicked = false;
		}
	}
	
	
	
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Flip1()
	{
		Flip(1);
	}
	
	public void Flip2()
	{
		Flip(2);
	}
	
	public void Flip3()
	{
		Flip(3);
	}
	
	public void Flip4()
	{
		Flip(4);
	}
	
	public void Flip5()
	{
		Flip(5);
	}
	
	private void Flip(int card)
	{
		Debug.Log("Card " + card + " Selected");
		
		if(!cardPicked)
		{
			// The integer Range excludes its upper bound, giving 1 to 5. A 1 becomes 2, so results
			// run 2 to 5, with 2 twice as likely. A 3, for example, shows cardMaterials[2].
			multiplier = Random.Range(1,6);
			if(multiplier == 1)	multiplier = 2;
			
			// Flip1 to Flip5 pass 1 to 5, which map to indexes 0 to 4.
			UIButton button= cardButtons[card-1];
			GameObject go = button.transform.parent.gameObject;
			go.renderer.material = cardMaterials[multiplier-1];
			cardPicked = true;
			
			Invoke("Respond", 1f);
		}
	}


	void Respond()
	{
		HatManager.PokerResponse(multiplier);
	}
}
