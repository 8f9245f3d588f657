/*
 * Fades the attached renderer's material alpha in while isBlur is set, and forces it back to zero
 * whenever isBlur is cleared. The fade follows absolute game time through PingPong, so the
 * starting alpha depends on when isBlur turns on rather than on a clock that resets.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Blur : MonoBehaviour
{
    public bool isBlur;
    public float duration = 5;
    public float alpha;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        int                 hiddenAlpha;
        UnityEngine.Color   hiddenColor;
        float               progress;
        UnityEngine.Color   fadeColor;

        if (!this.isBlur)
        {
            hiddenAlpha = 0;
            hiddenColor = this.gameObject.renderer.material.color;

            hiddenColor.a = hiddenAlpha;
            this.alpha = hiddenAlpha;

            this.gameObject.renderer.material.color = hiddenColor;
        }

        // Once alpha reaches 0.95 this branch stops running, so the material keeps its last value.
        // Example: with duration 5 and Time.time 7, PingPong gives 3, progress is 0.6 and alpha is
        // 0.6.
        if (this.isBlur && this.alpha < 0.95f)
        {
            progress    = ((UnityEngine.Mathf.PingPong(Time.time, this.duration) / this.duration));
            this.alpha  = UnityEngine.Mathf.Lerp(0, 1, progress);

            fadeColor   = this.gameObject.renderer.material.color;
            fadeColor.a = this.alpha;

            this.gameObject.renderer.material.color = fadeColor;
        }
    }
}
