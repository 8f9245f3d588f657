using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class ThirdPersonController : MonoBehaviour {
	
	public AnimationClip walkAnimation;
	public AnimationClip idleAnimation;
	public float walkMaxAnimationSpeed = 0.75f;
	public float trotMaxAnimationSpeed = 1.0f;
	
	public float walkSpeed = 4.0f;
	public float runSpeed = 10.0f;
	public float rotateSpeed = 90.0f;
	public float gravity = 20.0f;
	
	//set by StompsterGriefController while a grief reaction plays
	public bool griefControl;
	//set by FootStompControl while a foot lands
	public bool isStomping;
	
	private float moveSpeed;
	
	public virtual void Update () {
		moveSpeed = 0;
		if(griefControl) return;
		
		// A and D rotate, W moves forward, shift runs.
		transform.Rotate(0, Input.GetAxis("Horizontal")*rotateSpeed*Time.deltaTime, 0);
		bool running = Input.GetKey("left shift") || Input.GetKey("right shift");
		moveSpeed = Input.GetAxis("Vertical")*(running ? runSpeed : walkSpeed);
		
		CharacterController controller = GetComponent<CharacterController>();
		controller.Move(transform.forward*moveSpeed*Time.deltaTime - Vector3.up*gravity*Time.deltaTime);
		
		if(IsMoving()) {
			animation[walkAnimation.name].speed = Mathf.Clamp(Mathf.Abs(moveSpeed), 0, running ? trotMaxAnimationSpeed : walkMaxAnimationSpeed);
			animation.CrossFade(walkAnimation.name);
		}
		else animation.CrossFade(idleAnimation.name);
	}
	
	public virtual bool IsMoving () {
		return Mathf.Abs(moveSpeed) > 0.1f;
	}
}
