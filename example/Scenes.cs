// The game's scenes built in code, as the editor's scene files would load them: every object,
// component, inspector value, layer name and asset that the scripts look up. Assets are blank
// placeholders (textures and clips with a name and a length) and prefabs.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    public static string Current;

    public static void Load(string name)
    {
        Host.Clear();
        Project();
        Current = name;
        if (name == "Cinematic") Cinematic();
        else if (name == "Alpha3") Alpha3();
        else if (name == "Credit") Credit();
        else throw new ArgumentException("no scene " + name);
    }

    /// <summary>One frame; a level asked for with LoadLevel is loaded after it and runs its first frame.</summary>
    public static void Frame()
    {
        Host.Frame();
        if (Host.LevelToLoad == null) return;
        Load(Host.LevelToLoad);
        Host.Frame();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Host.Step) && !Host.QuitRequested; i++) Frame();
    }

    // Layer names and assets, as the project settings and the Resources folder give them.
    static void Project()
    {
        if (Host.Assets.Count > 0) return;
        string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Startscreen", "Buildings",
            "Scene1", "Scene2", "Scene3", "Scene4", "Scene5", "KickedCars", "Scene6", "Scene7", "Scene8" };
        for (int i = 0; i < layers.Length; i++)
            if (layers[i] != "") Host.Layers[layers[i]] = i;
        foreach (var clip in new[] { "Clip_intro", "Clip_calm01", "Clip_Calm01", "Clip_calm03", "Clip_calm04 with chant", "Clip_Cautious 01",
            "Clip_Cautious02", "Clip_Cautious03 with crowd", "Clip_Cautious04", "Clip_Upset01", "Clip_Upset03", "boos" })
            Host.Assets[clip] = Clip(clip, 20);
        Host.Assets["building fall short"] = Clip("building fall short", 2);
        Host.Assets["Car Kick"] = Clip("Car Kick", 1);
        for (int i = 0; i < 16; i++) Host.Assets["GriefTextures/GriefMeter_" + i.ToString("D2")] = Tex("GriefMeter_" + i.ToString("D2"));
        for (int i = 0; i <= 10; i++)
            foreach (var side in new[] { "stomp", "ufo" })
                Host.Assets["EndBars/endscreen_" + side + "_" + i.ToString("D2")] = Tex("endscreen_" + side + "_" + i.ToString("D2"));
        Host.Assets["reticuleTest"] = Tex("reticuleTest");

        Box(Asset("BuildingSmoke", typeof(ParticleSystem), typeof(ShakeBuildingControl)), 8, 3, 8, true);
        Asset("SmokePlume", typeof(ParticleSystem));
        Asset("SmallRubble", typeof(MeshRenderer));
        var nuke = Asset("Nuke", typeof(SphereCollider), typeof(NuclearExplosionControl));
        nuke.tag = "Explosion";
        nuke.GetComponent<SphereCollider>().isTrigger = true;
        nuke.GetComponent<SphereCollider>().radius = 0;
        Asset("spaceshipExplosion", typeof(ParticleSystem));
    }

    // A prefab in the Resources folder, with its components.
    static GameObject Asset(string name, params Type[] components)
    {
        var prefab = Prefab(name);
        foreach (var component in components) prefab.AddComponent(component);
        Host.Assets[name] = prefab;
        return prefab;
    }

    public static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
    public static Texture2D Tex(string name) => new Texture2D { name = name };
    public static GameObject Prefab(string name) => Host.Prefab(new GameObject(name));

    public static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    public static Animation Clips(GameObject g, params (string name, float length, bool loop)[] clips)
    {
        var animation = g.AddComponent<Animation>();
        foreach (var c in clips)
            animation.AddClip(new AnimationClip { name = c.name, length = c.length, wrapMode = c.loop ? WrapMode.Loop : WrapMode.Once }, c.name);
        return animation;
    }

    static int L(string name) => LayerMask.NameToLayer(name);

    static void Cinematic()
    {
        var cam = Make("Main Camera", 0.5f, 0.5f, -10, tag: "MainCamera", layer: L("Startscreen"));
        cam.AddComponent<Camera>().cullingMask = 1 << L("Default");
        var music = cam.AddComponent<AudioSource>();
        music.clip = Clip("Stompster Intro", 8);
        var start = cam.AddComponent<Start>();
        start.startTesture = Tex("StartButton");
        start.startHoverTesture = Tex("StartButton_Hover");
        start.swapSong = Clip("Stompster Theme", 60);
        cam.AddComponent<GUITexture>().texture = start.startTesture;
        cam.AddComponent<Control>();
        music.Play();

        var quitButton = Make("Quit", 0.5f, 0.5f, 0, layer: L("Startscreen"));
        var quit = quitButton.AddComponent<Quit>();
        quit.quitTesture = Tex("QuitButton");
        quit.quitHoverTesture = Tex("QuitButton_Hover");
        quitButton.AddComponent<GUITexture>().texture = quit.quitTesture;

        (string name, string layer)[] shots = { ("1UFO & Earth", "Scene1"), ("hand", "Scene2"), ("UFO", "Scene2"), ("3UFO People", "Scene3"),
            ("character", "Scene5"), ("6UFO", "Scene6"), ("stomp_tail", "Scene7"), ("8Volcano", "Scene8") };
        foreach (var (name, layer) in shots)
        {
            var shot = Make(name, 0, 0, name == "UFO" ? 10 : 0, layer: L(layer));
            shot.AddComponent<MeshRenderer>();
            shot.AddComponent<Animator>().enabled = name == "hand";
        }
        GameObject.Find("UFO").AddComponent<UFOMove>().isMove = true;
        GameObject.Find("3UFO People").AddComponent<Move>().isMove = true;
        GameObject.Find("6UFO").AddComponent<Blur>().isBlur = true;
        Make("openDoor", 0, 0, 0, layer: L("Scene7")).AddComponent<SpriteRenderer>();
    }

    static void Credit()
    {
        Make("Main Camera", 0, 1, -10, tag: "MainCamera").AddComponent<Camera>();
        var credits = Make("Credits", 0.5f, 0, 0);
        credits.AddComponent<GUIText>();
        credits.AddComponent<Credit>();
    }
}
