/*
 * Bottom-of-screen news ticker with a headline, a scrolling tweet line and a scrolling news line,
 * a logo, a help button with a hover tooltip, and voice-over clips. The line texts are drawn at
 * random from per-state dictionaries. Start fills the dictionaries, and MakeRectangles then lays
 * out the rects from the screen size and loads the first texts. Update scrolls and refills the
 * lines, and OnGUI draws whatever stringSet holds. SetState changes the key used by later loads,
 * and LoadClip runs as a coroutine gated by playClip.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class TickerControlV2 : MonoBehaviour
{
    /// <summary>
    /// The text dictionaries are keyed by "Neutral", "Spaceship", "ProStompster" and
    /// "AntiStompster", and each key holds the candidate texts for one line.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string[]>    twitterFeed;
    private System.Collections.Generic.Dictionary<string, string[]>    newsFeed;
    /// <summary>
    /// Keyed by "Intro" and by the grief states that the grief controller reports.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, AudioClip[]> audioFeed;
    private System.Collections.Generic.Dictionary<string, string>      headlineFeed;
    /// <summary>
    /// These stay zero until MakeRectangles runs. Update moves the two feed rects every frame.
    /// </summary>
    private UnityEngine.Rect twitterFeedRect;
    private UnityEngine.Rect newsFeedRect;
    private UnityEngine.Rect headlineRect;
    private UnityEngine.Rect logoRect;
    public UnityEngine.GUIStyle tickerFeedStyle;
    public UnityEngine.Rect tickerSectionRect;
    public UnityEngine.GUIStyle tickerSectionStyle;
    public UnityEngine.GUIStyle headerStyle;
    public UnityEngine.Texture logoTexture;
    /// <summary>
    /// Start replaces this with "Neutral". It is the key for the next text load, not for text
    /// already on screen.
    /// </summary>
    public string nextState = "Building";
    /// <summary>
    /// Slot 0 holds the tweet, slot 1 the news line and slot 2 the headline, and OnGUI reads them
    /// by these indices.
    /// </summary>
    private string[] stringSet = new string[]{ string.Empty, string.Empty, string.Empty };
    public bool swapTooltip;
    private Rect helpButtonRect;
    public GUIStyle helpStyle;
    private Rect tooltipRect;
    public GUIStyle toolTipStyle;
    public GameObject audioObject;
    /// <summary>
    /// While this is true, Update starts LoadClip. LoadClip clears it at once and sets it again
    /// after its wait.
    /// </summary>
    public bool playClip = true;
    /// <summary>
    /// "Intro" makes the intro clip play once. LoadClip then empties it, so later cycles use the
    /// grief state.
    /// </summary>
    public string clipState = "Intro";
    /// <summary>
    /// The value from GetGriefState must be a key of audioFeed: "Calm", "Cautious", "Upset" or
    /// "Fetal".
    /// </summary>
    public StompsterGriefController griefControl;

    public TickerControlV2()
    {
        this.twitterFeed = new System.Collections.Generic.Dictionary<string, string[]>();
        this.newsFeed = new System.Collections.Generic.Dictionary<string, string[]>();
        this.audioFeed = new System.Collections.Generic.Dictionary<string, AudioClip[]>();
        this.headlineFeed = new System.Collections.Generic.Dictionary<string, string>();
    }

    public virtual void Start()
    {
        this.nextState = "Neutral";
        // LoadClip plays through this object's audio component, so an object named "VoiceOver"
        // must exist.
        this.audioObject = GameObject.Find("VoiceOver");

        // settup ticker -----
        this.twitterFeed["Neutral"]       = new string[]{"@spiralstrand: He’s larger than I remember #Stompy #Getoutoftheway", "@SquidizenKane: Did you hear that? #thunder?", "@stompsterFacts: Did you know that stompster weighs more than 236 elephants? #facts", "@stompsterFacts: Did you know that stompster is a thousand years old? #facts", "@HandlebarBarry: Yeah, I know Stompster #Wayback", "@PixieQ77: #cutester", "@FinDiesel: Stompster just walked by #Awesome", "@Stompwatch: He’s on the move #Staytuned", "@ThisIs_TRUTH: The visitors are behind this #Truth", "@ThisIs_TRUTH: Read between the lines #Truth"};
        this.twitterFeed["Spaceship"]     = new string[]{"@spiralstrand: Revenge is a dish best served with firebreath #GoStompy", "@SquidizenKane: He has still got it #Firebreath", "@stompsterFacts: Did you know that stompster's firebreath is over a thousand degrees #facts", "@HandlebarBarry: Firebreath, really original #Yawn", "@ThisIs_TRUTH: the visitors are #REAL", "@FinDiesel: That’s #RIGHT", "@PixieQ77: Stompy is my herooooooooo #HERO", "@Stompwatch: Stomp’em  #Niceshot"};
        this.twitterFeed["ProStompster"]  = new string[]{"@spiralstrand: I knew he would return #stompster", "@SquidizenKane: Our protector #stompster", "@stompsterFacts: Stompster's birthday is April 2nd #facts", "@stompsterFacts: Stompster was awarded Monster of Year for the last two years #facts", "@HandlebarBarry: I was into stompster before he was #Big", "@PixieQ77: Stompy is sooooooo #cute", "@FinDiesel: #Stompster #proud", "@ThisIs_TRUTH: Do you TRUST stompster? #don’t"};
        this.twitterFeed["AntiStompster"] = new string[]{"@spiralstrand: Can we trade for a new monster? #King Kong", "@SquidizenKane: A dark day indeed #Stompstergoesbad", "@stompsterFacts: Did you know that stompster is a merciless killer? #facts", "@HandlebarBarry: Meh #sellout", "@PixieQ77: #crying #sob", "@FinDiesel: What’s the deal Stompster? #Notcool", "@ThisIs_TRUTH: I warned you all #Monster", "@ThisIs_TRUTH: Stompster wants to take all our guns #RESIST", "@Stompwatch: It’s like he doesn’t even care anymore "};
        this.newsFeed["Neutral"]          = new string[]{ "How many Stompsters does it take to open our hearts? One.", "This Sunday: how this one little trick can save you hundreds of dollars on Stomp insurance!"};
        this.newsFeed["Spaceship"]        = new string[]{ "News Report: Space!", "News Report: Ships!"};
        this.newsFeed["ProStompster"]     = new string[]{ "Stompster: The greatest hero of all time. Tonight at Eight.", "How much do you love Stompster. Let us know at 98.6 FM WKStomp!"};
        this.newsFeed["AntiStompster"]    = new string[]{ "Stompster's a big meany! Tonight at 6."};

        // Resources.Load returns null for a missing resource, and "as AudioClip" gives null for
        // any other type, so a bad name leaves a null entry in the array.
        this.audioFeed["Intro"]     = new AudioClip[]{ Resources.Load("Clip_intro") as AudioClip };
        this.audioFeed["Calm"]      = new AudioClip[]{ Resources.Load("Clip_calm01") as AudioClip, Resources.Load("Clip_Calm01") as AudioClip, Resources.Load("Clip_calm03") as AudioClip, Resources.Load("Clip_calm04 with chant") as AudioClip };
        this.audioFeed["Cautious"]  = new AudioClip[]{ Resources.Load("Clip_Cautious 01") as AudioClip, Resources.Load("Clip_Cautious02") as AudioClip, Resources.Load("Clip_Cautious03 with crowd") as AudioClip, Resources.Load("Clip_Cautious04") as AudioClip };
        this.audioFeed["Upset"]     = new AudioClip[]{ Resources.Load("Clip_Upset01") as AudioClip, Resources.Load("Clip_Upset03") as AudioClip };
        this.audioFeed["Fetal"]     = new AudioClip[]{ Resources.Load("boos") as AudioClip, Resources.Load("Clip_Upset01") as AudioClip };

        // headlineFeed is indexed directly, so a state outside these four throws
        // KeyNotFoundException in LoadNextHeadline. LoadNextFeed falls back to placeholder text
        // instead.
        this.headlineFeed["Neutral"]      = "Stompster Watch";
        this.headlineFeed["Spaceship"]    = "Stompster Champion";
        this.headlineFeed["ProStompster"] = "Stompster Love";
        this.headlineFeed["AntiStompster"] = "Stompster: Monster?";
    }

    /// <summary>
    /// No check is made on the value. Text already on screen keeps scrolling, and the new state
    /// shows only as each line wraps.
    /// </summary>
    public virtual void SetState(string s)
    {
        this.nextState = s;
    }

    /// <summary>
    /// Must run after Start. Example: at 1000 pixels wide the section is 890 wide and 336 / 2563 *
    /// 890 ≈ 116.7 tall, anchored to the bottom-right corner at x 110.
    /// </summary>
    public virtual void MakeRectangles()
    {
        // locate ticker feed banner first -----
        int[] tASpectRatio              = new int[]{2563, 336};
        float tiWidth                   = (Screen.width * 0.89f);
        float tiHeight                  = ((((tASpectRatio[1] * 1f) / (tASpectRatio[0] * 1f)) * tiWidth) * 1f);
        Debug.Log(tiHeight);
        this.tickerSectionRect          = new Rect(Screen.width - tiWidth, Screen.height - tiHeight, tiWidth, tiHeight);

        // The tweet line starts just past the right edge, 45% of the section height above the
        // bottom. It is 70% of the screen wide and 23% of the section tall. Its font is 65% of
        // that height, which is 17 at the example size.
        this.twitterFeedRect            = new Rect(Screen.width, Screen.height - (this.tickerSectionRect.height * 0.45f), (Screen.width * 0.7f), (this.tickerSectionRect.height * 0.23f));
        this.tickerFeedStyle.fontSize   = (int) (this.twitterFeedRect.height * 0.65f);
        // place next to the right by same width
        this.newsFeedRect               = this.twitterFeedRect;
        this.newsFeedRect.x             += this.newsFeedRect.width;
        // load first set
        this.LoadNextFeed(this.twitterFeed, this.nextState, 0);
        this.LoadNextFeed(this.newsFeed, this.nextState, 1);
        this.LoadNextHeadline(this.nextState);

        // The headline takes the top half of the section. Its left padding is 1% of the width, and
        // its font is 60% of that half height.
        this.headlineRect               = this.tickerSectionRect;
        this.headlineRect.height        = this.headlineRect.height * 0.5f;
        this.headerStyle.padding.left   = (int) (this.headlineRect.width * 0.01f);
        this.headerStyle.fontSize       = (int) (this.headlineRect.height * 0.6f);
        // The logo is a square 12% of the section width, set 1% of the width in from the section's
        // right end and raised 6.35% of the width above its top.
        this.logoRect                   = new Rect((this.headlineRect.xMax - (this.headlineRect.width * 0.13f)), this.headlineRect.y - (this.headlineRect.width * 0.0635f), this.headlineRect.width * 0.12f, this.headlineRect.width * 0.12f);
        // The help button is 30% of the logo's size and sits above the logo, near the right edge
        // of the screen.
        this.helpButtonRect             = new Rect((Screen.width - this.logoRect.width * 0.35f), this.logoRect.y - (this.logoRect.width * 0.31f), this.logoRect.width * 0.3f, this.logoRect.width * 0.3f);

        // tooltip rect
        float width                     = (1.4249011f * (Screen.width * 0.3f));
        float height                    = (width * 0.701803f);
        this.tooltipRect                = new Rect(Screen.width - (width * 1.05f), this.logoRect.y - height, width, height);

        // The text is pushed down by a twelfth of the tooltip height and sized at 8% of it, which
        // gives 25 and 24 at the example size.
        float toolTipBuffer             = height * (1f / 12f);
        Vector2 bufferOffset            = this.toolTipStyle.contentOffset;
        bufferOffset.y                  = (toolTipBuffer);
        this.toolTipStyle.contentOffset = (bufferOffset);
        this.toolTipStyle.fontSize      = (int) (0.080f * height);
    }

    // load ticker text from dict -----
    public virtual void LoadNextFeed(System.Collections.Generic.Dictionary<string, System.String[]> d, string type, int stringSetNum)
    {
        if (d.ContainsKey(type))
        {
            System.String[] tArray  = d[type];
            int tArrayLength        = tArray.Length;
            int index               = UnityEngine.Random.Range(0, tArrayLength);
            this.stringSet[stringSetNum] = tArray[index];
        }
        else
        {
            this.stringSet[stringSetNum] = "No entry for this subject.";
        }
    }

    /// <summary>
    /// Only the headline slot changes, and Update calls this when the news line wraps.
    /// </summary>
    public virtual void LoadNextHeadline(string type)
    {
        this.stringSet[2] = this.headlineFeed[type];
    }

    // speak for state -----
    public virtual System.Collections.IEnumerator LoadClip()
    {
        // Cleared first so that Update does not start a second cycle on the next frame.
        this.playClip           = false;
        int delay               = 60;
        if (this.clipState == "Intro")
        {
            this.clipState                  = String.Empty;
            AudioClip[]         tSounds     = this.audioFeed["Intro"];

            this.audioObject.audio.clip     = tSounds[0];
            this.audioObject.audio.Play();
            delay                           = 60;
        }
        else
        {
            String              tGriefState = this.griefControl.GetGriefState();
            AudioClip[]         tSounds     = this.audioFeed[tGriefState];
            int                 tSoundIndex = tSounds.Length;
            // The random index covers the whole array; for "Calm" with four clips it is 0 to 3.
            tSoundIndex                     = UnityEngine.Random.Range(0, tSoundIndex);

            this.audioObject.audio.clip     = tSounds[tSoundIndex];
            this.audioObject.audio.Play();
            delay                           = 30;
        }

        yield return new UnityEngine.WaitForSeconds(delay);

        this.playClip           = true;
    }

    // shift ticker text, load more -----
    public virtual void Update()
    {
        this.twitterFeedRect.x = (this.twitterFeedRect.x - (Screen.width * 0.1f * Time.deltaTime));
        this.newsFeedRect.x = (this.newsFeedRect.x - (Screen.width * 0.1f * Time.deltaTime));

        // A line that has fully left the section gets new text and restarts at the right edge of
        // the screen. The headline changes together with the news line.
        if (this.twitterFeedRect.xMax <= this.tickerSectionRect.x)
        {
            this.LoadNextFeed(this.twitterFeed, this.nextState, 0);
            this.twitterFeedRect.x = Screen.width;
        }

        if (this.newsFeedRect.xMax <= this.tickerSectionRect.x)
        {
            this.LoadNextFeed(this.newsFeed, this.nextState, 1);
            this.newsFeedRect.x = Screen.width;
            this.LoadNextHeadline(this.nextState);
        }

        if (this.playClip)
            this.StartCoroutine_Auto(this.LoadClip());
    }

    // draw ticker box, text -----
    public virtual void OnGUI()
    {
        GUI.Box(this.tickerSectionRect, string.Empty, this.tickerSectionStyle);
        GUI.Box(this.headlineRect, this.stringSet[2], this.headerStyle);
        GUI.Box(this.twitterFeedRect, this.stringSet[0], this.tickerFeedStyle);
        GUI.Box(this.newsFeedRect, this.stringSet[1], this.tickerFeedStyle);
        GUI.DrawTexture(this.logoRect, this.logoTexture);

        // Event.current.mousePosition uses GUI coordinates with the origin at the top left, which
        // is the same space as the rects.
        if (this.helpButtonRect.Contains(Event.current.mousePosition))
            this.swapTooltip = true;
        else
            this.swapTooltip = false;

        if (this.swapTooltip)
        {
            UnityEngine.Debug.Log("Show");

            string tooltip = ("HELP SECTION" + "\n\n" +
                "W = Move Forward" +
                "\n Mouse/A+D = Rotate Stompster" +
                "\n" + "Hold shift = Run" +
                "\n" + "T = Target Spaceship when Close"
                + "\n" + "Space = Atomic Breath"
                + "\n\n" + "Try to save citizens "
                + "\n" + "from the Spaceships!");

            GUI.Box(this.tooltipRect, tooltip, this.toolTipStyle);
        }

        // Drawn last, so the help button sits over the tooltip.
        GUI.Box(this.helpButtonRect, string.Empty, this.helpStyle);
    }
}
