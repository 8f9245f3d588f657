/*
 * Chase camera. Each frame it moves to a fixed world-space offset from Monster and copies
 * Monster's rotation with 30 degrees of extra pitch. Example: Monster at (10, 0, 5) with yaw 90
 * puts the camera at (9.97, 2.5, 3) with rotation (30, 90, 0).
 */
using System;
using UnityEngine;

[System.Serializable]
public class cameraMove : MonoBehaviour
{
    /// <summary>
    /// These are refreshed from Monster every frame, so values set in the inspector are
    /// overwritten.
    /// </summary>
    public UnityEngine.Vector3  MonsterPosition;
    public UnityEngine.Vector3  MonsterRotation;
    /// <summary>
    /// Must be assigned before the first Update, which reads its transform straight away.
    /// </summary>
    public GameObject           Monster;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        this.MonsterPosition = this.Monster.transform.position;
        this.MonsterRotation = this.Monster.transform.rotation.eulerAngles;

        // Transform.position returns a copy, so each axis is changed on a local Vector3 and
        // written back. The offset is along world axes and does not turn with Monster.
        this.transform.position = this.MonsterPosition;

        float               newX        = (this.MonsterPosition.x - 0.03f);
        UnityEngine.Vector3 positionX   = this.transform.position;
        positionX.x                     = newX;
        this.transform.position = positionX;

        float               newY        = (this.MonsterPosition.y + 2.5f);
        UnityEngine.Vector3 positionY   = this.transform.position;
        positionY.y                     = newY;
        this.transform.position = positionY;

        float               newZ        = (this.MonsterPosition.z - 2);
        UnityEngine.Vector3 positionZ   = this.transform.position;
        positionZ.z                     = newZ;
        this.transform.position = positionZ;

        // Starts from Monster's exact Euler angles, and the steps below then override the pitch.
        UnityEngine.Quaternion baseRotation = this.transform.rotation;
        baseRotation.eulerAngles            = this.MonsterRotation;
        this.transform.rotation = baseRotation;

        float                  tiltX     = (this.MonsterRotation.x + 30);
        UnityEngine.Quaternion rotationX = this.transform.rotation;
        UnityEngine.Vector3    anglesX   = rotationX.eulerAngles;
        anglesX.x                        = tiltX;
        rotationX.eulerAngles            = anglesX;
        this.transform.rotation = rotationX;

        // Reading eulerAngles back from a quaternion can return a different but equivalent set of
        // angles. Yaw and roll are therefore rewritten from MonsterRotation after the pitch
        // change.
        float                  turnY     = this.MonsterRotation.y;
        UnityEngine.Quaternion rotationY = this.transform.rotation;
        UnityEngine.Vector3    anglesY   = rotationY.eulerAngles;
        anglesY.y                        = turnY;
        rotationY.eulerAngles            = anglesY;
        this.transform.rotation = rotationY;

        float                  rollZ     = this.MonsterRotation.z;
        UnityEngine.Quaternion rotationZ = this.transform.rotation;
        UnityEngine.Vector3    anglesZ   = rotationZ.eulerAngles;
        anglesZ.z                        = rollZ;
        rotationZ.eulerAngles            = anglesZ;
        this.transform.rotation = rotationZ;
    }
}
