using System;

//Script on UFO laser to detect which object it hit, check the layer on each object if you don't want certain objects to react
[Serializable]
public class UFOLaserCollision : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Only objects tagged Building react; all others are ignored.
    /// </summary>
    public virtual void OnParticleCollision(UnityEngine.GameObject other)
    {
        if (other.transform.tag == "Building")
        {
            ((BuildingStats)other.transform.GetComponent(typeof(BuildingStats))).DestroyBuilding("Spaceship");
        }
    }
}
