/*
 * Runs a timed breath attack with lock-on. The t key picks or drops the nearest suitable ship as
 * currentTarget. Space, when canShoot allows and no breath is running, starts a particle stream
 * and a half-weight Fire animation. While breathing, the object faces currentTarget each frame,
 * and the stream stops after breathingTime seconds, which Start sets to 2. Damage comes from
 * particle collisions.
 */
using UnityEngine;

[System.Serializable]
public class BreathControlV2 : MonoBehaviour {
	
	public ParticleSystem breathStream;
	public bool isBreathing;
	public float breathingTime;
	public float currBreathingTime;
	public GameObject stompster;
	public Transform stompsterMixTransform;
	
	private GameObject currentTarget;
	
	public bool canShoot;
	//also if damaging, call StompsterGriefController.HasDamaged("damageAmount");
	
	public virtual void Start () {
		breathingTime = 2.0f;
	}

	public virtual void Update () {
		if(Input.GetKeyDown("space")) {
			if(!canShoot) return;
			if(!isBreathing) {
				if(currentTarget != null) transform.LookAt(currentTarget.transform);
				else transform.localEulerAngles = new Vector3(0,0,0);
				
				breathStream.Simulate(0.05f, true);
				breathStream.enableEmission = true;
				breathStream.Play();
				gameObject.audio.Play();
				
				isBreathing = true;
			
				// Fire plays on layer 2 at weight 0.5, limited to the mixing transform, so it
				// blends over lower-layer animations at 1.5 times speed.
				stompster.animation["Fire"].speed = 1.5f;
				stompster.animation["Fire"].AddMixingTransform(stompsterMixTransform);
				stompster.animation["Fire"].layer = 2;
				stompster.animation["Fire"].weight = 0.5f;
				stompster.animation.Play("Fire");
			}
		}
		
		if(Input.GetKeyDown("t")) {
			GameObject oldTarget = currentTarget;
			FindClosestSpaceship();
			if(currentTarget != null) {
				// Pressing t when the same ship is still the best pick drops the lock. If no ship
				// is tagged, FindClosestSpaceship returns early, currentTarget stays the same, and
				// so it is dropped as well.
				if(oldTarget == currentTarget) {
					currentTarget.transform.parent.GetComponent<SpaceshipControl>().IsTarget(false);
					currentTarget = null;
				}
				else currentTarget.transform.parent.GetComponent<SpaceshipControl>().IsTarget(true);
			}
		}
		
		if(isBreathing) {
			if(currentTarget != null) transform.LookAt(currentTarget.transform);
			else transform.localEulerAngles = new Vector3(0,0,0);
			
			currBreathingTime+=Time.deltaTime;
			if(currBreathingTime >= breathingTime) {
				breathStream.Stop();
				breathStream.enableEmission = false;
				isBreathing = false;
				currBreathingTime = 0;
			}
		}
	}
	
	public virtual void FindClosestSpaceship () {
		GameObject[] ss = GameObject.FindGameObjectsWithTag( "Spaceship" );
		if(ss.Length < 1) return;
		
		GameObject bestShip = null;
		float maxDist = 9999;
		for(int i = 0; i < ss.Length; i ++) {
			// Every ship's marker is cleared first, so at most the newly chosen ship gets
			// IsTarget(true) back in Update.
			ss[i].transform.parent.GetComponent<SpaceshipControl>().IsTarget(false);
			
			float dist = Vector3.Distance(ss[i].transform.position, transform.position);
			if(dist < maxDist) {
				maxDist = dist;
				bestShip = ss[i];
			}
		}
				
		// A target must be within 100 units of this object and less than 70 degrees off the
		// stompster's forward direction. Otherwise the lock is cleared.
		if(maxDist <= 100) {
			Vector3 vec = bestShip.transform.position - stompster.transform.position;
			Vector3 forward = stompster.transform.forward;
	        float ang = Vector3.Angle(vec, forward);
	        
	        if(ang < 70.0f) {
			currentTarget = bestShip;
	        }
	        else {
	        	currentTarget = null;
	        }
		}
		else {
			currentTarget = null;
		}
	}
	
	/// <summary>
	/// Spaceship hits go to SpaceshipControl on the tagged object's parent, and buildings are
	/// destroyed on contact.
	/// </summary>
	public virtual void OnParticleCollision (GameObject other) {
		switch(other.tag) {
			case "Spaceship":
				other.transform.parent.GetComponent<SpaceshipControl>().DamageShip();
			break;
			case "Building" :
				Debug.Log("it's a building");
				other.transform.GetComponent<BuildingStats>().DestroyBuilding("Stompster");
			break;
		}
	}
}
