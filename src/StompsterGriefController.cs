/*
 * Tracks how upset the stompster is across four GriefState values and drives its reactions.
 * HasDamaged adds up damage, and IncramentState steps the state up or down. Each step resets the
 * cooldown, starts a grief-meter frame animation and, through AnimationSwap, may play a reaction
 * clip that takes away walking, shooting and the camera for the clip's length. Update counts that
 * reaction time down and then hands control back. Outside reactions, the cooldown lowers the state
 * one level at a time.
 */
using UnityEngine;

[System.Serializable]
public class StompsterGriefController : MonoBehaviour {

	public GriefState state;
	public float cooldown;
	/// <summary>
	/// IncramentState resets this to 3 + 2*GetGriefInt(), from 3 s in Calm up to 9 s in Fetal.
	/// </summary>
	private float maxCooldown = 3.0f;
	public int damageCount;
	private int damageThreshold = 30;
	public AnimationClip[] dynamicHeadClips;
	
	public float griefControlTime;
	public ParticleSystem[] particleTears;
	
	public ChangeChannel cameraStateObject;
	private ThirdPersonController thirdPerson;
	private BreathControlV2 breath;
	
	public object[] griefTextures;
	public Texture2D griefTexture;
	public Rect griefMeterRect;
	
	public bool swapGrief;
	public int swapDirection = 1;
	private int currentFrame;
	private int frameCount = 5;
	private int targetFrame;
	private float frameTime;
	
	public AudioClip[] griefSounds;
	public GameObject cryObj;
	public float defaultCryLevel = 1;
	
	public virtual void Start () {
		cryObj = GameObject.Find("Roar");
		defaultCryLevel = cryObj.audio.volume;
		state = GriefState.Calm;
		cameraStateObject = GameObject.FindGameObjectWithTag("camera1").GetComponent<ChangeChannel>();
		thirdPerson = GetComponent<ThirdPersonController>();
		breath = GameObject.Find("Breath_V2").GetComponent<BreathControlV2>();
		AnimationSwap(0);
		
		griefTextures = Resources.LoadAll("GriefTextures", typeof(Texture2D));
		griefTexture = (Texture2D)griefTextures[0];
		// The meter is a square 8% of the screen width, placed 9% of the width in from the right
		// edge.
		griefMeterRect = new Rect( Screen.width-Screen.width*0.09f, Screen.height*0.01f, Screen.width*0.08f, Screen.width*0.08f);
	}
	
	/// <summary>
	/// Advances swapDirection frames every 0.1 s toward targetFrame, which IncramentState sets 5*i
	/// frames ahead. A +1 change walks five frames in 0.5 s, and a +4 change moves 4 frames per
	/// tick to reach 20 ahead. Reaching either end of the array stops the animation early.
	/// </summary>
	public virtual void SwapGriefFrame () {
		frameTime+=Time.deltaTime;
		if(frameTime > 0.1f) {
			frameTime = 0;
			currentFrame+=swapDirection;
			if(currentFrame < 0) {
				currentFrame = 0;
				swapGrief = false;
			}
			else if(currentFrame >= griefTextures.Length) {
				currentFrame = griefTextures.Length-1;
				swapGrief = false;
			}
			griefTexture = (Texture2D)griefTextures[currentFrame];
		}
		if(targetFrame == currentFrame) swapGrief = false;
	}
	
	public virtual void Update () {
		if(swapGrief) SwapGriefFrame();
		
		// The ] key raises grief by one level directly.
		if(Input.GetKeyDown("]")) IncramentState(1);
		
		// Outside a reaction the calm-down timer runs. Each time it expires it clears damage,
		// lowers grief one level, and restarts with the new level's cooldown.
		if(griefControlTime <= 0) {
			cooldown-=Time.deltaTime;
			if(cooldown <= 0) {
				cooldown = maxCooldown;
				damageCount = 0;
				IncramentState(-1);
			}
		}
		else {
			griefControlTime-=Time.deltaTime;
			// The reaction is over, so movement control, shooting and camera state 1 return, and
			// damage and cooldown start fresh.
			if(griefControlTime <= 0) {
				thirdPerson.griefControl = false;
				breath.canShoot = true;
				griefControlTime = 0;
				cooldown = maxCooldown;
				damageCount=0;
				cameraStateObject.state = 1;
				cameraStateObject.shouldSwitch = true;
			}
		}
	}
	
	public virtual void HasDamaged (int damageRating) {
		// Damage during a reaction is ignored, otherwise it adds up. At 25, a hit of 10 reaches 35
		// and raises one level. A single hit over 30 asks for four levels, which are clamped to
		// the last state.
		if(griefControlTime > 0) return;
		
		damageCount+=damageRating;
		
		if(damageCount >= damageThreshold) {
			if(damageRating > damageThreshold) IncramentState(4);
			else IncramentState(1);
		}
	}
	
