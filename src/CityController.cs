/*
 * Keeps score for the stomping game and draws it. A casualties panel sets losses caused by the
 * monster against those caused by the ships, and when ship removals bring the remaining count to
 * zero or below, a paused damage report appears with a rank, bar images and a credits button.
 * Start sizes every GUI rectangle from the screen size. A coroutine then waits one second and
 * totals citizenCount over all Building-tagged objects into citizens, where slot 0 is the
 * remaining count and slot 1 the starting count. Damage arrives through AddCollateral, AddCasualty
 * and DecreaseCitizens, and ship counts through AddShip and RemoveShip. Escape loads the Cinematic
 * scene.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class CityController : UnityEngine.MonoBehaviour
{
	public int GUIDepth;

	/// <summary>
	/// Slot 0 holds the citizens remaining and slot 1 the count at the start; CountCitizens sets
	/// both together.
	/// </summary>
	private int[] citizens;

	/// <summary>
	/// Slot 0 holds the ships still present and slot 1 the total ever added; only slot 0 triggers
	/// the finish.
	/// </summary>
	private int[] spaceships;

	public bool hasLoaded;

	public int stompsterCasualties;

	/// <summary>
	/// Monster-side damage, which also takes hits of the Other category.
	/// </summary>
	public int collateralDamage;

	public int spaceshipCasualties;

	public int spaceshipCollatoralDamage;

	private UnityEngine.Rect screenTitleRect;

	public UnityEngine.GUIStyle screenTitleStyle;

	private UnityEngine.Rect screenRect;

	public UnityEngine.GUIStyle screenStyle;

	public UnityEngine.Texture statBackground;

	private UnityEngine.Rect citizensRect;

	private UnityEngine.Rect citizensTitleRect;

	public UnityEngine.GUIStyle citizensStyle;

	private UnityEngine.Rect spaceshipsRect;

	private UnityEngine.Rect spaceshipsTitleRect;

	public UnityEngine.GUIStyle spaceshipsStyle;

	public bool toggleBool;

	public string toggleString;

	public string finishString;

	public bool finish;

	public UnityEngine.Texture[] finishBarTextures;

	public int finishBarSpot;

	/// <summary>
	/// Star slot from StarRating, set when the game finishes.
	/// </summary>
	public int stompStars;

	private UnityEngine.Rect finishRect;

	private UnityEngine.Rect endScreenBottom;

	private UnityEngine.Rect endScreenTop;

	public UnityEngine.Texture finishTopTexture;

	public UnityEngine.Texture finishBottomTexture;

	private UnityEngine.Rect finishBarRect;

	public UnityEngine.Texture stompsterFinishBar;

	public UnityEngine.Texture alienFinishBar;

	public UnityEngine.GUIStyle endScreenStyle;

	private UnityEngine.Rect finishTitleRect;

	public UnityEngine.GUIStyle finishTitleStyle;

	public string finishTitleString;

	private UnityEngine.Rect finishButtonRect;

	public UnityEngine.GUIStyle finishButtonStyle;

	public CityController()
	{
		this.citizens = new int[2];
		this.spaceships = new int[2];
		this.toggleString = "Mute";
		this.finishString = string.Empty;
		this.finishTitleString = string.Empty;
	}


	public virtual void  Start()
	{
		((TickerControlV2) UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(TickerControlV2))).MakeRectangles();
		((CityController) UnityEngine.GameObject.FindGameObjectWithTag("camera1").GetComponent(typeof(CityController))).CalculateRectangles();
		StartCoroutine_Auto(this.CountCitizens());
		// Every AudioSource present at this point has its volume doubled once; sources created
		// later keep their own volume.
		UnityEngine.AudioSource[] audios = (UnityEngine.AudioSource[]) UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.AudioSource));
		
		foreach (UnityEngine.AudioSource ua in audios)
		{
			ua.volume = ua.volume * 2;
		}
	}


	public virtual void  CalculateRectangles()
	{
		// The panel keeps the 312 by 336 proportion at 11% of screen width. On a 1000-pixel-wide
		// screen it is 110 wide and 336/312*110, about 118.5, tall, anchored to the bottom-left
		// corner.
		float[] imageDimensions = new float[]{312, 336};
		float screenWidthPercent = UnityEngine.Screen.width * 0.11f;
		float screenHeightPercent = imageDimensions[1] / imageDimensions[0] * screenWidthPercent;
		UnityEngine.Debug.Log(screenHeightPercent);
		this.screenRect = new UnityEngine.Rect(0, UnityEngine.Screen.height - screenHeightPercent, screenWidthPercent, screenHeightPercent);
		this.screenTitleRect = this.screenRect;
		this.screenTitleRect.height = this.screenRect.height * 0.2f;
		this.screenTitleStyle.padding.top = (int) (this.screenTitleRect.height * 0.05f);
		this.screenTitleStyle.fontSize = (int) (this.screenTitleRect.height * 0.8f);
		// The citizens line starts 31.5% down the panel and is 10% of its height. The ships line
		// is the same rectangle moved a further 33% of the panel height down, and each title sits
		// 1.6 line heights above its line.
		this.citizensRect = new UnityEngine.Rect(this.screenRect.x + this.screenRect.width * 0.06f, this.screenRect.y + this.screenRect.height * 0.315f, this.screenRect.width * 0.83f, this.screenRect.height * 0.1f);
		this.spaceshipsRect = this.citizensRect;
		this.citizensTitleRect = this.citizensRect;
		this.citizensTitleRect.y = this.citizensTitleRect.y - this.citizensRect.height * 1.6f;
		this.spaceshipsRect.y = this.spaceshipsRect.y + this.screenRect.height * 0.33f;
		this.spaceshipsTitleRect = this.spaceshipsRect;
		this.spaceshipsTitleRect.y = this.spaceshipsTitleRect.y - this.citizensRect.height * 1.6f;
		float[] endScreenTopDimensions = new float[]{2000, 743};
		float[] endScreenBottomDimensions = new float[]{2000, 954};
		// Example at 600 pixels high: finishHeight is 180, the width 180*2000/743 is about 484.5
		// and bottomHeightPercent 180*954/743 is about 231.1. The 411.1-pixel stack is centred
		// horizontally, with its top 411.1/1.5, about 274, above mid-screen, so at y about 26.
		float finishHeight = UnityEngine.Screen.height * 0.3f;
		float finishWidth = finishHeight * (endScreenTopDimensions[0] / endScreenTopDimensions[1]);
		float bottomHeightPercent = finishHeight * (endScreenBottomDimensions[1] / endScreenTopDimensions[1]);
		UnityEngine.Rect overallFinishRect = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - finishWidth / 2, UnityEngine.Screen.height / 2 - (finishHeight + bottomHeightPercent) / 1.5f, finishWidth, finishHeight + bottomHeightPercent);
		// endScreenTop gets the 954-proportioned height and endScreenBottom the 743-proportioned
		// one, stacked straight beneath it.
		this.endScreenTop = new UnityEngine.Rect(overallFinishRect.x, overallFinishRect.y, finishWidth, bottomHeightPercent);
		this.endScreenBottom = new UnityEngine.Rect(overallFinishRect.x, this.endScreenTop.yMax, finishWidth, finishHeight);
		this.finishTitleRect = new UnityEngine.Rect(this.endScreenBottom.x + this.endScreenBottom.width * 0.7575f, this.endScreenBottom.y + this.endScreenBottom.height * 0.1884253f, this.endScreenBottom.width * 0.23f, this.endScreenBottom.height * 0.77388966f);
		// The credits button is 20% of screen width, right-aligned just under the bottom part,
		// with its height at 0.232 of its width.
		this.finishButtonRect = new UnityEngine.Rect(this.endScreenBottom.xMax - UnityEngine.Screen.width * 0.2f, this.endScreenBottom.yMax, UnityEngine.Screen.width * 0.2f, UnityEngine.Screen.width * 0.2f * 0.23209876f);
		// Both bars share the bottom rectangle; FinishGame replaces the 01 textures loaded here
		// with ones chosen by the score.
		this.finishBarRect = this.endScreenBottom;
		this.stompsterFinishBar = (UnityEngine.Texture) UnityEngine.Resources.Load("EndBars/endscreen_stomp_01", typeof(UnityEngine.Texture));
		this.alienFinishBar = (UnityEngine.Texture) UnityEngine.Resources.Load("EndBars/endscreen_ufo_01", typeof(UnityEngine.Texture));
		// The font is twice the line height, and the ships line copies it.
		this.citizensStyle.fontSize = UnityEngine.Mathf.FloorToInt(2 * this.citizensRect.height);
		this.spaceshipsStyle.fontSize = this.citizensStyle.fontSize;
		this.endScreenStyle.fontSize = (int) (this.endScreenTop.height * 0.22f);
		this.endScreenStyle.padding.bottom = (int) (this.endScreenTop.height * 0.13f);
		this.finishTitleStyle.fontSize = (int) (this.endScreenStyle.fontSize * 0.45f);
		this.finishTitleStyle.padding = new UnityEngine.RectOffset((int) (this.finishTitleRect.width * 0.01f), (int) (this.finishTitleRect.height * 0.02), (int) (this.finishTitleRect.height * 0.01f), (int) (this.finishTitleRect.width * 0.01f));
		this.finishButtonStyle.fontSize = (int) (this.finishButtonRect.height * 0.7f);
		// hasLoaded is set here as well as in CountCitizens, so the panel can draw before the
		// citizen total arrives, while both citizen slots are still 0. Decreases made in that time
		// are lost when CountCitizens replaces the array.
		this.hasLoaded = true;
	}


	public virtual void  Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.LoadLevel("Cinematic");
		}
	}


	public virtual System.Collections.IEnumerator CountCitizens()
	{
		yield return new UnityEngine.WaitForSeconds(1);
		int count = 0;
		UnityEngine.GameObject[] buildings = UnityEngine.GameObject.FindGameObjectsWithTag("Building");
		
		foreach (UnityEngine.GameObject building in buildings)
		{
			try
			{
				// A Building-tagged object without BuildingStats gets null from GetComponent, so
				// the field access throws; that building is logged and skipped.
				count += ((BuildingStats) building.GetComponent(typeof(BuildingStats))).citizenCount;
			}
			catch (System.Exception)
			{
				UnityEngine.Debug.Log(building.name + " doesn't have citzenCount.");
			}
		}
		this.citizens = new int[]{count, count};
		this.hasLoaded = true;
	}


	public virtual void  AddCollateral(int i, string character)
	{
		// Stompster and Other both count against the monster and Spaceship against the ships; any
		// other string is ignored.
		if (character == "Stompster")

		{

			this.collateralDamage += i;
		}
		if (character == "Spaceship")

		{

			this.spaceshipCollatoralDamage += i;
		}
		if (character == "Other")

		{

			this.collateralDamage += i;
		}
	}


	public virtual void  AddCasualty(int i, string character)
	{
		// There is no Other branch here, so casualties with that category are dropped.
		if (character == "Stompster")

		{

			this.stompsterCasualties += i;
		}
		if (character == "Spaceship")

		{

			this.spaceshipCasualties += i;
		}
	}


	public virtual void  AddShip()
	{
		this.spaceships[0] = this.spaceships[0] + 1;
		this.spaceships[1] = this.spaceships[1] + 1;
	}


	public virtual void  RemoveShip()
	{
		// Reaching zero or below starts the finish, and every later call while the count stays at
		// zero or below starts FinishGame again.
		this.spaceships[0] = this.spaceships[0] - 1;
		if (this.spaceships[0] <= 0)
		{
			StartCoroutine_Auto(this.FinishGame(true));
		}
	}


	public virtual void  OnGUI()
	{
		UnityEngine.GUI.depth = this.GUIDepth;
		if (this.hasLoaded)
		{
			UnityEngine.GUI.Box(this.screenRect, string.Empty, this.screenStyle);
			// Monster losses are the citizens lost since the count plus monster collateral: 50 at
			// the start, 38 left and 20 collateral shows 32.
			int stompsterLoss = this.citizens[1] - this.citizens[0];
			stompsterLoss += this.collateralDamage;
			int spaceshipLoss = this.spaceshipCasualties + this.spaceshipCollatoralDamage;
			UnityEngine.GUI.Box(this.citizensRect, string.Empty + stompsterLoss, this.citizensStyle);
			UnityEngine.GUI.Box(this.spaceshipsRect, string.Empty + spaceshipLoss, this.spaceshipsStyle);
			UnityEngine.GUI.Box(this.screenTitleRect, "Casualties", this.screenTitleStyle);
		}
		if (!this.finish)
		{
			return ;
		}
		UnityEngine.GUI.DrawTexture(this.endScreenTop, this.finishTopTexture);
		UnityEngine.GUI.Box(this.endScreenTop, "DAMAGE REPORT", this.endScreenStyle);
		UnityEngine.GUI.DrawTexture(this.endScreenBottom, this.finishBottomTexture);
		// The ship bar is drawn first and the monster bar over it in the same rectangle.
		UnityEngine.GUI.DrawTexture(this.finishBarRect, this.alienFinishBar);
		UnityEngine.GUI.DrawTexture(this.finishBarRect, this.stompsterFinishBar);
		UnityEngine.GUI.Box(this.finishTitleRect, this.finishTitleString, this.finishTitleStyle);
		if (UnityEngine.GUI.Button(this.finishButtonRect, "CREDITS", this.finishButtonStyle))
		{
			UnityEngine.Application.LoadLevel("Credit");
		}
	}


	/// <summary>
	/// Maps the monster's share out of 10 to a star slot: 8 or more gives 0, 6 up to 8 gives 1, 3
	/// up to 6 gives 2 and below 3 gives 3, so 7.5 gives 1. Because the tests are negated, NaN
	/// passes each one and ends at 3.
	/// </summary>
	public virtual int StarRating(float f)
	{
		UnityEngine.Debug.Log("Received value " + f);
		int starSpot = 0;
		if (!(f >= 8))
		{
			starSpot = 1;
		}
		if (!(f >= 6))
		{
			starSpot = 2;
		}
		if (!(f >= 3))
		{
			starSpot = 3;
		}
		UnityEngine.Debug.Log("Returning value " + starSpot);
		return starSpot;
	}


	/// <summary>
	/// With b true, it pauses the game at once and fills in the end-screen data from the damage
	/// split. With b false, it unpauses, waits 60 seconds of scaled time, then shows the end screen
	/// and pauses without working out a rank or bars.
	/// </summary>
	public virtual System.Collections.IEnumerator FinishGame(bool b)
	{
		if (b)
		{
			this.finishRect = new UnityEngine.Rect(UnityEngine.Screen.width * 0.1f, UnityEngine.Screen.height * 0.1f, UnityEngine.Screen.width * 0.8f, UnityEngine.Screen.height * 0.6f);
			this.finish = true;
			UnityEngine.Time.timeScale = 0;
			// Both sides become shares of 10 that add up to 10: monster 30 and ships 10 give ratio
			// 7.5 and spaceRatio 2.5. If both totals are zero, both divisions give NaN.
			float stompSpaceRatio = this.citizens[1] - this.citizens[0] + this.collateralDamage;
			float spaceshipSpaceRatio = this.spaceshipCasualties + this.spaceshipCollatoralDamage;
			float ratio = 10 * (stompSpaceRatio / (stompSpaceRatio + spaceshipSpaceRatio));
			float spaceRatio = 10 * (spaceshipSpaceRatio / (stompSpaceRatio + spaceshipSpaceRatio));
			// Floor for the monster bar and ceiling for the ship bar, both clamped 0–10, so 7.5 and
			// 2.5 load stomp_07 and ufo_03.
			int stompInt = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.FloorToInt(ratio), 0, 10);
			int ufoInt = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.CeilToInt(spaceRatio), 0, 10);
			UnityEngine.Debug.Log("Stomp int is " + stompInt.ToString("D2"));
			this.stompsterFinishBar = (UnityEngine.Texture) UnityEngine.Resources.Load("EndBars/endscreen_stomp_" + stompInt.ToString("D2"), typeof(UnityEngine.Texture));
			this.alienFinishBar = (UnityEngine.Texture) UnityEngine.Resources.Load("EndBars/endscreen_ufo_" + ufoInt.ToString("D2"), typeof(UnityEngine.Texture));
			this.finishBarSpot = UnityEngine.Mathf.FloorToInt(ratio);
			int starSpot = StarRating(ratio);
			this.stompStars = starSpot;
			// Ranks by ratio: below 4 is Stompster of the Year, 4 up to 7 Stomp First, Cry Later,
			// 7 up to 9 Probably a Monster, and anything else Definitely a Monster. NaN fails
			// every comparison and so lands in the first branch.
			if (!(ratio < 0) && !(ratio >= 4))
			{
				this.finishTitleString = "Rank:\nStompster of the Year";
			}
			else
			{
				if (!(ratio < 4) && !(ratio >= 7))
				{

					this.finishTitleString = "Rank:\nStomp First, Cry Later";
				}
				else
				{

					if (!(ratio < 7) && !(ratio >= 9))
					{

						this.finishTitleString = "Rank:\nProbably a Monster";
					}
					else
					{

						this.finishTitleString = "Rank:\nDefinitely a Monster";
					}
				}
			}

			this.finishString = "Ship:Stompster Meter Spot = " + this.finishBarSpot + " And Stars = " + this.stompStars;
		}
		else
		{
			this.finish = false;
			UnityEngine.Time.timeScale = 1;
			// WaitForSeconds counts scaled time, so the timeScale must be set back to 1 before
			// waiting.
			yield return new UnityEngine.WaitForSeconds(60);
			this.finish = true;
			UnityEngine.Time.timeScale = 0;
		}
	}


	public virtual void  DecreaseCitizens(int i)
	{
		// Decreases that arrive before hasLoaded is set are dropped.
		if (!this.hasLoaded)
		{
			return ;
		}
		this.citizens[0] = this.citizens[0] - i;
	}
}
