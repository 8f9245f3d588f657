/*
 * Tilts the stompster around a foot from the keyboard. Holding q raises the left hip and swings
 * the body about a ground point under the right foot, and e does the mirror image. Each press
 * creates a Pivot object, parents this transform to it, and turns it 20 degrees per second about
 * Y. Release unparents, destroys the pivot and undoes the hip tilt. Each frame both feet are also
 * set to fixed splayed angles when ground lies below them.
 */
using UnityEngine;

[System.Serializable]
public class StompsterWalkControl : MonoBehaviour {
	
	public GameObject leftHip;
	public GameObject rightHip;
	public GameObject leftFoot;
	public GameObject rightFoot;
	public int locomotionState;
	public Vector3 rotateAroundPoint = new Vector3(0,0,0);
	
	private GameObject rotateObject;
	
	public virtual void Start () {
	
	}
	
	public virtual void FixedUpdate () {

	}

	public virtual void Update () {
		Locomotion();
		Place(rightFoot, 1);
		Place(leftFoot, -1);
	}
	
	/// <summary>
	/// Reads the local rotation as Euler angles, shifts one axis and writes it back. The press and
	/// release calls add and then subtract the same amounts.
	/// </summary>
	private void AddLocalEulerZ (Transform t, float amount) {
		Quaternion rotation = t.localRotation;
		Vector3 angles = rotation.eulerAngles;
		angles.z = angles.z+amount;
		rotation.eulerAngles = angles;
		t.localRotation = rotation;
	}
	
	private void AddLocalEulerX (Transform t, float amount) {
		Quaternion rotation = t.localRotation;
		Vector3 angles = rotation.eulerAngles;
		angles.x = angles.x+amount;
		rotation.eulerAngles = angles;
		t.localRotation = rotation;
	}
	
	public virtual void Locomotion () {
		switch(locomotionState) {
			case 0 :
				if(Input.GetKeyDown("q")) {
					locomotionState = 1;
					AddLocalEulerZ(leftHip.transform, 30);
					// The left hip gets Z +30 and X -30 here, and release in state 1 applies Z -30
					// and X +30.
					AddLocalEulerX(leftHip.transform, -30);
					rotateAroundPoint = LoadRotateAroundPoint(GameObject.Find("stompster_footR_jnt"));
					rotateObject = new GameObject();
					rotateObject.transform.position = rotateAroundPoint;
					rotateObject.name = "Pivot";
					transform.parent = rotateObject.transform;
				}
					
				if(Input.GetKeyDown("e")) {
					locomotionState = 3;
					AddLocalEulerZ(rightHip.transform, 30);
					AddLocalEulerX(rightHip.transform, 30);
					rotateAroundPoint = LoadRotateAroundPoint(GameObject.Find("stompster_footL_jnt"));
					rotateObject = new GameObject();
					rotateObject.transform.position = rotateAroundPoint;
					rotateObject.name = "Pivot";
					transform.parent = rotateObject.transform;
				}
			break;
			case 1 :
				// The parent is the Pivot made on press, so turning it swings the body around the
				// right foot's ground point. The turn is positive Y here and negative Y in state
				// 3.
				transform.parent.Rotate(new Vector3(0,20*Time.deltaTime,0));
				if(Input.GetKeyUp("q")) {
					// The pivot is destroyed on release; a new one is created on every press.
					transform.parent = null;
					Destroy(rotateObject);
					locomotionState = 0;
					AddLocalEulerZ(leftHip.transform, -30);
					AddLocalEulerX(leftHip.transform, -(-30));
				}
			break;
			case 2 :
			break;
			case 3 :
				transform.parent.Rotate(new Vector3(0,-20*Time.deltaTime,0));
				if(Input.GetKeyUp("e")) {
					transform.parent = null;
					Destroy(rotateObject);
					locomotionState = 0;
					AddLocalEulerZ(rightHip.transform, -30);
					AddLocalEulerX(rightHip.transform, -30);
				}
			break;
			case 4 :
				
			break;
		}
	}
	
	/// <summary>
	/// Casts straight down from the joint with unlimited range and returns the hit point. With no
	/// hit, the body's own position becomes the pivot.
	/// </summary>
	public virtual Vector3 LoadRotateAroundPoint (GameObject pnt) {
		RaycastHit hit;
		Vector3 dir = -Vector3.up;
		Vector3 rotateAroundPoint;
			
		if (Physics.Raycast (pnt.transform.position, dir, out hit)) {
			rotateAroundPoint = hit.point;
		}
		else {//fall back if no leg points
			rotateAroundPoint = transform.position;
		}
		
		return rotateAroundPoint;
	}
	
	public virtual void Place (GameObject g, int i) {
		RaycastHit hit;
		Vector3 dir = -Vector3.up;
		
		if(Physics.Raycast(g.transform.position, dir, out hit)) {
			// The right foot gets (0, 20, 10) and the left foot (0, -20, -10). With no ground
			// under a foot, its angle stays as it was.
			g.transform.localEulerAngles = new Vector3(0, i*20, i*10);
		}
	}
}
