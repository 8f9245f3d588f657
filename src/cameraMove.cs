using System;
using UnityEngine;

[System.Serializable]
public class cameraMove : MonoBehaviour
{
    public UnityEngine.Vector3  MonsterPosition;
    public UnityEngine.Vector3  MonsterRotation;
    public GameObject           Monster;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        this.MonsterPosition = ((UnityEngine.Transform)this.Monster.GetComponent(typeof(UnityEngine.Transform))).position;
        this.MonsterRotation = ((UnityEngine.Transform)this.Monster.GetComponent(typeof(UnityEngine.Transform))).rotation.eulerAngles;

        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position = this.MonsterPosition;

        float               newX        = (this.MonsterPosition.x - 0.03f);
        UnityEngine.Vector3 positionX   = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position;
        positionX.x                     = newX;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position = positionX;

        float               newY        = (this.MonsterPosition.y + 2.5f);
        UnityEngine.Vector3 positionY   = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position;
        positionY.y                     = newY;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position = positionY;

        float               newZ        = (this.MonsterPosition.z - 2);
        UnityEngine.Vector3 positionZ   = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position;
        positionZ.z                     = newZ;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).position = positionZ;

        UnityEngine.Quaternion baseRotation = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation;
        // The monster's full rotation is copied first, and then x gets the 30 degree tilt; the y
        // and z steps write back the same values.
        baseRotation.eulerAngles            = this.MonsterRotation;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation = baseRotation;

        float                  tiltX     = (this.MonsterRotation.x + 30);
        UnityEngine.Quaternion rotationX = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation;
        UnityEngine.Vector3    anglesX   = rotationX.eulerAngles;
        anglesX.x                        = tiltX;
        rotationX.eulerAngles            = anglesX;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation = rotationX;

        float                  turnY     = this.MonsterRotation.y;
        UnityEngine.Quaternion rotationY = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation;
        UnityEngine.Vector3    anglesY   = rotationY.eulerAngles;
        anglesY.y                        = turnY;
        rotationY.eulerAngles            = anglesY;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation = rotationY;

        float                  rollZ     = this.MonsterRotation.z;
        UnityEngine.Quaternion rotationZ = ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation;
        UnityEngine.Vector3    anglesZ   = rotationZ.eulerAngles;
        anglesZ.z                        = rollZ;
        rotationZ.eulerAngles            = anglesZ;
        ((UnityEngine.Transform)this.gameObject.GetComponent(typeof(UnityEngine.Transform))).rotation = rotationZ;
    }

    public virtual void Main()
    {
    }
}
