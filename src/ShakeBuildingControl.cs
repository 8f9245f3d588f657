/*
 * Lives for one second on the Ignore Raycast layer, crossfading the Shake clip on each Building it
 * touches that still has health above zero and has such a clip.
 */
using System;

[System.Serializable]
public class ShakeBuildingControl : UnityEngine.MonoBehaviour
{
	public virtual void  Start()
	{
		gameObject.layer = UnityEngine.LayerMask.NameToLayer("Ignore Raycast");
		UnityEngine.Object.Destroy(gameObject, 1);
	}


	public virtual void  Update()
	{
	}


	public virtual void  OnTriggerEnter(UnityEngine.Collider c)
	{
		if (c.gameObject.tag == "Building")
		{
			if (((BuildingStats) c.gameObject.GetComponent(typeof(BuildingStats))).health <= 0)
			{
				return ;
			}
			if (c.gameObject.animation["Shake"])
			{
				c.gameObject.animation.CrossFade("Shake");
			}
		}
	}
}
