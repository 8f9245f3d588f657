/*
 * Turns this object toward the object tagged "camera1" every frame, so a flat sprite keeps facing
 * that camera.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SpriteFace : MonoBehaviour
{
    public UnityEngine.Transform target;

    public virtual void Start()
    {
        // The lookup runs only once. It throws if no object carries the tag at Start.
        this.target = UnityEngine.GameObject.FindGameObjectWithTag("camera1").transform;
    }

    public virtual void Update()
    {
        this.transform.LookAt(this.target);
    }
}
