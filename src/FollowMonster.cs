/*
 * Keeps this object five units above the object named Stompster_NewWalk and facing the same way,
 * finding it by name on every use. LateUpdate snaps both position and rotation each frame, and
 * each press of W, A, S or D also starts a Turn coroutine that slerps toward the monster's current
 * rotation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class FollowMonster : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject Monster;

	public virtual void Start()
	{
		transform.rotation = UnityEngine.GameObject.Find("Stompster_NewWalk").transform.rotation;
	}


	public virtual void LateUpdate()
	{
		// Running in LateUpdate sees the monster's position for this frame. The offset is world
		// up, not relative to the monster.
		transform.position = UnityEngine.GameObject.Find("Stompster_NewWalk").transform.position + new UnityEngine.Vector3(0, 5, 0);
		transform.rotation = UnityEngine.GameObject.Find("Stompster_NewWalk").transform.rotation;
	}


	public virtual void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.W) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.S) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D))
		{
			// Each key press starts another Turn, and overlapping ones run side by side.
			StartCoroutine_Auto(Turn());
		}
	}


	public virtual System.Collections.IEnumerator Turn()
	{
		UnityEngine.Quaternion startRotation = transform.rotation;
		float t = 0;
		float transitionDuration = 2;
		while (t < 1)
		{

			// At a time scale of 1, t gains deltaTime/2 per step and reaches 1 after about two
			// seconds; at a time scale of 0, t never grows.
			t += (UnityEngine.Time.deltaTime * (UnityEngine.Time.timeScale / transitionDuration));
			transform.rotation = UnityEngine.Quaternion.Slerp(startRotation, UnityEngine.GameObject.Find("Stompster_NewWalk").transform.rotation, t);
			yield return new UnityEngine.WaitForSeconds(0.001f);
		}
	}
}
