/*
 * Expanding trigger volume centred on its parent. Each frame it goes back to the parent's origin
 * and its scale grows by 1.5 per second. It destroys itself after 2 seconds, at about scale 3.
 * Anything tagged as a building, citizen or spaceship that it touches is destroyed or killed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OverloadControl : MonoBehaviour
{
    public float expand;
    public float startOffset = 1;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        this.expand = (this.expand + UnityEngine.Time.deltaTime);
        float scale = (this.expand * 1.5f);
        // Zeroing localPosition every frame holds the volume at the parent's origin.
        this.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
        this.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
        if (this.expand > 2)
            UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Each tag is checked on its own, and the string "Stompster" is passed to DestroyBuilding and
    /// Die. For spaceships, SpaceshipControl is looked up on the parent of the tagged collider.
    /// </summary>
    public virtual void OnTriggerEnter(UnityEngine.Collider c)
    {
        if (c.transform.tag == "Building")
            ((BuildingStats)c.transform.GetComponent(typeof(BuildingStats))).DestroyBuilding("Stompster");
        if (c.transform.tag == "Citizen")
            ((PeopleAI)c.transform.GetComponent(typeof(PeopleAI))).Die("Stompster");
        if (c.transform.tag == "Spaceship")
            ((SpaceshipControl)c.transform.parent.GetComponent(typeof(SpaceshipControl))).DestroyShip();
    }
}
