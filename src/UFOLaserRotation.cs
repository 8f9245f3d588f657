/*
 * Spins this object about its y-axis by rotateDir * rotateSpeed degrees every frame. Two
 * countdowns now and then pick a new random direction and a new random speed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UFOLaserRotation : MonoBehaviour
{
    public int rotateDir = 1;
    public int rotateDirTimer;
    public int rotateSpeed;
    public int rotateSpeedTimer;

    public virtual void Start()
    {
        // Integer Random.Range excludes its upper bound, so the timers start at 30 to 89 and the
        // speed is 2 or 3.
        rotateDirTimer = UnityEngine.Random.Range(30, 90);
        rotateSpeedTimer = UnityEngine.Random.Range(30, 90);
        rotateSpeed = UnityEngine.Random.Range(2, 4);
    }

    public virtual void Update()
    {
        // Casting back to int truncates, so while deltaTime is under 1 each frame lowers the timer
        // by exactly 1: 45 - 0.016 = 44.984 becomes 44. The countdown therefore counts frames, not
        // seconds.
        rotateDirTimer = (int)(rotateDirTimer - UnityEngine.Time.deltaTime);
        if (rotateDirTimer <= 0)
        {
            // Range(0, 2) gives 0 or 1, so each direction is equally likely.
            int direction = UnityEngine.Random.Range(0, 2);
            if (direction == 0)
                this.rotateDir = 1;
            else
                this.rotateDir = -1;
            this.rotateDirTimer = UnityEngine.Random.Range(30, 90);
        }

        rotateSpeedTimer = (int)(rotateSpeedTimer - UnityEngine.Time.deltaTime);
        if (rotateSpeedTimer <= 0)
        {
            this.rotateSpeed = UnityEngine.Random.Range(2, 4);
            this.rotateSpeedTimer = UnityEngine.Random.Range(30, 90);
        }

        // The step is applied per frame and is not scaled by deltaTime.
        float newAngle = (this.transform.eulerAngles.y + (this.rotateDir * this.rotateSpeed));
        UnityEngine.Vector3 angles = this.transform.eulerAngles;
        angles.y = newAngle;
        this.transform.eulerAngles = angles;
    }
}
