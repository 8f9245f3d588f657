/*
 * Plays an intro cinematic as a chain of coroutines, each of which shows its own camera layer and
 * hides the previous one, starts animators found by object name, waits a fixed time and then
 * starts the next. Start shows only the start-screen layer and turns off the Escape shortcut.
 * Scene1 turns it back on and begins the chain; nothing in this class calls it. Scene8 ends by
 * loading the same level that Escape loads, so Escape skips the rest of the sequence.
 */
using System;
using UnityEngine;

[Serializable]
public class Control : MonoBehaviour
{
    public bool is8Move;
    /// <summary>
    /// Gates Escape in Update; Startscreen clears it and Scene1 sets it again, so Escape does
    /// nothing only while the start screen is up.
    /// </summary>
    public bool canEscape = true;
    public virtual void Start()
    {
        // As in Credit, the time scale is reset: the city's end report leaves it at 0.
        Time.timeScale = 1f;
        Startscreen();
    }
    public virtual void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Escape triggers one
        // load.
        if ((Input.GetKeyDown(KeyCode.Escape)) && canEscape)
            Application.LoadLevel("Alpha3");
    }
    public virtual System.Collections.IEnumerator Scene1()
    {
        // Clearing a bit with &= ~(1 << layer) hides that layer from this camera, and setting it
        // with |= shows it; for layer 9 the bit is 512.
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Startscreen"));
        canEscape = true;
        // A missing object or component fails only at run time.
        gameObject.GetComponent<Start>().enabled = false;
        GameObject.Find("1UFO & Earth").GetComponent<Animator>().enabled = true;
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene1");
        // WaitForSeconds runs on scaled time, so the whole chain depends on the time scale reset
        // in Start.
        yield return new WaitForSeconds(5.8F);
        // StartCoroutine runs Scene2 up to its first yield at once, so Scene2's setup is done
        // before this animator is turned off on the next line.
        StartCoroutine(Scene2());
        GameObject.Find("1UFO & Earth").GetComponent<Animator>().enabled = false;
    }
    public virtual System.Collections.IEnumerator Scene2()
    {
        // The hand's "speed" parameter is 0 for 2.667 s and then set to 1.
        GameObject.Find("hand").GetComponent<Animator>().SetFloat("speed", 0);
        GameObject.Find("UFO").GetComponent<Animator>().enabled = true;
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene2");
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene1"));
        yield return new WaitForSeconds(2.667F);
        GameObject.Find("hand").GetComponent<Animator>().SetFloat("speed", 1);
        yield return new WaitForSeconds(2f);
        StartCoroutine(Scene3());
    }
    public virtual System.Collections.IEnumerator Scene3()
    {
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene3");
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene2"));
        GameObject.Find("3UFO People").GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(4f);
        StartCoroutine(Scene4());
    }
    public virtual System.Collections.IEnumerator Scene4()
    {
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene3"));
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene4");
        yield return new WaitForSeconds(1.6F);
        // Waits added up: 5.8 + 4.667 + 4 + 1.6 + 3.2 + 4 + 2.67 + 6.5 gives about 32.4 s from
        // Scene1 to the level load.
        StartCoroutine(Scene5());
    }
    public virtual System.Collections.IEnumerator Scene5()
    {
        GameObject.Find("character").GetComponent<Animator>().enabled = true;
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene4"));
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene5");
        yield return new WaitForSeconds(3.2F);
        StartCoroutine(Scene6());
    }
    public virtual System.Collections.IEnumerator Scene6()
    {
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene5"));
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene6");
        GameObject.Find("6UFO").GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(4f);
        StartCoroutine(Scene7());
    }
    public virtual System.Collections.IEnumerator Scene7()
    {
        GameObject.Find("stomp_tail").GetComponent<Animator>().enabled = true;
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene6"));
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene7");
        yield return new WaitForSeconds(1.67F);
        // The door sprite is hidden 1.67 s into this scene, one second before Scene8 starts.
        GameObject.Find("openDoor").GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(1f);
        StartCoroutine(Scene8());
    }
    public virtual System.Collections.IEnumerator Scene8()
    {
        GameObject.Find("8Volcano").GetComponent<Animator>().enabled = true;
        // Animator parameter names are case-sensitive, so this "Speed" is a different parameter
        // from the hand's "speed".
        GameObject.Find("8Volcano").GetComponent<Animator>().SetFloat("Speed", 0);
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Scene7"));
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Scene8");
        yield return new WaitForSeconds(6.5F);
        Application.LoadLevel("Alpha3");
    }
    public virtual void Startscreen()
    {
        // Only adds the start-screen layer; layers already in the camera's mask stay visible.
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Startscreen");
        canEscape = false;
    }
}
