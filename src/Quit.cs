/*
 * Drives a GUITexture quit button: a click quits the app, hovering swaps between two textures, and
 * Update resizes and places the button's pixel inset every frame from the screen size.
 */
using System;
using UnityEngine;

[Serializable]
public class Quit : MonoBehaviour
{
    public Texture2D quitHoverTesture;
    public Texture2D quitTesture;
    /// <summary>
    /// Application.Quit has no effect when running in the editor.
    /// </summary>
    public virtual void OnMouseDown() => Application.Quit();
    public virtual void OnMouseEnter() => guiTexture.texture = quitHoverTesture;
    public virtual void OnMouseExit() => guiTexture.texture = quitTesture;
    public virtual void Update()
    {
        // Integer division happens before the float conversion, and aspectRatio is ten times the
        // screen ratio; at 1920x1080 height is 108, so the ratio is about 17.8.
        float height = Screen.height / 10;
        float width = Screen.width;
        var aspectRatio = width / height;
        // At 1920x1080 this gives an inset 129.6 high and 432 wide, at y about -229.8 and x 192.
        if (!(aspectRatio < 1.6f))
        {
            var buttonHeight = height * 1.2f;
            // pixelInset returns a Rect struct copy, so each change is written back to take
            // effect.
            Rect heightInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            heightInset.height = buttonHeight;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = heightInset;
            var buttonWidth = height * 4;
            Rect widthInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            widthInset.width = buttonWidth;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = widthInset;
            var buttonPosTop = Screen.height / -4.7F;
            Rect topInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            topInset.y = buttonPosTop;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = topInset;
            var buttonPosLeft = Screen.width / 10;
            Rect leftInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            leftInset.x = buttonPosLeft;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = leftInset;
        }
        // Runs only when width is at most 0.16 times the screen height; both branches run when the
        // value is exactly 1.6.
        if (!(aspectRatio > 1.6f))
        {
            var buttonWidth = width * 1.2f;
            Rect widthInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            widthInset.width = buttonWidth;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = widthInset;
            var buttonHeight = width / 4;
            Rect heightInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            heightInset.height = buttonHeight;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = heightInset;
            // Position is the same as in the first branch; only the size here follows screen
            // width.
            var buttonPosTop = Screen.height / -4.7F;
            Rect topInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            topInset.y = buttonPosTop;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = topInset;
            var buttonPosLeft = Screen.width / 10;
            Rect leftInset = ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset;
            leftInset.x = buttonPosLeft;
            ((GUITexture) gameObject.GetComponent(typeof(GUITexture))).pixelInset = leftInset;
        }
    }
}
