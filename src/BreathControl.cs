/*
 * Drives a fire-breath attack from the space key and an overload gauge drawn in the top-right
 * corner. Update first moves the gauge pointer through OverloadControl. It then either refills the
 * gauge during an overload, or drains it and runs the breathState steps. Key down sets 1, and the
 * next frame blends the Fire animation and moves to 2. State 2 calls DrawBreath every frame, and
 * key up sets 3, which stops the sound, particles and line and returns to 0. DrawBreath waits for
 * the animation, then has InitializeBreath aim at the nearest ship, then raycasts each frame to
 * hit what the breath touches.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(LineRenderer))]
public class BreathControl : MonoBehaviour {
	
	public LineRenderer line;
	public Material lineMaterial;
	public ParticleSystem breathStream;
	public ParticleSystem breathBurst;
	private GameObject breathBall;
	private LineRenderer breathLine;
	
	public GameObject stompster;
	public GameObject body;
	public Transform mixTransform;
	
	public float headOffset;
	
	public int breathState;
	
	/// <summary>
	/// Gauge value, set to 10 in the constructor. Outside an overload it falls 1 per second, and an
	/// overload begins at -5, so an idle character starting at 10 overloads after 15 seconds.
	/// </summary>
	public float overload;
	public bool isOverload;
	public GameObject explosionObject;
	public Texture overloadBack;
	public Rect overloadBackRect;
	public Texture overloadPointer;
	public Rect overloadPointerRect;
	public float pointerY;
	
	//testing stuff, lame!
	public Transform testTransformLook;
	
	public bool breathStarted = false;
	
	public BreathControl () {
		overload = 10f;
	}
	
	public virtual void Start () {
		//not sure why this has to be here, but it is needed to put mixture in idle state
		body.animation["Fire"].AddMixingTransform(mixTransform);
		line = (LineRenderer)GetComponent(typeof(LineRenderer));
		line.SetVertexCount(2);
		line.SetWidth(1f, 5f);
		
		breathBall = GameObject.Find("Line_Breath");
		breathLine = (LineRenderer)breathBall.GetComponent(typeof(LineRenderer));
		
		overloadBackRect = CalculateRectangles(367, 115, Screen.width*0.2f);
		overloadPointerRect = CalculateRectangles(36, 41, overloadBackRect.width*0.1f);
		// The pointer rests on the back's vertical centre. pointerY keeps that rest height so the
		// jitter in OverloadControl is offset from it rather than accumulating.
		overloadPointerRect.y = overloadBackRect.center.y;
		
		pointerY = overloadPointerRect.y;
	}
	
	/// <summary>
	/// Builds a rect widthRatio wide, with height scaled by w/l, placed 1.1 widths from the right
	/// edge and 1.1 heights from the top. With Screen.width 1000 the back gets width 200, height
	/// 115/367*200 ≈ 62.7, x 780 and y ≈ 68.9.
	/// </summary>
	public virtual Rect CalculateRectangles (int l, int w, float widthRatio) {
		int[] t = new int[] { l, w };
		float x = widthRatio;
		float height = (t[1]*1.0f/t[0]*1.0f)*x*1.0f;
		
		return new Rect(Screen.width-x*1.1f, 0+height*1.1f, x, height);
	}
	
	public virtual void OverloadControl () {
		if(overload <= -5) {
			// The isOverload check spawns the explosion, parented to stompster, once per overload
			// rather than every frame the gauge stays at or below -5.
			if(!isOverload) {
				GameObject explosion = (GameObject)Instantiate(explosionObject, stompster.transform.position, stompster.transform.rotation);
				explosion.transform.parent = stompster.transform;
			}
			isOverload = true;
		}
		// Pointer x moves right as overload falls below 10. At 10 it sits 0.28065395 of the width
		// into the back, at 0 at about 0.712, and at -5 at about 0.928.
		overloadPointerRect.x = overloadBackRect.x+overloadBackRect.width*0.28065395f+overloadBackRect.width*(1-0.28065395f)*((10-overload)/10)*0.6f;
		// Each frame the pointer shakes by up to 2% of the back's height around pointerY, but it
		// is held still during an overload.
		if(!isOverload) overloadPointerRect.y = pointerY+Random.Range(-overloadBackRect.height*0.02f, overloadBackRect.height*0.02f);
	}
	
	public virtual void Update () {
		OverloadControl();
		if(isOverload) {
			// During an overload, input is ignored and the gauge refills at 10 per second, so from
			// -5 it reaches 10 after 1.5 s and the overload ends.
			overload+=Time.deltaTime*10;
			if(overload >= 10) isOverload = false;
		}
		else {
			overload-=Time.deltaTime*1;
			
			// CheckInput runs before the switch, so a press and a release in the same frame go
			// straight to state 3.
			CheckInput();
			
			switch ( breathState ) {
				case 0://idle
				break;	
				case 1://input breath
					body.animation.Blend("Fire");
					breathState = 2;
				break;
				case 2://breathing and color character
					// Together with the drain above, breathing raises the gauge by a net 4 per
					// second until it is pinned at 10.
					if(overload < 10) overload+=Time.deltaTime*5;
					else overload = 10;
					DrawBreath();
				break;
				case 3://end breath and color character
					breathStarted = false;
					audio.Stop();
					breathStream.Stop();
					breathBurst.Stop();
					breathLine.enabled = false;
					breathStream.enableEmission = false;
					breathBurst.enableEmission = false;
					breathState = 0;
				break;
			}
		}
	}
	
	/// <summary>
	/// Picks the nearest Spaceship-tagged object, and with none it returns and leaves the rotation
	/// as it was. Within 70 units it faces that ship, which is the same range as DrawBreath's
	/// raycast. Otherwise it resets to local angle 270 about X.
	/// </summary>
	public virtual void FindClosestSpaceship () {
		GameObject[] ss = GameObject.FindGameObjectsWithTag( "Spaceship" );
		if(ss.Length < 1) return;
		
		GameObject bestShip = null;
		float maxDist = 99999;
		for(int i = 0; i < ss.Length; i ++) {
			float dist = Vector3.Distance(ss[i].transform.position, transform.position);
			if(dist < maxDist) {
				maxDist = dist;
				bestShip = ss[i];
			}
		}
		
		if(maxDist <= 70) {
			Vector3 pos = (bestShip.transform.position-transform.position).normalized;
    		Quaternion rotation = Quaternion.LookRotation(pos);
			transform.rotation = rotation;
		}
		else {
			transform.localEulerAngles = new Vector3(270.0f, 0, 0);
		}
	}
	
	public virtual void CheckInput () {
		if(Input.GetKeyDown("space")) {
			breathState = 1;
		}
			
		if(Input.GetKeyUp("space")) {
			breathState = 3;
		}
	}
	
	public virtual void InitializeBreath () {
		breathStarted = true;
		breathStream.Simulate(0.005f, true);
		audio.Play();
		
		breathBall.transform.localPosition = new Vector3(0,0,0);
		breathBall.transform.localEulerAngles = new Vector3(0,270,0);
		
		FindClosestSpaceship();		
		
		breathStream.enableEmission = true;
		breathBurst.enableEmission = true;
		
		breathStream.Play();
	}
	
	public virtual void DrawBreath () {
		if(!breathStarted) {
			
			// The flame starts once the Fire animation is 22% through. breathStarted makes
			// InitializeBreath run once per press until state 3 clears it.
			if(body.animation["Fire"].normalizedTime >= 0.22f) {
				InitializeBreath();
			} 
			
		}
		else {
			headOffset+=Time.deltaTime;
			
			RaycastHit hit;
			// Only layer 9 is tested. The ray runs 70 units along the forward direction that
			// FindClosestSpaceship set when the breath began.
			int layerMask = 1 << 9;
			
			if (Physics.Raycast (transform.position, transform.forward * 1, out hit, 70, layerMask)) {
				Debug.Log(hit.transform.name +"is what is hit.");
				
				// Buildings are destroyed directly. Ships keep SpaceshipControl on the tagged
				// object's parent, and they are damaged on every frame the ray stays on them.
				if(hit.transform.tag == "Building") hit.transform.GetComponent<BuildingStats>().DestroyBuilding("Stompster");
				if(hit.transform.tag == "Spaceship") hit.transform.parent.GetComponent<SpaceshipControl>().DamageShip();
			}
		}
	}
	
	public virtual void Cooldown () {
		
	}
	
	public virtual void OnGUI () {
		GUI.DrawTexture(overloadBackRect, overloadBack);
		GUI.DrawTexture(overloadPointerRect, overloadPointer);
	}
}
