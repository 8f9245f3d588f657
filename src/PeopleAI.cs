/*
 * Runs a citizen that wanders the ground at a random heading and speed and turns away from
 * whatever it bumps into. Awake picks the heading and speed, and Start applies the heading and
 * snaps the citizen to the ground, recording that height. A spaceship sets isAbducted to stop
 * wandering while it lifts the citizen; Saved drops the citizen back to the recorded height.
 * Touching an object tagged "Spaceship" tells the ship its abduction is finished, then reports the
 * death to CityController and destroys the citizen.
 */
using System;

[Serializable]
public class PeopleAI : UnityEngine.MonoBehaviour
{
    public int direction;
    public float dirChangeTimer;
    public float groundY;
    public float speed;
    public float speedChangeTimer;
    public bool isAbducted;

    public virtual void Awake()
    {
        // Integer Range excludes the maximum, so heading is a whole degree from 0 to 359 and speed
        // is 5 to 9 units per second.
        direction = UnityEngine.Random.Range(0, 360);
        speed = UnityEngine.Random.Range(5, 10);
    }

    public virtual void Start()
    {
        UnityEngine.Vector3 angles = transform.eulerAngles;
        angles.y = direction;
        transform.eulerAngles = angles;

        dirChangeTimer = UnityEngine.Random.Range(2.0f, 5.0f);

        // The ground height is stored before any abduction lifts the citizen, so Saved can restore
        // it later.
        FindGround();

        ((UnityEngine.AudioSource)GetComponent(typeof(UnityEngine.AudioSource))).pitch = 0.7f * UnityEngine.Random.Range(1.0f, 2.0f);
    }

    public virtual void Update()
    {
        // While abducted, SpaceshipControl.Abduct raises the citizen; wandering would drag it
        // sideways out from under the ship.
        if (isAbducted == false)
        {
            Wander();
        }
    }

    public virtual void Saved()
    {
        ((TickerControlV2)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(TickerControlV2))).SetState("ProStompster");
        UnityEngine.Vector3 position = transform.position;
        // Only height is restored; x and z stay where the ship centred the citizen.
        position.y = this.groundY;
        transform.position = position;
        isAbducted = false;
    }

    public virtual void FindGround()
    {
        UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
        float groundPos = 0;

        // The downward ray hits any collider. The citizen sits 0.8 above the hit point, or keeps
        // its height if the ray misses.
        if (UnityEngine.Physics.Raycast(transform.position, new UnityEngine.Vector3(0, -1, 0), out hit))
        {
            groundPos = hit.point.y + 0.8f;
        }
        else
        {
            groundPos = transform.position.y;
        }
        UnityEngine.Vector3 position = transform.position;
        position.y = groundPos;
        transform.position = position;
        this.groundY = groundPos;
    }

    public virtual void Wander()
    {
        // When the timer expires, the citizen turns 90 to 270 degrees, which always points it away
        // from its old heading, and waits 2 to 4 seconds again.
        this.dirChangeTimer += -UnityEngine.Time.deltaTime;
        if (this.dirChangeTimer <= 0)
        {
            this.dirChangeTimer = UnityEngine.Random.Range(2.0f, 4.0f);
            UnityEngine.Vector3 euler = transform.eulerAngles;
            euler.y = transform.eulerAngles.y + UnityEngine.Random.Range(90.0f, 270.0f);
            transform.eulerAngles = euler;
        }
        transform.position = transform.position + transform.forward * speed * UnityEngine.Time.deltaTime;
    }

    public virtual void OnCollisionEnter(UnityEngine.Collision c)
    {
        // Any collision makes the citizen turn away and restarts the direction timer, here with a
        // 2 to 5 second window.
        this.dirChangeTimer = UnityEngine.Random.Range(2.0f, 5.0f);
        UnityEngine.Vector3 euler = transform.eulerAngles;
        euler.y = transform.eulerAngles.y + UnityEngine.Random.Range(90.0f, 270.0f);
        transform.eulerAngles = euler;
        // The ship's collider sits on a child object, so SpaceshipControl is read from its parent;
        // freeing the ship happens before the citizen is destroyed.
        if (c.gameObject.tag == "Spaceship")
        {
            ((SpaceshipControl)c.transform.parent.GetComponent(typeof(SpaceshipControl))).FinishAbduction();
            this.Die("Spaceship");
        }
    }

    public virtual void Die(string killedBy)
    {
        CityController cityControl = (CityController)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(CityController));

        // One citizen is removed from the population and one casualty is credited to killedBy,
        // such as "Spaceship".
        cityControl.DecreaseCitizens(1);
        cityControl.AddCasualty(1, killedBy);

        UnityEngine.Object.Destroy(this.gameObject);
    }
}