	public virtual void IncramentState (int i) {
		int totalStates = System.Enum.GetValues(typeof(GriefState)).Length;
		state = (GriefState)((int)state+i);
		swapDirection = i;
		targetFrame = currentFrame+frameCount*swapDirection;
		swapGrief = true;
		// The state is offset before clamping. Above the top it is held at the last value, and a
		// -1 step that lands on -1 is reset to Calm.
		if((int)state >= totalStates) state = (GriefState)(totalStates-1);
		if((int)state == -1) state = GriefState.Calm;
		maxCooldown = 3.0f+2.0f*GetGriefInt();
		cooldown = maxCooldown;
		AnimationSwap(i);
	}
	
	public virtual int GetGriefInt () {
		int i = 0;
		switch(state) {
			case GriefState.Calm :
				i = 0;
			break;
			case GriefState.Cautious :
				i = 1;
			break;
			case GriefState.Upset :
				i = 2;
			break;
			case GriefState.Fetal :
				i = 3;
			break;
		}
		return i;
	}
	
	public virtual string GetGriefState () {
		string s = "Calm";
		switch(state) {
			case GriefState.Calm :
				s = "Calm";
			break;
			case GriefState.Cautious :
				s = "Cautious";
			break;
			case GriefState.Upset :
				s = "Upset";
			break;
			case GriefState.Fetal :
				s = "Fetal";
			break;
		}
		return s;
	}
	
	/// <summary>
	/// Only Calm restores the walk clip and speeds, and tears run in Upset and Fetal. When i &gt;
	/// 0, a reaction clip on layer 3 is blended and its length becomes griefControlTime, which
	/// blocks shooting and sets camera state 3 until Update counts it down.
	/// </summary>
	public virtual void AnimationSwap (int i) {
		switch (state) {
			case GriefState.Calm :
				thirdPerson.walkAnimation = animation.GetClip("ClumsyWalk");
				thirdPerson.walkMaxAnimationSpeed = 2.0f;
				thirdPerson.trotMaxAnimationSpeed = 2.4f;
				SetTears(false);
			break;
			case GriefState.Cautious :
				SetTears(false);
			break;
			case GriefState.Upset :
				SetTears(true);
			break;
			case GriefState.Fetal :
				SetTears(true);
			break;
		}
		
		string idleVariation = "A";
		// Integer Random.Range excludes the max, so values 6 to 9 pick B, a 4 in 10 chance.
		if(Random.Range(0, 10) > 5) idleVariation = "B";
		thirdPerson.idleAnimation = animation.GetClip("Idle"+idleVariation);
		
		if(i > 0) {
			//play grief reaction animation
			if(state == GriefState.Cautious) {
				string reaction1Var = "A";
				if(Random.Range(0, 10) > 5) reaction1Var = "B";
				animation["Reaction_1-"+reaction1Var].layer = 3;
				animation.Blend("Reaction_1-"+reaction1Var);
				griefControlTime = animation["Reaction_1-"+reaction1Var].length;
				cryObj.audio.clip = griefSounds[0];
				
				// Volumes are scaled from defaultCryLevel, which is read from the Roar source at
				// Start, so repeated reactions do not compound the level.
				cryObj.audio.volume = defaultCryLevel*2;
				
				cryObj.audio.Play();
			}
			else if(state == GriefState.Upset) {
				string reaction2Var = "A";
				if(Random.Range(0, 10) > 5) reaction2Var = "B";
				animation["Reaction_2-"+reaction2Var].layer = 3;
				animation.Blend("Reaction_2-"+reaction2Var);
				griefControlTime = animation["Reaction_2-"+reaction2Var].length;
				// Range(1, 3) gives 1 or 2, and Range(3, 5) below gives 3 or 4, so griefSounds
				// must hold at least five clips.
				cryObj.audio.clip = griefSounds[Random.Range(1, 3)];
				
				cryObj.audio.volume = defaultCryLevel*0.8f;
				
				cryObj.audio.Play();
			}
			else if(state == GriefState.Fetal) {
				animation["Reaction_3-A"].layer = 3;
				animation.Blend("Reaction_3-A");
				griefControlTime = animation["Reaction_3-A"].length;
				cryObj.audio.clip = griefSounds[Random.Range(3, 5)];
				
				cryObj.audio.volume = defaultCryLevel*0.8f;
				
				cryObj.audio.Play();
			}
			else {
				animation["IdleB"].layer = 3;
				animation.Blend("IdleB");
				griefControlTime = animation["IdleB"].length;
			}
			breath.canShoot = false;
			thirdPerson.griefControl = true;
			cameraStateObject.state = 3;
			cameraStateObject.shouldSwitch = true;
		}
	}
	
	public virtual void SetTears (bool b) {
		// Calm, Cautious and Upset give tear size 1 (start size 0.5), and Fetal gives size 2
		// (start size 1.0).
		int tearSize = Mathf.Clamp(GetGriefInt()-1, 1, 2);
		for(int i = 0; i < particleTears.Length; i ++) {
			particleTears[i].startSize = 0.5f*(tearSize*1.0f);
			particleTears[i].Simulate(0.05f, b);
			particleTears[i].enableEmission = b;
			if(b) particleTears[i].Play();
			else particleTears[i].Stop();
		}
	}
	
	public virtual void OnGUI () {
		GUI.DrawTexture(griefMeterRect, griefTexture);
	}
}
