/*
 * Turns ground contacts of a foot trigger into stomps. After the first Ground entry, each entry
 * made while the ThirdPersonController is moving spawns smoke, plays the Footstep sound and sets
 * isStomping. Leaving the ground or standing still clears the flag.
 */
using UnityEngine;

[System.Serializable]
public class FootStompControl : MonoBehaviour {
	
	public GameObject smokeEffect;
	public ThirdPersonController stompsterController;
	public bool start;
	private GameObject footSound;
	
	public shake shakeCamera;
	
	// Use this for initialization
	public virtual void Start () {
		footSound = GameObject.Find("Footstep");
		shakeCamera = GameObject.FindGameObjectWithTag("camera1").GetComponent<shake>();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(stompsterController.isStomping && !stompsterController.IsMoving()) stompsterController.isStomping = false;
	}
	
	public virtual void OnTriggerEnter (Collider c) {
		switch (c.transform.tag) {
			case "Ground" :
				// The first ground contact only arms start, so the initial landing makes no smoke
				// or sound.
				if(!start) start = true;
				else {
					if(stompsterController.IsMoving()) {
						Instantiate(smokeEffect, transform.position, Quaternion.Euler(-90,0,0) );
						stompsterController.isStomping = true;
						footSound.audio.Play();
					}
					else {
						stompsterController.isStomping = false;
					}
				}
			break;
		}
	}
	
	public virtual void OnTriggerExit (Collider c) {
		switch(c.transform.tag) {
			case "Ground" : 
				stompsterController.isStomping = false;
			break;
		}
	}
}
