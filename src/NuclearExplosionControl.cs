/*
 * Grows a sphere collider from zero to radius 50 over the first fifth of a 25-second lifetime,
 * then holds it at that size, then destroys the object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NuclearExplosionControl : MonoBehaviour
{
    public float  currentTime;
    private float timeToExplode = 25;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        this.currentTime = (this.currentTime + UnityEngine.Time.deltaTime);
        if (this.currentTime <= (this.timeToExplode / 5))
            this.Expand();
        else if (this.currentTime >= this.timeToExplode)
            UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Needs a SphereCollider on the same object. The radius grows linearly: at currentTime 2.5 it
    /// is 2.5 / 5 * 50 = 25.
    /// </summary>
    public virtual void Expand()
    {
        ((UnityEngine.SphereCollider)this.transform.GetComponent(typeof(UnityEngine.SphereCollider))).radius = (((this.currentTime / (this.timeToExplode / 5)) * 50));
    }
}
