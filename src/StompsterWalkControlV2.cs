/*
 * Drives the player's monster from the keyboard through the locomotionState machine, where only
 * state 0 reads new key presses. Q or E takes a step: a temporary "Pivot" object is placed at the
 * planted foot, the monster is parented to it, and the pivot is rotated while the walk clip plays.
 * W runs forward for one length of the Turn clip; D and A turn in place while held. When a step
 * ends, the pivot is removed, the footstep sound plays, the camera shakes and smoke appears at the
 * landing foot. Place and LoadRotateAroundPoint find the ground by casting a ray straight down.
 */
using System;

[Serializable]
public class StompsterWalkControlV2 : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject body;
    public UnityEngine.GameObject leftFoot;
    public UnityEngine.GameObject rightFoot;
    /// <summary>
    /// States 0, 1, 3, 6, 7 and 8 act; state 5 is entered from the run, and 2 and 4 do nothing.
    /// </summary>
    public int locomotionState = 0;

    private UnityEngine.GameObject rotateObject;

    public float speed = 3.0f;
    public float heightOffset;
    public UnityEngine.GameObject smoke;

    public bool leftRightRun;
    public float holdTime;

    private float runTime = 6.0f;
    public float runRotation;

    public virtual void Start()
    {
        // The body needs a legacy Animation with a "Turn" clip, or Start throws.
        runTime = body.animation["Turn"].length;
    }
    public virtual void FixedUpdate()
    {
    }

    public virtual void Update()
    {
        Locomotion();
    }

    //Main Locomotion Logic
    public virtual void Locomotion()
    {
        int state = locomotionState;
        if (state == 0)
        {
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Q))
            {
                // A left step pivots on the right foot. Parenting the monster to the pivot makes
                // rotating the pivot swing the whole body around that foot.
                locomotionState = 1;

                body.animation.Play("Walk_L");
                UnityEngine.GameObject pivot = new UnityEngine.GameObject();
                pivot.transform.position = rightFoot.transform.position;
                pivot.name = "Pivot";
                rotateObject = pivot;
                transform.parent = rotateObject.transform;

            }
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.E))
            {

                body.animation.Play("Walk_R");
                locomotionState = 3;

                UnityEngine.GameObject pivot = new UnityEngine.GameObject();
                pivot.transform.position = leftFoot.transform.position;
                pivot.name = "Pivot";
                rotateObject = pivot;
                transform.parent = rotateObject.transform;
            }
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.W))
            {
                // A run lasts one length of the Turn clip, counted down in state 6.
                runRotation = transform.eulerAngles.y;

                locomotionState = 6;
                runTime = body.animation["Turn"].length;
            }
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D))
            {
                locomotionState = 7;
            }
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A))
            {
                locomotionState = 8;
            }
        }
        else if (state == 1)
        {
            // The pivot turns at 50 degrees per second while a walk clip is enabled; the step ends
            // as soon as neither is.
            if (body.animation["Walk_L"].enabled || body.animation["Walk_R"].enabled)
            {
                rotateObject.transform.Rotate(new UnityEngine.Vector3(0, 50 * UnityEngine.Time.deltaTime, 0));
            }
            else
            {
                // An object named "Footstep" with an AudioSource must exist in the scene.
                UnityEngine.GameObject.Find("Footstep").audio.Play();
                ((shake)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(shake))).Shake();
                locomotionState = 0;
                // The monster is unparented before the pivot is destroyed, because destroying a
                // parent also destroys its children.
                UnityEngine.GameObject pivotObject = rotateObject;
                rotateObject = null;
                transform.parent = null;
                UnityEngine.Object.Destroy(pivotObject);

                UnityEngine.GameObject smokeObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(smoke, leftFoot.transform.position, UnityEngine.Quaternion.identity);
                // The smoke is parented to the foot so it follows the foot, with its local
                // rotation zeroed.
                smokeObj.transform.parent = leftFoot.transform;
                smokeObj.transform.localEulerAngles = new UnityEngine.Vector3(0, 0, 0);
            }
        }
        else if (state == 2)
        {
        }
        else if (state == 3)
        {
            // A right step checks whether any clip is playing and swings the body the other way,
            // at -50 degrees per second.
            if (body.animation.isPlaying)
            {
                rotateObject.transform.Rotate(new UnityEngine.Vector3(0, -50 * UnityEngine.Time.deltaTime, 0));
            }
            else
            {
                UnityEngine.GameObject.Find("Footstep").audio.Play();
                ((shake)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(shake))).Shake();
                locomotionState = 0;
                UnityEngine.GameObject pivotObject = rotateObject;
                rotateObject = null;
                transform.parent = null;
                UnityEngine.Object.Destroy(pivotObject);

                UnityEngine.GameObject smokeObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(smoke, rightFoot.transform.position, UnityEngine.Quaternion.identity);
                smokeObj.transform.parent = rightFoot.transform;
                smokeObj.transform.localEulerAngles = new UnityEngine.Vector3(0, 0, 0);
            }
        }
        else if (state == 4)
        {
        }
        else if (state == 5)
        {
            if (!UnityEngine.GameObject.Find("Ragdoll"))
            {
            }
        }
        else if (state == 6)
        {
            // When runTime runs out, the run ends and holdTime is cleared.
            runTime -= UnityEngine.Time.deltaTime;
            if (!(runTime > 0))
            {
                locomotionState = 0;
                holdTime = 0;
            }
            else
            {
                // A holdTime of 2.5 or more switches to state 5 instead.
                if (holdTime >= 2.5f)
                {
                    locomotionState = 5;
                    holdTime = 0;
                }

                if (body.animation.isPlaying == true)
                {
                    // Forward motion begins only after 21% of the Turn clip, at six times speed; a
                    // speed of 3 gives 18 units per second.
                    if (body.animation["Turn"].normalizedTime >= 0.21f)
                    {
                        transform.position = transform.position + transform.forward * speed * 6 * UnityEngine.Time.deltaTime;
                    }
                }
                else
                {
                    // Whenever the clip stops during a run, it restarts with a footstep sound, and
                    // leftRightRun flips on each cycle.
                    body.animation.Play("Turn");
                    UnityEngine.GameObject.Find("Footstep").audio.Play();
                    leftRightRun = !leftRightRun;
                }
            }
        }
        else if (state == 7)
        {
            // Calling Play on the clip that is already playing keeps it going; the body turns 50
            // degrees per second until D is released.
            body.animation.Play("Turn");

            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.y = transform.eulerAngles.y + 50 * UnityEngine.Time.deltaTime;
            transform.eulerAngles = angles;

            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.D))
            {
                locomotionState = 0;
            }

        }
        else if (state == 8)
        {
            // This mirrors state 7, turning the other way until A is released.
            body.animation.Play("Turn");

            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.y = transform.eulerAngles.y - 50 * UnityEngine.Time.deltaTime;
            transform.eulerAngles = angles;

            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.A))
            {
                locomotionState = 0;
            }
        }
    }

    public virtual void PlaceMonster()
    {
    }

    public virtual void Place(UnityEngine.GameObject g)
    {
        UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
        float groundPos = 0;

        // The ray is cast from g, but this monster is the one moved. The first hit fixes
        // heightOffset to the current gap so later calls keep that clearance; a miss uses ground
        // height 0.
        if (UnityEngine.Physics.Raycast(g.transform.position, new UnityEngine.Vector3(0, -1, 0), out hit))
        {
            groundPos = hit.point.y;
            if (heightOffset == 0)
            {
                heightOffset = UnityEngine.Mathf.Abs(transform.position.y - hit.point.y);
            }
        }
        else
        {
            groundPos = 0;
        }
        UnityEngine.Vector3 position = gameObject.transform.position;
        position.y = groundPos + heightOffset;
        gameObject.transform.position = position;
    }

    //Where to camera will revolve around when walking.
    public virtual UnityEngine.Vector3 LoadRotateAroundPoint(UnityEngine.GameObject pnt)
    {
        UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
        UnityEngine.Vector3 rayPos = default(UnityEngine.Vector3);
        int layer_mask = 9;

        // This returns the ground point below pnt, or the monster's own position if the ray
        // misses.
        if (UnityEngine.Physics.Raycast(pnt.transform.position, new UnityEngine.Vector3(0, -1, 0), out hit, layer_mask))
        {
            rayPos = hit.point;
        }
        else
        {
            rayPos = transform.position;
        }
        return rayPos;
    }
}
