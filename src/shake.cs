/*
 * Shake() arms a countdown; each LateUpdate first removes the previous frame's random x/y offset,
 * then adds a fresh one while time remains, so the jitter never builds up in the resting position.
 */
using UnityEngine;

[System.Serializable]
public class shake : MonoBehaviour {
	
	public float shakeTime = 0.3f;
	public float shakeAmount = 0.2f;
	
	private float timeLeft;
	private Vector3 offset;
	private Vector3 shakenPosition;
	
	public virtual void Shake () {
		timeLeft = shakeTime;
	}
	
	public virtual void LateUpdate () {
		// The last offset is taken back unless something else has moved the camera since.
		if(transform.position == shakenPosition) transform.position = transform.position - offset;
		offset = Vector3.zero;
		if(timeLeft > 0) {
			timeLeft-=Time.deltaTime;
			offset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			transform.position = transform.position + offset;
		}
		// Remembered so the next frame can tell whether another script moved the transform after
		// this offset.
		shakenPosition = transform.position;
	}
}
