using UnityEngine;

/// <summary>
/// Component that scales the start button to the screen and plays the title music.
/// </summary>
[System.Serializable]
public class Start : MonoBehaviour
{
	public Texture2D startHoverTesture;
	public Texture2D startTesture;
	public AudioClip swapSong;
	public  bool hasSwapped  = false;
	public  bool shouldStop  = false;
	public virtual void OnMouseDown()
	{
		// Set before stopping the audio, because Stop makes isPlaying false and Update would
		// otherwise start the looping track.
		shouldStop = true;
		audio.Stop();
		StartCoroutine(((Control)Camera.main.GetComponent(typeof(Control))).Scene1());
	}
	
	public virtual void OnMouseEnter()
	{
		guiTexture.texture = startHoverTesture;
	}
	
	public virtual void OnMouseExit()
	{
		guiTexture.texture = startTesture;
	}
	
	public virtual void Update()
	{
		// Integer division happens before the float conversion, so 1080 gives 108. The result is
		// ten times width over height: 1920x1080 gives 1920/108 = 17.78.
		float idealAspect = Screen.height / 10;
		float screenAspect = Screen.width;
		float result = screenAspect / idealAspect;
		// Both blocks run when result is exactly 1.78; the second block's values then win.
		if(!(result < 1.78f))
		{
			float height = idealAspect * 1.2f;
			Rect tempTexture = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture.height = height;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture;
			float width = idealAspect * 4;
			Rect tempTexture1 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture1.width = width;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture1;
			float y = Screen.height / -4.7f;
			Rect tempTexture2 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture2.y = y;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture2;
			float x = Screen.width / -3.1f;
			Rect tempTexture3 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture3.x = x;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture3;
		}
		if(!(result > 1.78f))
		{
			float width1 = screenAspect * 1.2f;
			Rect tempTexture4 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture4.width = width1;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture4;
			float height1 = screenAspect / 4;
			Rect tempTexture5 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture5.height = height1;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture5;
			float y1 = Screen.height / -4.7f;
			Rect tempTexture6 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture6.y = y1;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture6;
			float x1 = Screen.width / -3.1f;
			Rect tempTexture7 = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			tempTexture7.x = x1;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = tempTexture7;
		}
		if(shouldStop)
		{
			return;
		}
		// The intro clip plays once. When it ends, the looping clip starts, and hasSwapped keeps
		// this swap from happening again.
		if(!audio.isPlaying && !hasSwapped)
		{
			hasSwapped = true;
			audio.clip = swapSong;
			audio.loop = true;
			audio.Play();
		}
	}
}
