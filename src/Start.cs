/*
 * Acts as a clickable start button. It swaps its texture on hover, resizes and places its
 * GUITexture each frame from the screen size, and switches once to a looping clip when the first
 * clip ends. A click stops the music, sets shouldStop so Update makes no more swaps, and starts
 * the Scene1 coroutine on the main camera's Control component.
 */
using UnityEngine;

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
		// Set before Stop because a stopped source has isPlaying false, and without this flag
		// Update would start swapSong on the next frame.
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
		// Screen.height / 10 is integer division, so the result is truncated. At 1920x1080, height
		// is 108 and aspectRatio is about 17.78, so only the first block runs.
		float height = Screen.height / 10;
		float width = Screen.width;
		float aspectRatio = width / height;
		// Both blocks run when aspectRatio is exactly 1.78; the second block's values then win.
		if(!(aspectRatio < 1.78f))
		{
			float buttonHeight = height * 1.2f;
			// Rect is a struct, so each inset is read as a copy, edited, then assigned back.
			Rect heightInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			heightInset.height = buttonHeight;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = heightInset;
			float buttonWidth = height * 4;
			Rect widthInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			widthInset.width = buttonWidth;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = widthInset;
			// At 1920x1080 this gives y of about -229.8, and the x below is about -619.4.
			float buttonPosTop = Screen.height / -4.7f;
			Rect topInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			topInset.y = buttonPosTop;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = topInset;
			float buttonPosLeft = Screen.width / -3.1f;
			Rect leftInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			leftInset.x = buttonPosLeft;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = leftInset;
		}
		if(!(aspectRatio > 1.78f))
		{
			float buttonWidth = width * 1.2f;
			Rect widthInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			widthInset.width = buttonWidth;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = widthInset;
			float buttonHeight = width / 4;
			Rect heightInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			heightInset.height = buttonHeight;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = heightInset;
			float buttonPosTop = Screen.height / -4.7f;
			Rect topInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			topInset.y = buttonPosTop;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = topInset;
			float buttonPosLeft = Screen.width / -3.1f;
			Rect leftInset = ((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset;
			leftInset.x = buttonPosLeft;
			((GUITexture)gameObject.GetComponent(typeof(GUITexture))).pixelInset = leftInset;
		}
		if(shouldStop)
		{
			return;
		}
		// hasSwapped limits the switch to once, after the first clip stops playing.
		if(!audio.isPlaying && !hasSwapped)
		{
			hasSwapped = true;
			audio.clip = swapSong;
			audio.loop = true;
			audio.Play();
		}
	}
}
