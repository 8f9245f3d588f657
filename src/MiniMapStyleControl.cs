/*
 * Places the minimap camera's viewport and draws a framed overlay over exactly the same screen
 * area, with a title and the number of invaders left. Start sizes the viewport and the font styles
 * from the screen size, and finds the PointToSpaceshipController on the object named Pointer.
 * OnGUI repeats the same size sums each frame in pixel units and reads remainingTargets from that
 * controller, so Start must have run first.
 */
using System;

[System.Serializable]
public class MiniMapStyleControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture mapOverlay;

	/// <summary>
	/// Width and height of the overlay art, used only as a ratio.
	/// </summary>
	public float[] mapOverlayDimensions;

	/// <summary>
	/// Left offset and bottom offset of the map, as fractions of the screen.
	/// </summary>
	public float[] percentOffsets;

	public float widthPercentage;

	public UnityEngine.Rect mapRectangle;

	public UnityEngine.Camera mapCamera;

	public UnityEngine.GUIStyle mapTextStyle;

	public UnityEngine.GUIStyle remainingShipsStyle;

	public PointToSpaceshipController counter;

	public MiniMapStyleControl()
	{
		this.mapOverlayDimensions = new float[]{405, 387};
		this.percentOffsets = new float[]{0.03f, 0.75f};
		this.widthPercentage = 0.1f;
	}


	public virtual void  Start()
	{
		this.mapCamera.clearFlags = UnityEngine.CameraClearFlags.Color;
		// Forces the background colour to be fully opaque.
		UnityEngine.Color cameraBG = this.mapCamera.backgroundColor;
		cameraBG.a = 1;
		this.mapCamera.backgroundColor = cameraBG;
		// The screen size cancels out, leaving the offsets themselves, 0.03 and 0.75, as viewport
		// fractions.
		float xPercent = UnityEngine.Screen.width * this.percentOffsets[0] / UnityEngine.Screen.width;
		float yPercent = UnityEngine.Screen.height * this.percentOffsets[1] / UnityEngine.Screen.height;
		// Camera.rect returns a copy, so each edit is made on a local Rect and assigned back.
		UnityEngine.Rect mapCamRect = this.mapCamera.rect;
		mapCamRect.x = xPercent;
		this.mapCamera.rect = mapCamRect;
		UnityEngine.Rect mapCamRect2 = this.mapCamera.rect;
		mapCamRect2.y = yPercent;
		this.mapCamera.rect = mapCamRect2;
		// Example at 1000 by 600: the width is 1000*0.1*405/387, about 104.7 pixels, and the
		// height comes back to 100, giving a viewport about 0.105 wide and 0.167 tall.
		float widthToUse = UnityEngine.Screen.width * this.widthPercentage * (this.mapOverlayDimensions[0] / this.mapOverlayDimensions[1]);
		float heightToUse = widthToUse * (this.mapOverlayDimensions[1] / this.mapOverlayDimensions[0]);
		float twidthPercent = widthToUse / UnityEngine.Screen.width;
		UnityEngine.Rect mapCamRect4 = this.mapCamera.rect;
		mapCamRect4.width = twidthPercent;
		this.mapCamera.rect = mapCamRect4;
		float theightPercent = heightToUse / UnityEngine.Screen.height;
		UnityEngine.Rect mapCamRect6 = this.mapCamera.rect;
		mapCamRect6.height = theightPercent;
		this.mapCamera.rect = mapCamRect6;
		// At a 100-pixel height this gives 6 pixels of padding and a font size of 12, shared with
		// the ship counter.
		this.mapTextStyle.padding.top = (int) (heightToUse * 0.06f);
		this.mapTextStyle.fontSize = (int) (heightToUse * 0.12f);
		this.remainingShipsStyle.padding.bottom = this.mapTextStyle.padding.top;
		this.remainingShipsStyle.fontSize = this.mapTextStyle.fontSize;
		this.counter = (PointToSpaceshipController) UnityEngine.GameObject.Find("Pointer").GetComponent(typeof(PointToSpaceshipController));
	}


	public virtual void  Update()
	{
	}


	public virtual void  OnGUI()
	{
		float widthToUse = UnityEngine.Screen.width * this.widthPercentage * (this.mapOverlayDimensions[0] / this.mapOverlayDimensions[1]);
		float heightToUse = widthToUse * (this.mapOverlayDimensions[1] / this.mapOverlayDimensions[0]);
		float xPercent = UnityEngine.Screen.width * this.percentOffsets[0];
		// GUI y runs from the top, so the viewport bottom at 0.75 becomes y = 600*0.25 - 100 = 50
		// here, putting the overlay over the camera's 450 to 550 pixel band counted from the
		// bottom.
		float yPercent = UnityEngine.Screen.height * (1 - this.percentOffsets[1]) - heightToUse;
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(xPercent, yPercent, widthToUse, heightToUse), this.mapOverlay);
		UnityEngine.GUI.Label(new UnityEngine.Rect(xPercent, yPercent, widthToUse, heightToUse), "Stompster Watch", this.mapTextStyle);
		UnityEngine.GUI.Box(new UnityEngine.Rect(xPercent, yPercent, widthToUse, heightToUse), "INVADERS: " + this.counter.remainingTargets, this.remainingShipsStyle);
	}
}
