/*
 * Moves this object through a CharacterController on the same object, using the Horizontal and
 * Vertical input axes and adding gravity. The Horizontal axis also turns the object about y.
 */
using System;
using UnityEngine;

[System.Serializable]
public class characterControl : MonoBehaviour
{
    public float speed = 1600;
    public float jumpSpeed = 8;
    public float turnSpeed = 10;
    public float gravity = 10;
    public bool controlable = true;
    private UnityEngine.Vector3 moveDirection = UnityEngine.Vector3.zero;

    public virtual void Update()
    {
        CharacterController     controller      = (CharacterController) this.GetComponent(typeof(CharacterController));
        // Input is read only while grounded; in the air, the horizontal velocity from the last
        // grounded frame carries on. The vector is built in local space, turned into world space
        // and then scaled, so full Vertical input moves 1600 units per second forward.
        if (controller.isGrounded)
        {
            this.moveDirection  = new UnityEngine.Vector3(UnityEngine.Input.GetAxis("Horizontal"), 0, UnityEngine.Input.GetAxis("Vertical"));
            this.moveDirection  = this.transform.TransformDirection(this.moveDirection);
            this.moveDirection  *= this.speed;
        }

        // Downward velocity grows by gravity each second and goes back to zero on the next
        // grounded frame, when the vector is rebuilt with y at 0.
        this.moveDirection.y = (this.moveDirection.y - (this.gravity * Time.deltaTime));

        // When controlable is false, gravity keeps building up but neither Move nor the turn is
        // applied.
        if (this.controlable)
        {
            controller.Move((this.moveDirection * Time.deltaTime));
            this.transform.Rotate(0, (UnityEngine.Input.GetAxis("Horizontal") * this.turnSpeed * Time.deltaTime), 0);
        }
    }
}
