/*
 * Drives a traffic car that rolls along its facing and, on a timer, may turn ninety degrees left
 * or right. A collision reverses its speed and pauses it, and the next timer expiry forces a turn.
 * A hit from an object tagged "Monster", or health reaching zero, switches the car to the "crazy"
 * state. In that state a kicked car is flung with random force, plays its kick sound, and two
 * seconds later leaves an explosion and destroys itself. Start sets the state, timer, facing and
 * the AudioSource that KillMyself later plays. Update and the coroutines all toggle the shared
 * `moving` flag.
 */
using System;

[Serializable]
public class CarAI : UnityEngine.MonoBehaviour
{
    public string carState;
    public int carHealth;

    public float speed;
    public float turnTimer;
    public float startTurnTime;

    public int randomTurn;
    public int turnTester;
    public int turnSpeed;

    public bool moving = true;
    public float timeToPause = 0.3f;

    public int startRotation;

    public UnityEngine.GameObject smashEffect;

    public bool runOnce = true;
    public int crazyRotation;
    public UnityEngine.GameObject carExplosion;

    public bool isQuitting;

    public bool isKicked;
    public UnityEngine.Vector3 kickDirection;

    public CityController cityController;

    public virtual void Start()
    {
        // FindGameObjectWithTag returns null when no object has the tag, so Start throws unless an
        // object tagged camera1 exists.
        cityController = (CityController)UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(CityController));

        carState = "normal";

        turnTimer = startTurnTime;

        //PROCEDURE FOR RANDOM CAR START FACING
        startRotation = UnityEngine.Random.Range(0, 4);
        // Integer Random.Range excludes its maximum, so startRotation is 0 to 3: 0 keeps the
        // prefab's facing, 1 adds 90, 2 adds 180 and 3 subtracts 90 degrees.
        if (startRotation == 1)
        {
            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.y = transform.eulerAngles.y + 90;
            transform.eulerAngles = angles;
        }
        else if (startRotation == 2)
        {
            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.y = transform.eulerAngles.y + 180;
            transform.eulerAngles = angles;
        }
        else if (startRotation == 3)
        {
            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.y = transform.eulerAngles.y - 90;
            transform.eulerAngles = angles;
        }

        //Setup Audio

        gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        // The kick clip is loaded by name from a Resources folder into the AudioSource added
        // above, which KillMyself plays when the car is launched.
        gameObject.audio.clip = (UnityEngine.AudioClip)UnityEngine.Resources.Load("Car Kick", typeof(UnityEngine.AudioClip));
        gameObject.audio.volume = 0.1f;
        // A full 360 spread with linear rolloff lets the sound fade evenly to silence at 80 units
        // from the listener.
        gameObject.audio.spread = 360;
        gameObject.audio.rolloffMode = UnityEngine.AudioRolloffMode.Linear;
        gameObject.audio.maxDistance = 80;
    }

    public virtual void Update()
    {
        // Only "normal" and "crazy" are handled; any other state string leaves the car inert.
        string state = carState;
        if (state == "normal")
        {
            if (moving)
            {
                // The turn timer only runs down while moving, so it is frozen during a turn or a
                // post-collision pause.
                turnTimer = turnTimer - UnityEngine.Time.deltaTime;
                // Movement scales speed by deltaTime and a fixed 50, so a speed of 0.1 covers 5
                // units per second along the car's forward axis.
                transform.position = transform.position + transform.forward * speed * UnityEngine.Time.deltaTime * 50.0f;
            }

            if (turnTimer <= 0)
            {
                // A negative speed means a collision reversed the car. It restores forward speed
                // and always turns, because the 0-or-1 roll has 0 remapped to -1.
                if (speed < 0)
                {
                    speed = speed * -1;
                    randomTurn = UnityEngine.Random.Range(0, 2);
                    if (randomTurn == 0)
                    {
                        randomTurn = -1;
                    }
                    StartCoroutine(TurnNinety(randomTurn));
                    turnTimer = startTurnTime;
                }
                else
                {
                    turnTimer = startTurnTime;
                    // Range(-1, 2) yields -1, 0 or 1. A roll of 0 keeps the car going straight, so
                    // roughly one expiry in three has no turn.
                    randomTurn = UnityEngine.Random.Range(-1, 2);
                    if (randomTurn != 0)
                    {
                        StartCoroutine(TurnNinety(randomTurn));
                    }
                }
            }
        }
        else if (state == "crazy")
        {
            // runOnce makes the crazy branch start KillMyself a single time; the integer roll lies
            // within -25..24.
            if (runOnce == true)
            {
                crazyRotation = UnityEngine.Random.Range(-25, 25);
                StartCoroutine(KillMyself(crazyRotation));
                runOnce = !runOnce;
            }
        }
    }

    /// <summary>
    /// Because this handler returns IEnumerator, Unity runs it as a coroutine, so the pause below
    /// does not block the frame.
    /// </summary>
    public virtual System.Collections.IEnumerator OnCollisionEnter(UnityEngine.Collision collision)
    {
        if (collision.gameObject.tag == "Monster")
        {
            // A monster hit zeroes health and sets isKicked, the only flag that lets KillMyself
            // launch and destroy the car.
            carHealth = 0;
            kickDirection = UnityEngine.Vector3.Normalize(transform.position + collision.transform.position) * 200;
            isKicked = true;
            carState = "crazy";
        }
        else
        {
            // Any other collision costs one health point. Reaching zero also makes the car crazy,
            // but without isKicked, KillMyself does nothing.
            carHealth--;
            if (carHealth <= 0)
            {
                carState = "crazy";
            }
        }

        // Flipping the speed sign is how Update later recognises a reversal. Toggling `moving` off
        // and back on gives a timeToPause pause.
        speed = speed * -1;
        moving = !moving;
        yield return new UnityEngine.WaitForSeconds(timeToPause);
        moving = !moving;
    }

    public virtual System.Collections.IEnumerator TurnNinety(int angle)
    {
        int start = 0;
        // Turning switches `moving` off, so Update neither advances the car nor runs the turn
        // timer until the loop ends.
        moving = !moving;
        while (start < 90)
        {
            // Each 0.01 s step rotates turnSpeed degrees. With turnSpeed 10, nine steps make
            // exactly 90; with 7, thirteen steps make 91.
            yield return new UnityEngine.WaitForSeconds(0.01f);
            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.y = transform.eulerAngles.y + angle * turnSpeed;
            transform.eulerAngles = angles;
            start = start + turnSpeed;
        }
        if (start >= 90)
        {
            moving = !moving;
        }
    }

    public virtual System.Collections.IEnumerator KillMyself(int crazyRotation)
    {
        if (isKicked == true)
        {
            this.gameObject.layer = 15;

            // Releasing every rigidbody constraint lets the applied force both throw and tumble
            // the car.
            rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;

            kickDirection.y = 100;

            UnityEngine.Vector3 angles = transform.eulerAngles;
            // The car is pitched to a random X angle from -100 to 99 degrees before the throw.
            angles.x = UnityEngine.Random.Range(-100, 100);
            transform.eulerAngles = angles;

            float dir = 0;

            // The 0-or-1 roll gives dir as +1 or -1 with even odds. Since x and z share the sign,
            // the car flies along one of two diagonals.
            if (UnityEngine.Random.Range(0, 2) >= 1)
            {
                dir = 1.0f;
            }
            else
            {
                dir = -1.0f;
            }

            // The force uses horizontal components of 200 to 299 and an upward component of 390 to
            // 499.
            rigidbody.AddForce((UnityEngine.Random.Range(200, 300))*dir, UnityEngine.Random.Range(390, 500), (UnityEngine.Random.Range(200, 300))*dir);

            audio.Play();

            yield return new UnityEngine.WaitForSeconds(2);

            // The explosion is spawned rotated 270 degrees about X and removed after one second;
            // the car itself is destroyed straight after.
            UnityEngine.Object.Destroy((UnityEngine.GameObject)UnityEngine.Object.Instantiate(carExplosion, transform.position, UnityEngine.Quaternion.Euler(270, 0, 0)), 1);

            UnityEngine.Object.Destroy(transform.gameObject);
        }
    }

    public virtual void OnApplicationQuit()
    {
        isQuitting = true;
    }

    public virtual void OnDestroy()
    {
    }
}
