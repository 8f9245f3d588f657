/*
 * Keeps this object aimed at the nearest object tagged "Spaceship" and picks a new target only
 * after the current one is destroyed. Start counts the ships and picks a first target, and
 * LateUpdate repeats both steps whenever the target reference becomes null. When no ship is found
 * within range, the object's child mesh renderers are switched off.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PointToSpaceshipController : MonoBehaviour
{
    private UnityEngine.Transform target;
    public int remainingTargets;

    public virtual void Start()
    {
        this.CountTargets();
        this.target = this.SetTarget();
    }

    /// <summary>
    /// Running in LateUpdate sets the aim after every Update call of the frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (this.remainingTargets > 0)
        {
            // A destroyed target compares equal to null under Unity's object comparison, and that
            // triggers a recount and a new search.
            if (this.target == null)
            {
                this.CountTargets();
                this.target = this.SetTarget();
            }

            this.transform.LookAt(this.target);
        }
    }

    public virtual void CountTargets()
    {
        try
        {
            this.remainingTargets = UnityEngine.GameObject.FindGameObjectsWithTag("Spaceship").Length;
        }
        catch (Exception)
        {
            this.remainingTargets = 0;
        }
    }

    /// <summary>
    /// Only ships within 1000 units qualify. Because the test is &lt;=, a later ship at an equal
    /// distance replaces an earlier one. If no ship qualifies, every child MeshRenderer is disabled
    /// and null is returned.
    /// </summary>
    public virtual UnityEngine.Transform SetTarget()
    {
        float closestDistance = 1000;
        UnityEngine.GameObject t = null;
        if (this.remainingTargets > 0)
        {
            var targets = UnityEngine.GameObject.FindGameObjectsWithTag("Spaceship");
            for (int i = 0; i < targets.Length; i++)
            {
                float currentDist = UnityEngine.Vector3.Distance(this.transform.position, targets[i].transform.position);
                if (currentDist <= closestDistance)
                {
                    t = targets[i];
                    closestDistance = currentDist;
                }
            }
        }

        UnityEngine.Transform    result;
        if (t == null)
        {
            int j = 0;
            int count = this.GetComponentsInChildren(typeof(UnityEngine.MeshRenderer)).Length;
            for (; j < count; j++)
                ((UnityEngine.Renderer)this.GetComponentsInChildren(typeof(UnityEngine.MeshRenderer))[j]).enabled = false;
            result = null;
        }
        else
            result = t.transform;

        return result;
    }
}
