/*
 * Turns a building into a destructible target. Contact with objects tagged Monster, Spaceship or
 * Explosion goes through DestroyBuilding, which plays the sound and fall animation, spawns
 * citizens and reports damage to the CityController and the grief controller. It then leaves
 * smoke, an optional nuke object and rubble, and removes the building 1.5 seconds later. Start
 * must run before any hit, because it finds the controllers on the camera1-tagged object and loads
 * the smoke, plume and fallback rubble resources that destruction uses. The canHit flag works as a
 * lock: while it is true, every hit handler returns at once.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class BuildingStats : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// True means the building currently ignores hits. DamageBuilding holds it for one second, and
	/// DestroyBuilding sets it for good once the teardown has run.
	/// </summary>
	public bool canHit;

	public int health;

	public UnityEngine.GameObject citizen;

	/// <summary>
	/// Number of citizen copies spawned on destruction, and this building's share of the total that
	/// CityController.CountCitizens adds up.
	/// </summary>
	public int citizenCount;

	public UnityEngine.Particle particleEffect;

	public UnityEngine.GameObject buildingRubble;

	private UnityEngine.GameObject buildingSmoke;

	private UnityEngine.GameObject smokePlume;

	private CityController cityComponent;

	private TickerControlV2 tickerComponent;

	/// <summary>
	/// Damage points reported on destruction, 10 by default. Below 6 the collider turns into a
	/// trigger; above 0 with a monster hit, the value also goes to the grief controller.
	/// </summary>
	public int collateralLevel;

	public bool isNuclear;

	public UnityEngine.GameObject nuclearObject;

	public BuildingStats()
	{
		this.health = 4;
		this.collateralLevel = 10;
	}


	public virtual void  Awake()
	{
		// The added AudioSource holds the fall clip, and its linear rolloff makes it silent beyond
		// 80 units.
		gameObject.AddComponent(typeof(UnityEngine.AudioSource));
		gameObject.audio.clip = (UnityEngine.AudioClip) UnityEngine.Resources.Load("building fall short", typeof(UnityEngine.AudioClip));
		gameObject.audio.volume = 0.08f;
		gameObject.audio.spread = 360;
		gameObject.audio.rolloffMode = UnityEngine.AudioRolloffMode.Linear;
		gameObject.audio.maxDistance = 80;
	}


	public virtual void  Start()
	{
		// A health of 0 set in the inspector is raised to 2; the constructor default is 4.
		if (this.health == 0)
		{
			this.health = 2;
		}
		gameObject.layer = 9;
		// GetComponent gives null when the camera1 object lacks the component, and the guarded
		// calls in DestroyBuilding then fall into their catch blocks.
		this.cityComponent = (CityController) UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(CityController));
		this.tickerComponent = (TickerControlV2) UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(TickerControlV2));
		this.buildingSmoke = (UnityEngine.GameObject) UnityEngine.Resources.Load("BuildingSmoke", typeof(UnityEngine.GameObject));
		this.smokePlume = (UnityEngine.GameObject) UnityEngine.Resources.Load("SmokePlume", typeof(UnityEngine.GameObject));
		// A rubble prefab assigned in the inspector wins; otherwise SmallRubble is used.
		if (this.buildingRubble == null)
		{
			this.buildingRubble = (UnityEngine.GameObject) UnityEngine.Resources.Load("SmallRubble", typeof(UnityEngine.GameObject));
		}
		// The Nuke resource is loaded only for nuclear buildings that have no object assigned.
		if (this.isNuclear && this.nuclearObject == null)
		{
			this.nuclearObject = (UnityEngine.GameObject) UnityEngine.Resources.Load("Nuke", typeof(UnityEngine.GameObject));
		}
	}


	public virtual void  OnCollisionEnter(UnityEngine.Collision coll)
	{
		if (this.canHit)
		{
			return ;
		}



		// Tags map to the damage category passed on to AddCollateral: Monster to Stompster,
		// Spaceship to Spaceship, Explosion to Other. Any other tag does nothing.
		if (coll.gameObject.tag == "Monster")

		{

			DestroyBuilding("Stompster");
		}
		if (coll.gameObject.tag == "Spaceship")

		{

			DestroyBuilding("Spaceship");
		}
		if (coll.gameObject.tag == "Explosion")

		{

			DestroyBuilding("Other");
		}
	}


	/// <summary>
	/// Same tag handling as OnCollisionEnter, for trigger contacts, including the collider that
	/// DestroyBuilding turns into a trigger when collateralLevel is below 6.
	/// </summary>
	public virtual void  OnTriggerEnter(UnityEngine.Collider coll)
	{
		if (this.canHit)
		{
			return ;
		}



		if (coll.gameObject.tag == "Monster")

		{

			DestroyBuilding("Stompster");
		}
		if (coll.gameObject.tag == "Spaceship")

		{

			DestroyBuilding("Spaceship");
		}
		if (coll.gameObject.tag == "Explosion")

		{

			DestroyBuilding("Other");
		}
	}


	/// <summary>
	/// Coroutine that removes one health point and then ignores hits for one second, so a second
	/// call inside that window changes nothing. Health reaching zero here does not destroy the
	/// building.
	/// </summary>
	public virtual System.Collections.IEnumerator DamageBuilding()
	{
		if (this.canHit)
		{
			yield break;
		}
		this.canHit = true;
		this.health--;
		yield return new UnityEngine.WaitForSeconds(1);
		this.canHit = false;
	}


	public virtual void  DestroyBuilding(string collatoralType)
	{
		// Health is zeroed before the lock check, so even a locked building reads as dead to
		// ShakeBuildingControl, which skips shaking at health 0 or below.
		this.health = 0;
		if (this.canHit)
		{
			return ;
		}
		audio.Play();
		CitizenGen(this.citizenCount);
		// The Fall clip plays only if the Animation actually holds one under that name.
		if (animation["Fall"])
		{
			animation.Stop();
			animation.Play("Fall");
		}

		if (this.collateralLevel < 6)
		{
			gameObject.collider.isTrigger = true;
		}
		// Only monster hits add grief, sent to the object found by the name Stompster_NewWalk.
		if (this.collateralLevel > 0 && collatoralType == "Stompster")

		{

			((StompsterGriefController) UnityEngine.GameObject.Find("Stompster_NewWalk").GetComponent(typeof(StompsterGriefController))).HasDamaged(this.collateralLevel);
		}

		// Exceptions here, such as from a controller that Start did not find, are swallowed so
		// that the rest of the teardown still runs.
		try
		{
			this.tickerComponent.SetState("AntiStompster");
		}
		catch (System.Exception)
		{

		}

		try
		{
			this.cityComponent.AddCollateral(this.collateralLevel, collatoralType);
		}
		catch (System.Exception)
		{

		}

		// Removal waits 1.5 seconds for the fall to play. Setting canHit just after makes any
		// contact in that window return early, so the damage is reported only once.
		UnityEngine.Object.Destroy(gameObject, 1.5f);
		this.canHit = true;
		if (this.buildingSmoke != null)
		{
			// Smoke is turned -90 degrees about X and removed after 3 seconds.
			UnityEngine.Object.Destroy((UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.buildingSmoke, gameObject.transform.position, UnityEngine.Quaternion.Euler(-90, 0, 0)), 3);
		}
		if (this.isNuclear && this.nuclearObject != null)
		{
			UnityEngine.Object.Instantiate(this.nuclearObject, gameObject.transform.position, UnityEngine.Quaternion.identity);
		}
		MakeRubble();
	}


	public virtual void  MakeRubble()
	{
		// Fallback height for when the building has no parent and reading transform.parent throws;
		// otherwise the rubble sits 0.1 above the parent.
		float yPos = 300.3f;
		try
		{
			yPos = transform.parent.transform.position.y + 0.1f;
		}
		catch (System.Exception)
		{
			UnityEngine.Debug.Log("No Parent");
		}

		UnityEngine.Vector3 pos = new UnityEngine.Vector3(transform.position.x, yPos, transform.position.z);
		UnityEngine.GameObject rubbleSplat;
		rubbleSplat = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.buildingRubble, pos, UnityEngine.Quaternion.identity);
		UnityEngine.GameObject plume = this.smokePlume;
		try
		{
			// The random 2 to 7 second lifetime is set on the loaded plume resource before it is
			// copied, so the new copy takes that value. A missing plume or particle system throws
			// here and is only logged.
			UnityEngine.ParticleSystem plumePS = plume.GetComponent("ParticleSystem") as UnityEngine.ParticleSystem;
			plumePS.startLifetime = UnityEngine.Random.Range(2f, 7f);
			UnityEngine.Object.Destroy((UnityEngine.GameObject) UnityEngine.Object.Instantiate(plume, pos, UnityEngine.Quaternion.Euler(-90, 0, 0)), 30);
		}
		catch (System.Exception)
		{
			UnityEngine.Debug.Log("Plume doesn't exist yet. Still Loading.");
		}
	}


	public virtual void  CitizenGen(int total)
	{
		float yPos = transform.position.y;
		for (int i = 0; i < total; i++)
		{
			UnityEngine.GameObject currentCit;
			// Every citizen spawns at the same point, one unit above the building; a total of zero
			// or less spawns none.
			currentCit = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.citizen, new UnityEngine.Vector3(transform.position.x, yPos + 1, transform.position.z), UnityEngine.Quaternion.identity);
		}
	}
}
