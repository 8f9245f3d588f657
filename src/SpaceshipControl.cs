/*
 * Runs a UFO as a state machine held in spaceshipState: 0 wanders, 1 flies to a citizen, 2 lifts
 * it, 3 holds still, and 4 destroys the ship. A Citizen entering the ship's trigger while it
 * wanders becomes the target. MoveTo hands off to BeginAbduction within two horizontal units,
 * Abduct raises the citizen, and the citizen's own collision calls FinishAbduction. DamageShip
 * costs health, releases any held citizen and starts a short dash toward a random escape point; at
 * zero health the ship explodes. Independently, a frame counter toggles the laser, and OnGUI draws
 * a reticule while targeted.
 */
using System;

[Serializable]
public class SpaceshipControl : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Values 0 to 4 are handled by MovementController; state 3 returns immediately, freezing the
    /// ship in place.
    /// </summary>
    public int spaceshipState;
    public bool hasDied;

    public int health = 3;
    public float hitCooldown = 1.0f;
    public bool hasHit;

    public float reset;
    public float speed = 1.0f;

    private UnityEngine.GameObject currTarget;
    public UnityEngine.Transform spaceshipBody;

    public UnityEngine.GameObject spaceshipBeam;
    private UnityEngine.GameObject myBeam;

    public UnityEngine.GameObject reticule;

    public bool isTarget;

    public UnityEngine.ParticleSystem sparkParticles;

    public UnityEngine.GameObject spaceshipBomb;
    public UnityEngine.GameObject spaceshipLaser;
    /// <summary>
    /// Because of the int cast in Update, this counts frames rather than seconds. Start sets it to
    /// 100, each toggle to 60, and damage to 20.
    /// </summary>
    public int laserTimer = 60;
    public bool canShoot = true;

    public UnityEngine.Camera cameraObj;


    //GUI Stuff

    public UnityEngine.Rect reticuleRect;
    public float reticuleWidth = 60.0f;

    private UnityEngine.Texture reticuleTexture;

    private UnityEngine.GameObject explosion;

    /// <summary>
    /// Escape points are collected once in Start. With none tagged "ufoEscape", the random index 0
    /// in DamageShip is out of range.
    /// </summary>
    private UnityEngine.GameObject[] escapePoints;
    private UnityEngine.GameObject currentEscapePoint;
    /// <summary>
    /// escapeTimer counts frames: an escape lasts 15 frames of movement at 100 units per second.
    /// </summary>
    private int escapeTimer = 15;
    private bool escaping;
    public UnityEngine.GameObject escapeParticles;

    //-----------------------------------

    public virtual void Start()
    {
        explosion = (UnityEngine.GameObject)UnityEngine.Resources.Load("spaceshipExplosion", typeof(UnityEngine.GameObject));

        reticuleTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("reticuleTest", typeof(UnityEngine.Texture));
        // The object tagged camera1 must carry the Camera used for the reticule, plus the
        // CityController and TickerControlV2 this class calls.
        cameraObj = UnityEngine.GameObject.FindGameObjectWithTag("camera1").camera;

        ((CityController)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(CityController))).AddShip();

        reticule.SetActive(false);
        spaceshipLaser.SetActive(false);
        // The first laser toggle comes after 100 frames instead of the usual 60.
        laserTimer = 100;

        escapePoints = UnityEngine.GameObject.FindGameObjectsWithTag("ufoEscape");
    }

    public virtual void Update()
    {
        if (isTarget)
        {
            // Reticule width is 60% of screen width, scaled by how far below the top the ship
            // appears. On a 1000×800 screen, a ship at screen y 200 gives 600 × 600/800 = 450 px.
            UnityEngine.Vector3 reticlePos = cameraObj.WorldToScreenPoint(spaceshipBody.position);
            reticuleWidth = UnityEngine.Mathf.Clamp((UnityEngine.Screen.width * 0.6f) * ((UnityEngine.Screen.height - reticlePos.y) / UnityEngine.Screen.height), 0, UnityEngine.Screen.width * 0.6f);

            // WorldToScreenPoint measures y from the bottom while GUI rects measure from the top,
            // so y is flipped; the rect is centred on the ship.
            reticuleRect = new UnityEngine.Rect(reticlePos.x - (reticuleWidth / 2), UnityEngine.Screen.height - reticlePos.y - (reticuleWidth / 2), reticuleWidth, reticuleWidth);

        }

        if (!hasDied)
        {
            MovementController();
        }

        // After a hit, a one-second window blocks further health loss in DamageShip; when it ends,
        // the sparks stop and the window resets.
        if (hasHit)
        {
            hitCooldown -= UnityEngine.Time.deltaTime;
            if (!(hitCooldown > 0))
            {
                hasHit = false;
                hitCooldown = 1.0f;
                sparkParticles.enableEmission = false;
                sparkParticles.Stop();
            }
        }

        if (canShoot)
        {
            // Truncation drops one per frame while deltaTime is under 1; for example, 60 - 0.016 =
            // 59.984 becomes 59. The laser therefore flips on or off every 60 frames.
            laserTimer = (int)(laserTimer - UnityEngine.Time.deltaTime);
            if (laserTimer <= 0)
            {
                spaceshipLaser.SetActive(!spaceshipLaser.activeSelf);
                laserTimer = 60;
            }
        }

        // The dash waits until the Impact clip finishes, then moves toward the chosen escape point
        // for 15 frames before hiding the trail particles.
        if (escaping && (spaceshipBody.animation.IsPlaying("Impact") == false))
        {
            if(escapeParticles.activeSelf == false)
            {
                escapeParticles.SetActive(true);
            }
            transform.position = UnityEngine.Vector3.MoveTowards(transform.position, currentEscapePoint.transform.position, UnityEngine.Time.deltaTime * 100);
            escapeTimer--;
            if (escapeTimer <= 0)
            {
                escaping = false;
                escapeTimer = 15;
                escapeParticles.SetActive(false);
                ((UnityEngine.ParticleSystem)escapeParticles.GetComponent(typeof(UnityEngine.ParticleSystem))).Simulate(0.05f, true);
            }
        }
    }

    public virtual void IsTarget(bool b)
    {
        isTarget = b;
    }

    public virtual void MovementController()
    {
        // Playing Idle throws if the body has no Animation component; the exception is only logged
        // so movement still runs.
        try
        {
            if (!hasHit)
            {
                spaceshipBody.animation.Play("Idle");
            }
        }
        catch (Exception)
        {
            UnityEngine.Debug.Log("Spaceship has no animator");
        }

        if (spaceshipState == 0)
        {
            Wander();
        }
        else if (spaceshipState == 1)
        {
            // A destroyed target tests false as a Unity object, so the ship falls back to
            // wandering.
            if (currTarget)
            {
                MoveTo(currTarget.transform);
            }
            else
            {
                spaceshipState = 0;
            }
        }
        else if (spaceshipState == 2)
        {
            if (currTarget)
            {
                Abduct(currTarget.transform);
            }
            else
            {
                // Losing the target mid-lift also removes the beam spawned by BeginAbduction.
                spaceshipState = 0;
                UnityEngine.Object.Destroy(myBeam);
            }
        }
        else if (spaceshipState == 3)
        {
            return;
        }
        else if (spaceshipState == 4)
        {
            hasDied = true;
            DestroyShip();
        }
    }

    public virtual void Wander()
    {
        // The ship turns 90 to 270 degrees every five seconds and otherwise drifts forward at
        // speed units per second.
        reset = reset - UnityEngine.Time.deltaTime;
        if (reset <= 0)
        {
            UnityEngine.Vector3 euler = transform.eulerAngles;
            euler.y = transform.eulerAngles.y + UnityEngine.Random.Range(90.0f, 270.0f);
            transform.eulerAngles = euler;
            reset = 5.0f;
        }
        transform.position = transform.position + transform.forward * speed * UnityEngine.Time.deltaTime;
    }

    public virtual void MoveTo(UnityEngine.Transform target)
    {
        UnityEngine.Vector3 dirToTarget = target.position - transform.position;
        // The step is the full 3D unit direction times speed with y then dropped, unscaled by
        // deltaTime. It shrinks the higher the ship sits above the target, and arrival is judged
        // on x and z only.
        UnityEngine.Vector3 moveDir = dirToTarget.normalized * speed;
        moveDir.y = 0;
        transform.position = transform.position + moveDir;

        UnityEngine.Vector3 targetPos = target.position;
        targetPos.y = 0;
        UnityEngine.Vector3 thisPos = transform.position;
        thisPos.y = 0;

        if (UnityEngine.Vector3.Distance(targetPos, thisPos) < 2)
        {
            BeginAbduction(target);
        }
    }

    public virtual void DamageShip()
    {
        // Health only drops outside the hit cooldown; a new escape point is rolled at the same
        // time.
        if (!hasHit)
        {
            health--;
            currentEscapePoint = escapePoints[UnityEngine.Random.Range(0, escapePoints.Length)];
        }

        // At zero health, an explosion is spawned at the body and removed after five seconds, and
        // the ship is destroyed.
        if (health <= 0)
        {
            UnityEngine.Object.Destroy((UnityEngine.GameObject)UnityEngine.Object.Instantiate(explosion, spaceshipBody.transform.position, UnityEngine.Quaternion.identity), 5);
            DestroyShip();

            ((TickerControlV2)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(TickerControlV2))).SetState("ProStompster");
        }
        else
        {
            ((TickerControlV2)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(TickerControlV2))).SetState("Spaceship");
        }
        // Code below still runs after DestroyShip, since Unity only removes destroyed objects at
        // the end of the frame.
        hasHit = true;
        spaceshipBody.animation.Play("Impact");
        // A held citizen is dropped back to its ground height and the beam removed. Clearing the
        // state and target stops Abduct from lifting it again.
        if (currTarget)
        {
            canShoot = true;
            ((PeopleAI)currTarget.GetComponent(typeof(PeopleAI))).Saved();
            UnityEngine.Object.Destroy(myBeam);
            // Back to wandering without a target, or Abduct would go on lifting the saved citizen.
            spaceshipState = 0;
            currTarget = null;
        }
        // This starts the escape dash, hides the laser, and lets it return after 20 frames.
        escaping = true;
        sparkParticles.enableEmission = true;
        sparkParticles.Play();
        spaceshipLaser.SetActive(false);
        laserTimer = 20;
    }

    public virtual void DestroyShip()
    {
        hasDied = true;
        // A dying ship releases its citizen first, then unregisters from CityController.
        if (currTarget)
        {
            ((PeopleAI)currTarget.GetComponent(typeof(PeopleAI))).Saved();
            UnityEngine.Object.Destroy(myBeam);
        }
        ((CityController)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(CityController))).RemoveShip();
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void BeginAbduction(UnityEngine.Transform target)
    {
        // No shooting while abducting, and with state 2, OnTriggerEnter ignores other citizens.
        canShoot = false;

        spaceshipState = 2;
        ((PeopleAI)target.gameObject.GetComponent(typeof(PeopleAI))).isAbducted = true;

        // The citizen is snapped to the ship's x and z so it rises straight up beneath it; the
        // beam spawns 10 units above the ship.
        UnityEngine.Vector3 position = target.position;
        position.x = transform.position.x;
        target.position = position;

        position = target.position;
        position.z = transform.position.z;
        target.position = position;

        myBeam = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(spaceshipBeam, transform.position + new UnityEngine.Vector3(0, 10, 0), UnityEngine.Quaternion.identity);
    }

    public virtual void Abduct(UnityEngine.Transform target)
    {
        UnityEngine.Vector3 position = target.position;
        // The citizen rises 0.5 units per second until it reaches the ship's collider, where
        // PeopleAI calls FinishAbduction.
        position.y = target.position.y + 0.5f * UnityEngine.Time.deltaTime;
        target.position = position;
    }

    /// <summary>
    /// Drops the citizen and returns to wandering, but leaves currTarget set.
    /// </summary>
    public virtual void CancelAbduction(UnityEngine.Transform target)
    {
        ((PeopleAI)target.gameObject.GetComponent(typeof(PeopleAI))).Saved();
        UnityEngine.Object.Destroy(myBeam);
        spaceshipState = 0;
    }

    public virtual void FinishAbduction()
    {
        spaceshipState = 0;
        UnityEngine.Object.Destroy(myBeam);
        canShoot = true;
    }

    public virtual void OnTriggerEnter(UnityEngine.Collider c)
    {

        // Only a wandering ship picks a target, and not while its laser is showing.
        if (spaceshipState != 0)
        {
            return;
        }

        if (c.gameObject.tag == "Citizen")
        {
            if (!spaceshipLaser.activeSelf)
            {
                spaceshipState = 1;
                currTarget = c.gameObject;
            }
        }
    }

    public virtual void OnGUI()
    {
        if (isTarget)
        {
            // GUI elements with lower depth draw on top of those with higher depth.
            UnityEngine.GUI.depth = 2;
            UnityEngine.GUI.DrawTexture(reticuleRect, reticuleTexture);
        }
    }

    public virtual void Escape()
    {
    }
}
