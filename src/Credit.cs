/*
 * Scrolls the credits text upward until it reaches a set height, then clears it and shows two GUI
 * boxes, one with song lyrics and one with a thank-you message. Escape loads the cinematic level
 * at any point.
 */
using System;
using UnityEngine;

[Serializable]
public class Credit : MonoBehaviour
{
    /// <summary>
    /// Set once the text reaches y 2.1 and never cleared; it stops the scroll and turns on the
    /// boxes in OnGUI.
    /// </summary>
    public bool hasFinished;
    public GUIStyle lyricsStyle;
    public GUIStyle thanksStyle;
    public virtual void Start()
    {
        Time.timeScale = 1f;
        ((GUIText) gameObject.GetComponent(typeof(GUIText))).text = "<b>Project Director</b>\n" + "Alex Morgan\n\n" + "<b>Production Lead</b>\nSam Rivers\n\n" + "<b>Technical Lead</b>\nJordan Blake\n\n" + "<b>Effects/Programmer</b>\nCasey Hart\n\n" + "<b>Design Lead</b>\nRobin Ellis\n\n" + "<b>Art Lead</b>\nTaylor Quinn\n\n" + "<b>Artists</b>\nDrew Ashby\nJamie Fox\nLeslie Reed\nRiley Stone\nAvery Lane\nKendall Carter\nSkyler Gray\n\n" + "<b>Sound Design</b>\nDana Brooks";
    }
    public virtual void Update()
    {
        if ((Input.GetKeyDown(KeyCode.Escape)))
            Application.LoadLevel("Cinematic");
        // Starting at y 1.6, a rise of 0.1 units per second reaches 2.1 after about 5 s.
        if (!(transform.position.y < 2.1F))
        {
            if (!hasFinished)
                hasFinished = true;
            ((GUIText) gameObject.GetComponent(typeof(GUIText))).text = string.Empty;
        }
        else
        {
            if (!hasFinished)
                transform.Translate(0f, Time.deltaTime * 0.1F, 0f);
        }
    }
    public virtual void OnGUI()
    {
        if ((hasFinished))
        {
            // The two boxes are each 45% of the screen wide and 90% tall, starting at 5% and 50%
            // across, which leaves 5% margins.
            GUI.Box(new Rect(Screen.width * 0.05F, Screen.height * 0.05F, Screen.width * 0.45F, Screen.height * 0.9F), "<b>Stompster's Lament</b>\n" + "Stompster didn't want to be a monster, but no matter how much he tries he's always a monster." + "\n\nStompster, a result of atomic warfare, just wants someone to care, and the world to be fair. But he's" + "\n\nStompster, where's there even ground when you weigh 10 million pounds and your voice shakes the ground? Oh..." + "\n\nOh I know, it's not easy being a dino. Oh I know, it's not easy to be all alone." + "\n\nOh I know, I know, I know I know.", lyricsStyle);
            GUI.Box(new Rect(Screen.width * 0.5F, Screen.height * 0.05F, Screen.width * 0.45F, Screen.height * 0.9F), "Thanks for Playing!", thanksStyle);
        }
    }
}
