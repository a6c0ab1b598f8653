/*
 * Fades the alpha of this object's material colour down with FadeIn or up with FadeOut, at
 * fadeSpeed per second each frame. It raises FadeOutComplete once alpha reaches 1.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour
{

	private bool isFadingIn;
	private bool isFadingOut;
	public float fadeSpeed = 2f;
	
	public event ScreenFadeEventHandler	FadeOutComplete;
	
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	
	
	
	// Update is called once per frame
	private void Update ()
	{
		// If both flags are set, the fade-in runs first.
		if (isFadingIn)
		{
			Color c = renderer.material.GetColor("_Color");
			
	        // At the default fadeSpeed of 2, a full fade takes half a second.
	        c.a -= Time.deltaTime * fadeSpeed;
	
	        if (c.a <= 0.0f)
	        {
	            c.a = 0.0f;
				isFadingIn = false;
			}
			
			renderer.material.SetColor("_Color", c);
	    } else if(isFadingOut)
		{
			
			Color c = renderer.material.GetColor("_Color");
			
	        c.a += Time.deltaTime * fadeSpeed;
	
	        if (c.a >= 1.0f)
	        {
	            c.a = 1.0f;
				isFadingOut = false;
				// Only fade-out reports completion, once, as alpha clamps to 1.
				OnFadeOutComplete();
	        }
			
			renderer.material.SetColor("_Color", c);
		}
	}
	
	
	
	
	
	
	public void OnFadeOutComplete()
	{
		if(FadeOutComplete != null)
		{
			FadeOutComplete();
		}
	}
	
	
	
	public void FadeIn()
	{
		isFadingIn = true;
	}
	
	
	public void FadeOut()
	{
		isFadingOut = true;
	}
}
