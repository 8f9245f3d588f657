// The components that no scene of the game uses, each in the smallest setup it needs.
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class Parts : Play
{
    [Fact]
    public void BreathControlAimsFellsDamagesAndOverloads()
    {
        // The city gives the breath its targets; the rig sits at the monster's mouth.
        Load("Alpha3");
        var monster = Find("Stompster_NewWalk");
        // The rig sits 0.5 up and 1.6 along z from the monster, with a line child, a clip, stream
        // and burst particle systems and overload meter textures that must be drawn after one
        // frame.
        Make("Line_Breath", 0, 0, 0, monster).AddComponent<LineRenderer>();
        var rig = Make("Breath", 0, 0.5f, 1.6f, monster);
        rig.AddComponent<AudioSource>().clip = Clip("Fire Breath", 2);
        var breath = rig.AddComponent<BreathControl>();
        breath.breathStream = rig.AddComponent<ParticleSystem>();
        breath.breathBurst = Make("Burst", 0, 0, 0, rig).AddComponent<ParticleSystem>();
        breath.stompster = breath.body = monster;
        breath.mixTransform = monster.transform;
        breath.overloadBack = Tex("OverloadMeter");
        breath.overloadPointer = Tex("OverloadPointer");
        // The overload blast is a prefab with a 4-unit trigger sphere and OverloadControl, given
        // to the breath as its explosion object.
        var blast = Prefab("Overload");
        blast.AddComponent<SphereCollider>().radius = 4;
        blast.GetComponent<SphereCollider>().isTrigger = true;
        blast.AddComponent<OverloadControl>();
        breath.explosionObject = blast;
        // The ship with the largest x is the aim target and its body goes to layer 9; Block_4 is
        // moved to (4.7, 2, 13) and stretched to 3 units tall.
        var ship = All<SpaceshipControl>().OrderBy(s => s.transform.position.x).Last();
        ship.spaceshipBody.gameObject.layer = 9;
        var block = Find("Block_4");
        block.transform.position = new Vector3(4.7f, 2, 13);
        block.transform.localScale = new Vector3(1, 3, 1);
        Scenes.Frame();
        Assert.True(Drawn("OverloadMeter") && Drawn("OverloadPointer"));

        // Fire plays at once but the stream has not started at 0.1 s; by 0.3 s it has, with sound,
        // aimed within 1° of the ship body, and Block_4 is falling.
        Host.Held.Add("space");
        Wait(0.1f);
        Assert.False(breath.breathStarted);
        Assert.True(monster.animation.IsPlaying("Fire"));
        Wait(0.2f);
        Assert.True(breath.breathStarted && rig.audio.isPlaying);
        Assert.Equal(0, Vector3.Angle(rig.transform.forward, ship.spaceshipBody.position - rig.transform.position), 1);
        Assert.True(block.animation.IsPlaying("Fall"));
        // The ship keeps 3 health at 0.3 s and has 2 at 1.9 s, when overload reads about 10.
        Assert.Equal(3, ship.health);
        Wait(1.6f);
        Assert.Equal(2, ship.health);
        Assert.InRange(breath.overload, 9.9f, 10.1f);
        Host.Held.Clear();
        // Releasing space stops stream and sound within a frame, after which overload drains by 1
        // per second, checked to one decimal.
        Scenes.Frame();
        Assert.False(breath.breathStarted || rig.audio.isPlaying);
        float overload = breath.overload;
        Wait(1);
        Assert.Equal(overload - 1, breath.overload, 1);

        // With every ship moved far off, 0.4 s of breath leaves the rig at 270° local pitch, which
        // by Unity's convention turns its forward to the parent's up axis.
        foreach (var s in All<SpaceshipControl>()) s.transform.position = new Vector3(80, 4.5f, -80);
        Hold("space", 0.4f);
        Assert.Equal(270, rig.transform.localEulerAngles.x, 1);

        // A ship and a citizen are placed near the origin and overload is set to −4.99; within 0.1
        // s the breath is in overload with one blast clone.
        All<SpaceshipControl>()[0].transform.position = new Vector3(3, 4.5f, 3);
        var citizen = All<PeopleAI>()[0];
        citizen.transform.position = new Vector3(-3, 0.8f, -3);
        breath.overload = -4.99f;
        Wait(0.1f);
        Assert.True(breath.isOverload);
        Assert.Equal(1, Count("Overload(Clone)"));
        // After 1.5 s overload has ended, the citizen is destroyed, one ship remains and Tower_1
        // falls; the blast clone is gone 0.5 s later.
        Wait(1.5f);
        Assert.False(breath.isOverload);
        Assert.False(citizen);
        Assert.Single(All<SpaceshipControl>());
        Assert.True(Find("Tower_1").animation.IsPlaying("Fall"));
        Wait(0.5f);
        Assert.Equal(0, Count("Overload(Clone)"));
    }

    /// <summary>
    /// Clears the host and builds the smallest walking set: a ground box with its top at y 0, a
    /// shakeable camera1 at (0, 5, −5), a Footstep source and a walker 2 units up carrying the
    /// given component type.
    /// </summary>
    static GameObject Walker(System.Type control)
    {
        Host.Clear();
        Box(Make("Ground", 0, -0.5f, 0, tag: "Ground"), 100, 1, 100);
        Make("camera1", 0, 5, -5, tag: "camera1").AddComponent<shake>();
        Make("Footstep", 0, 0, 0).AddComponent<AudioSource>().clip = Clip("Footstep", 0.5f);
        var walker = Make("Walker", 0, 2, 0);
        walker.AddComponent(control);
        return walker;
    }

    [Fact]
    public void WalkControlV2StepsRunsAndTurns()
    {
        var walker = Walker(typeof(StompsterWalkControlV2));
        var body = Make("Body", 0, 0, 0, walker);
        // The body gets Walk_L, Walk_R and Turn clips; the feet at (±1, −2, 0) under the walker
        // rest on the ground top.
        Clips(body, ("Walk_L", 1, false), ("Walk_R", 1, false), ("Turn", 1.5f, false));
        var control = walker.GetComponent<StompsterWalkControlV2>();
        control.body = body;
        control.leftFoot = Make("FootL", -1, -2, 0, walker);
        control.rightFoot = Make("FootR", 1, -2, 0, walker);
        control.smoke = Prefab("Smoke");
        Scenes.Frame();

        // "q" reparents the walker under a Pivot; at 0.5 s its yaw is 25–26° and it stays exactly
        // 1 unit from (1, 2, 0), the point above the right foot, so the turn swings about that
        // foot.
        Hold("q");
        Assert.Equal("Pivot", walker.transform.parent.name);
        Wait(0.5f);
        Assert.InRange(walker.transform.eulerAngles.y, 25, 26);
        Assert.Equal(1, Vector3.Distance(walker.transform.position, new Vector3(1, 2, 0)), 3);
        // By 1.1 s the pivot is released, the state is 0, the footstep plays, the camera is shaken
        // off (0, 5, −5) and the smoke clone hangs under the left foot; 0.4 s later the camera is
        // back.
        Wait(0.6f);
        Assert.Null(walker.transform.parent);
        Assert.Equal(0, control.locomotionState);
        Assert.True(Get<AudioSource>("Footstep").isPlaying);
        Assert.NotEqual(new Vector3(0, 5, -5), Find("camera1").transform.position);
        Assert.Equal(control.leftFoot.transform, Find("Smoke(Clone)").transform.parent);
        Wait(0.4f);
        Assert.Equal(new Vector3(0, 5, -5), Find("camera1").transform.position);

        var from = walker.transform.position;
        // 1.5 s of "w" covers 10–25 units; 1 s of "d" then adds 50° of yaw, to whole degrees.
        Hold("w");
        Wait(1.5f);
        Assert.Equal(0, control.locomotionState);
        Assert.InRange(Vector3.Distance(from, walker.transform.position), 10, 25);

        float heading = walker.transform.eulerAngles.y;
        Hold("d", 1);
        Assert.Equal(heading + 50, walker.transform.eulerAngles.y, 0);
        Assert.Equal(0, control.locomotionState);
    }

    [Fact]
    public void WalkControlPivotsAroundTheOtherFoot()
    {
        var walker = Walker(typeof(StompsterWalkControl));
        var control = walker.GetComponent<StompsterWalkControl>();
        control.leftHip = Make("HipL", -1, -0.5f, 0, walker);
        control.rightHip = Make("HipR", 1, -0.5f, 0, walker);
        control.leftFoot = Make("stompster_footL_jnt", -1, -1.5f, 0, walker);
        control.rightFoot = Make("stompster_footR_jnt", 1, -1.5f, 0, walker);
        Scenes.Frame();
        // One frame poses the feet in mirror: right at (0, 20, 10), left at (0, 340, 350), that is
        // −20° and −10°.
        Assert.Equal(new Vector3(0, 20, 10), control.rightFoot.transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 340, 350), control.leftFoot.transform.localEulerAngles);

        // While "q" is held the left hip is set to (330, 0, 30) and the walker hangs under a
        // parent at (1, 0, 0), straight under the right foot at ground level; 1 s gives 20° of
        // yaw.
        Host.Held.Add("q");
        Scenes.Frame();
        Assert.Equal(new Vector3(330, 0, 30), control.leftHip.transform.localEulerAngles);
        Assert.Equal(new Vector3(1, 0, 0), walker.transform.parent.position);
        Wait(1);
        Assert.Equal(20, walker.transform.eulerAngles.y, 0);
        // Releasing drops the parent and zeroes the left hip; 1 s of "e" turns back to 0° and
        // leaves the right hip at zero.
        Host.Held.Clear();
        Scenes.Frame();
        Assert.Null(walker.transform.parent);
        Assert.Equal(Vector3.zero, control.leftHip.transform.localEulerAngles);

        Hold("e", 1);
        Assert.Equal(0, walker.transform.eulerAngles.y, 0);
        Assert.Equal(Vector3.zero, control.rightHip.transform.localEulerAngles);
    }

    [Fact]
    public void CharacterControlMovesFallsAndTurns()
    {
        // The walker gets Unity's CharacterController, starts at y 3 and is driven by
        // characterControl at speed 6.
        var walker = Walker(typeof(CharacterController));
        walker.transform.position = new Vector3(0, 3, 0);
        var control = walker.AddComponent<characterControl>();
        control.speed = 6;
        // After 1 s it rests at y 1 to two decimals; 1 s of "w" moves z by about 6 (speed 6 × 1
        // s), and 1 s of "d" moves x by about 6 while yawing about 10°.
        Wait(1);
        Assert.Equal(1, walker.transform.position.y, 2);
        Hold("w", 1);
        Assert.InRange(walker.transform.position.z, 5.8f, 6.2f);
        Hold("d", 1);
        Assert.InRange(walker.transform.position.x, 5.8f, 6.2f);
        Assert.InRange(walker.transform.eulerAngles.y, 9.5f, 10.5f);
        // With controlable false, "w" no longer moves the walker.
        control.controlable = false;
        Hold("w", 1);
        Assert.InRange(walker.transform.position.x, 5.8f, 6.2f);
    }
}
