using System;

[System.Serializable]
public class MiniMapStyleControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture mapOverlay;

	public float[] mapOverlayDimensions;

	public float[] percentOffsets;

	public float widthPercentage;

	public UnityEngine.Rect mapRectangle;

	public UnityEngine.Camera mapCamera;

	public UnityEngine.GUIStyle mapTextStyle;

	public UnityEngine.GUIStyle remainingShipsStyle;

	public PointToSpaceshipController counter;

	public MiniMapStyleControl()
	{
		this.mapOverlayDimensions = new float[]{(float) 405, (float) 387};
		this.percentOffsets = new float[]{(float) 0.0300000, (float) 0.750000};
		this.widthPercentage = (float) 0.100000;
	}


	public virtual void  Start()
	{
		this.mapCamera.clearFlags = UnityEngine.CameraClearFlags.Color;
		UnityEngine.Color cameraBG = this.mapCamera.backgroundColor;
		cameraBG.a = (float) 1;
		this.mapCamera.backgroundColor = cameraBG;
		// Multiplying then dividing by screen size leaves the raw fraction, so the camera sits 3%
		// in and 75% up in viewport units.
		float xPercent = (float) UnityEngine.Screen.width * this.percentOffsets[0] / (float) UnityEngine.Screen.width;
		float yPercent = (float) UnityEngine.Screen.height * this.percentOffsets[1] / (float) UnityEngine.Screen.height;
		UnityEngine.Rect mapCamRect = this.mapCamera.rect;
		mapCamRect.x = xPercent;
		this.mapCamera.rect = mapCamRect;
		UnityEngine.Rect mapCamRect2 = this.mapCamera.rect;
		mapCamRect2.y = yPercent;
		this.mapCamera.rect = mapCamRect2;
		// The aspect ratio is applied, then undone for height, so height ends up equal to 10% of
		// screen width and width 405/387 times that.
		float widthToUse = (float) UnityEngine.Screen.width * this.widthPercentage * (this.mapOverlayDimensions[0] / this.mapOverlayDimensions[1]);
		float heightToUse = widthToUse * (this.mapOverlayDimensions[1] / this.mapOverlayDimensions[0]);
		float twidthPercent = widthToUse / (float) UnityEngine.Screen.width;
		UnityEngine.Rect mapCamRect4 = this.mapCamera.rect;
		mapCamRect4.width = twidthPercent;
		this.mapCamera.rect = mapCamRect4;
		float theightPercent = heightToUse / (float) UnityEngine.Screen.height;
		UnityEngine.Rect mapCamRect6 = this.mapCamera.rect;
		mapCamRect6.height = theightPercent;
		this.mapCamera.rect = mapCamRect6;
		this.mapTextStyle.padding.top = (int) (heightToUse * (float) 0.0600000);
		this.mapTextStyle.fontSize = (int) (heightToUse * (float) 0.120000);
		this.remainingShipsStyle.padding.bottom = this.mapTextStyle.padding.top;
		this.remainingShipsStyle.fontSize = this.mapTextStyle.fontSize;
		this.counter = (PointToSpaceshipController) ((UnityEngine.GameObject) UnityEngine.GameObject.Find("Pointer")).GetComponent(typeof(PointToSpaceshipController));
	}


	public virtual void  Update()
	{
	}


	public virtual void  OnGUI()
	{
		float widthToUse = (float) UnityEngine.Screen.width * this.widthPercentage * (this.mapOverlayDimensions[0] / this.mapOverlayDimensions[1]);
		float heightToUse = widthToUse * (this.mapOverlayDimensions[1] / this.mapOverlayDimensions[0]);
		float xPercent = (float) UnityEngine.Screen.width * this.percentOffsets[0];
		// GUI y counts from the top, so this puts the overlay's bottom edge at 25% of screen
		// height, over the camera viewport.
		float yPercent = (float) UnityEngine.Screen.height * ((float) 1 - this.percentOffsets[1]) - heightToUse;
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(xPercent, yPercent, widthToUse, heightToUse), this.mapOverlay);
		UnityEngine.GUI.Label(new UnityEngine.Rect(xPercent, yPercent, widthToUse, heightToUse), "Stompster Watch", this.mapTextStyle);
		// Needs a Pointer object found in Start; its remaining target count is shown live each
		// frame.
		UnityEngine.GUI.Box(new UnityEngine.Rect(xPercent, yPercent, widthToUse, heightToUse), "INVADERS: " + this.counter.remainingTargets, this.remainingShipsStyle);
	}
}
