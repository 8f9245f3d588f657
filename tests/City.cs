// The city scene, Alpha3.
using System.Linq;
using UnityEngine;
using Xunit;

public class City : Play
{
    /// <summary>
    /// Looked up by name on every access, so each read returns whatever object carries that name at
    /// that moment.
    /// </summary>
    static GameObject Monster => Find("Stompster_NewWalk");
    /// <summary>
    /// Recomputed and sorted by world x on every access, so Ships[0] is the ship with the smallest
    /// x; once a ship is destroyed the remaining indices shift, which is why tests that destroy
    /// ships keep their own array.
    /// </summary>
    static SpaceshipControl[] Ships => All<SpaceshipControl>().OrderBy(s => s.transform.position.x).ToArray();

    [Fact]
    public void WalkRunTurnAndNoControlDuringGrief()
    {
        Load("Alpha3");
        var body = Monster.transform;
        var control = Monster.GetComponent<ThirdPersonController>();
        Host.Held.Add("w");
        // Half a second of "w" must leave the walk animation playing; the position checks below
        // follow one more frame after the held keys are cleared.
        Wait(0.5f);
        Assert.True(control.IsMoving());
        Assert.True(Monster.animation.IsPlaying("ClumsyWalk"));
        Host.Held.Clear();
        Scenes.Frame();
        Assert.False(control.IsMoving());
        Assert.True(Monster.animation.IsPlaying(control.idleAnimation.name));
        // About 2 units of travel along z in roughly 0.5 s, a walking speed near 4 units per
        // second, while the height stays at 3 to two decimals.
        Assert.InRange(body.position.z, 1.9f, 2.1f);
        Assert.Equal(0, body.position.y - 3, 2);

        Hold("d", 1);
        // One second of "d" brings the yaw to 89–92°, a turn rate near 90° per second, so the body
        // now faces +x.
        Assert.InRange(body.eulerAngles.y, 89, 92);
        Hold("w,left shift", 0.5f);
        // With shift added, 0.5 s carries the body to x ≈ 5, about 10 units per second, well above
        // the walking pace checked earlier.
        Assert.InRange(body.position.x, 4.9f, 5.1f);

        // With griefControl set, the same input leaves x where it was and IsMoving false, so the
        // controller ignores movement while this flag is on.
        control.griefControl = true;
        Hold("w", 0.5f);
        Assert.InRange(body.position.x, 4.9f, 5.1f);
        Assert.False(control.IsMoving());
    }

    [Fact]
    public void AFootMeetingTheGroundWhileMovingStomps()
    {
        Load("Alpha3");
        // The left foot joint is moved by hand: raising it one unit and lowering it back simulates
        // a step, and only the landing, with "w" held, counts as a stomp.
        var foot = Find("stompster_footL_jnt").transform;
        var control = Monster.GetComponent<ThirdPersonController>();
        Host.Held.Add("w");
        Scenes.Frame();
        foot.localPosition += Vector3.up;
        Scenes.Frame();
        Assert.False(control.isStomping);
        foot.localPosition -= Vector3.up;
        Scenes.Frame();
        Assert.True(control.isStomping);
        // A stomping landing spawns exactly one BuildingSmoke clone and plays the Footstep source.
        Assert.Equal(1, Count("BuildingSmoke(Clone)"));
        Assert.True(Get<AudioSource>("Footstep").isPlaying);
        Host.Held.Clear();
        Scenes.Frame();
        // Two frames after the input is released the stomp flag has cleared.
        Scenes.Frame();
        Assert.False(control.isStomping);

        // Repeating the lift and landing with no movement key held gives no stomp and no second
        // smoke clone, so a stomp needs both a landing and movement.
        foot.localPosition += Vector3.up;
        Scenes.Frame();
        foot.localPosition -= Vector3.up;
        Scenes.Frame();
        Assert.False(control.isStomping);
        Assert.Equal(1, Count("BuildingSmoke(Clone)"));
    }

    [Fact]
    public void CamerasFollowShakeAndSwitchChannel()
    {
        Load("Alpha3");
        // Half a second each of "a" and "w" leaves the monster turned and moved away from its
        // start before the camera checks.
        Hold("a", 0.5f);
        Hold("w", 0.5f);
        var monster = Monster.transform;
        var camera1 = Find("camera1").transform;
        // camera1 must sit exactly at this world-space offset from the monster regardless of its
        // heading, and MapCamera 5 units straight above it with the same yaw to three decimals.
        var follow = monster.position + new Vector3(-0.03f, 2.5f, -2);
        Assert.Equal(follow, camera1.position);
        Assert.Equal(monster.position + new Vector3(0, 5, 0), Find("MapCamera").transform.position);
        Assert.Equal(monster.eulerAngles.y, Find("MapCamera").transform.eulerAngles.y, 3);

        // A shake moves camera1 off the follow point for at least the next frame, and the camera
        // is back on it within half a second.
        Get<shake>("camera1").Shake();
        Scenes.Frame();
        Assert.NotEqual(follow, camera1.position);
        Wait(0.5f);
        Assert.Equal(follow, camera1.position);

        // Setting state 2 together with the switch flag makes the next frame render through
        // "Channel 2" ahead of MapCamera, and the flag is consumed.
        var channel = Get<ChangeChannel>("camera1");
        channel.state = 2;
        channel.shouldSwitch = true;
        Scenes.Frame();
        Assert.Equal(new[] { "Channel 2", "MapCamera" }, Host.Cameras().Select(c => c.name));
        Assert.False(channel.shouldSwitch);
    }

    [Fact]
    public void TargetAndBreathDamageShipsAndFellBuildings()
    {
        Load("Alpha3");
        // Of the two ships sorted by x, index 1 has the larger x; "t" toggles targeting on it: on,
        // off, then on again before breathing.
        var ship = Ships[1];
        Hold("t");
        Assert.True(ship.isTarget);
        Assert.True(Drawn("reticuleTest"));
        Hold("t");
        Assert.False(ship.isTarget);
        Hold("t");
        Hold("space");
        Assert.True(Get<BreathControlV2>("Breath_V2").isBreathing);
        Assert.True(Monster.animation.IsPlaying("Fire"));
        Assert.True(Get<AudioSource>("Breath_V2").isPlaying);
        // Health is already 2 while the breath is running, and breathing has stopped again 2 s
        // later.
        Assert.Equal(2, ship.health);
        Wait(2);
        Assert.False(Get<BreathControlV2>("Breath_V2").isBreathing);

        // A fourth "t" clears the target, so the next breath goes into the city instead: Tower_2
        // starts to fall within 0.2 s and collateral damage reaches at least 10.
        Hold("t");
        Assert.False(ship.isTarget);
        Hold("space");
        Wait(0.2f);
        Assert.True(Find("Tower_2").animation.IsPlaying("Fall"));
        Assert.True(Get<CityController>("camera1").collateralDamage >= 10);

        Wait(2);
        // Raising the grief state by one disables the breath, so "space" no longer starts it.
        Monster.GetComponent<StompsterGriefController>().IncramentState(1);
        Hold("space");
        Assert.False(Get<BreathControlV2>("Breath_V2").isBreathing);
    }

    [Fact]
    public void BuildingsFallSpawnCountAndGo_NuclearBlast_SmokeShakes()
    {
        Load("Alpha3");
        var tower = Find("Tower_2");
        // Walking for 1.4 s from the spawn fells Tower_2; its fall spawns 12 citizens and 3 each
        // of rubble, plume and smoke, and sets collateral damage to 30.
        Hold("w", 1.4f);
        Assert.True(tower.animation.IsPlaying("Fall"));
        Assert.Equal(12, Count("Citizen(Clone)"));
        Assert.Equal(3, Count("SmallRubble(Clone)"));
        Assert.Equal(3, Count("SmokePlume(Clone)"));
        Assert.Equal(3, Count("BuildingSmoke(Clone)"));
        Assert.Equal(30, Get<CityController>("camera1").collateralDamage);
        // The same fall raises grief to Cautious and queues the AntiStompster ticker.
        Assert.Equal(GriefState.Cautious, Monster.GetComponent<StompsterGriefController>().state);
        Assert.Equal("AntiStompster", Get<TickerControlV2>("camera1").nextState);
        Wait(1.5f);
        // Unity objects convert to false once destroyed, so this checks that the tower is gone 1.5
        // s later.
        Assert.False(tower);

        var block = Find("Block_5");
        // A BuildingSmoke clone dropped at Block_5 makes that block play its shake animation on
        // the next frame.
        Object.Instantiate(Host.Assets["BuildingSmoke"], block.transform.position, Quaternion.identity);
        Scenes.Frame();
        Assert.True(block.animation.IsPlaying("Shake"));

        // Destroying the plant with the cause "Other" spawns a Nuke clone on the next frame and
        // leaves grief at Cautious.
        Get<BuildingStats>("NuclearPlant").DestroyBuilding("Other");
        Scenes.Frame();
        var nuke = Find("Nuke(Clone)");
        Assert.Equal(GriefState.Cautious, Monster.GetComponent<StompsterGriefController>().state);
        Wait(5);
        // After 5 s the nuke's trigger radius is 50 to whole units; Block_7 has been destroyed
        // while Block_8 remains, and the nuke itself is gone 20 s later.
        Assert.Equal(50, nuke.GetComponent<SphereCollider>().radius, 0);
        Assert.False(Find("Block_7"));
        Assert.True(Find("Block_8"));
        Wait(20);
        Assert.False(nuke);
    }

    [Fact]
    public void CitizensWanderDieCountedAndAreSaved()
    {
        Load("Alpha3");
        // Exactly one citizen starts abducted on the positive-x side; Single throws if there are
        // none or several.
        var abducted = All<PeopleAI>().Single(p => p.isAbducted && p.transform.position.x > 0);
        Wait(1);
        // After 1 s it has been lifted above y = 1; one hit on Ships[1] releases it, and it is
        // immediately back at 0.8, the height free citizens keep.
        Assert.True(abducted.transform.position.y > 1);
        Ships[1].DamageShip();
        Assert.False(abducted.isAbducted);
        Assert.Equal(0.8f, abducted.transform.position.y, 3);
        // Freeing a citizen queues the ProStompster ticker.
        Assert.Equal("ProStompster", Get<TickerControlV2>("camera1").nextState);

        // A free citizen must change heading and move more than 1 unit within 5 s while staying at
        // y = 0.8.
        var citizen = All<PeopleAI>().First(p => !p.isAbducted);
        var start = citizen.transform.position;
        float heading = citizen.transform.eulerAngles.y;
        Wait(5);
        Assert.NotEqual(heading, citizen.transform.eulerAngles.y);
        Assert.True(Vector3.Distance(start, citizen.transform.position) > 1);
        Assert.Equal(0.8f, citizen.transform.position.y, 3);

        // Panel().monster is a decimal string; one citizen killed with the cause "Stompster"
        // raises it by exactly one and sets stompsterCasualties to 1.
        int lost = int.Parse(Panel().monster);
        citizen.Die("Stompster");
        Scenes.Frame();
        Assert.False(citizen);
        Assert.Equal((lost + 1).ToString(), Panel().monster);
        Assert.Equal(1, Get<CityController>("camera1").stompsterCasualties);
    }

    [Fact]
    public void CarsDriveTurnBumpAndAreKicked()
    {
        Load("Alpha3");
        // The first car with negative x; after 0.5 s it has moved exactly 2.5 units along its
        // forward, a speed of 5 units per second.
        var car = All<CarAI>().First(c => c.transform.position.x < 0);
        var start = car.transform.position;
        Wait(0.5f);
        Assert.Equal(start + car.transform.forward * 2.5f, car.transform.position);
        float heading = car.transform.eulerAngles.y;
        // Zeroing turnTimer forces a turn within 0.5 s; the yaw change must be a multiple of 90°
        // to two decimals, for example 0° to 270° gives 270 % 90 = 0.
        car.turnTimer = 0;
        Wait(0.5f);
        Assert.Equal(0, Mathf.Abs(car.transform.eulerAngles.y - heading) % 90, 2);

        var at = car.transform.position;
        float speed = car.speed;
        // A half-unit wall box placed on the car: within 0.2 s its speed is negated and it holds
        // its position, and it has moved off again 0.2 s later.
        Scenes.Box(Scenes.Make("Wall", at.x, at.y, at.z), 0.5f, 0.5f, 0.5f);
        Wait(0.2f);
        Assert.Equal(-speed, car.speed);
        Assert.Equal(at, car.transform.position);
        Wait(0.2f);
        Assert.NotEqual(at, car.transform.position);

        // Two units along +z from the monster and 2.4 below its origin the car gets kicked: two
        // frames later it is on layer 15, unconstrained and playing its sound, above y = 1 after
        // 0.3 s, and destroyed with one explosion after 1.8 s more.
        car.transform.position = Monster.transform.position + new Vector3(0, -2.4f, 2);
        Scenes.Frame();
        Scenes.Frame();
        Assert.Equal(15, car.gameObject.layer);
        Assert.Equal(RigidbodyConstraints.None, car.rigidbody.constraints);
        Assert.True(car.GetComponent<AudioSource>().isPlaying);
        Wait(0.3f);
        Assert.True(car.transform.position.y > 1);
        Wait(1.8f);
        Assert.False(car);
        Assert.Equal(1, Count("CarExplosion(Clone)"));
    }

    [Fact]
    public void ShipsAbductAreHitEscapeAndDie_LaserFellsBuildings()
    {
        Load("Alpha3");
        var ship = Ships[1];
        var victim = All<PeopleAI>().Single(p => p.isAbducted && p.transform.position.x > 0);
        // Ships[1] starts in spaceshipState 2 with its beam rings at height 0; after 5.5 s the
        // abducted citizen is gone, the state is back to 0 and spaceshipCasualties is 2.
        Assert.Equal(2, ship.spaceshipState);
        Scenes.Frame();
        Assert.Equal(0, Find("BeamRings(Clone)").transform.position.y, 3);
        Wait(5.5f);
        Assert.False(victim);
        Assert.Equal(0, ship.spaceshipState);
        Assert.Equal(2, Get<CityController>("camera1").spaceshipCasualties);

        // Each DamageShip takes one health from the starting 3; the first hit plays sparks and the
        // Impact animation, queues the Spaceship ticker and sends the ship more than 20 units away
        // within 1.1 s.
        ship.DamageShip();
        Assert.Equal(2, ship.health);
        Assert.True(ship.sparkParticles.isPlaying && ship.spaceshipBody.animation.IsPlaying("Impact"));
        Assert.Equal("Spaceship", Get<TickerControlV2>("camera1").nextState);
        var before = ship.transform.position;
        Wait(1.1f);
        Assert.True(Vector3.Distance(before, ship.transform.position) > 20);

        // The third hit, with no pause after it, destroys the ship: the ticker turns ProStompster
        // at once, and after the next frame the ship is gone with one explosion.
        ship.DamageShip();
        Wait(1.1f);
        ship.DamageShip();
        Assert.Equal("ProStompster", Get<TickerControlV2>("camera1").nextState);
        Scenes.Frame();
        Assert.False(ship);
        Assert.Equal(1, Count("spaceshipExplosion(Clone)"));

        // Ships is recomputed, so index 0 is now the only remaining ship.
        var other = Ships[0];
        var laser = other.spaceshipLaser;
        Assert.False(laser.activeSelf);
        // Its laser is off at first, on by 1.7 s, and off again a second later.
        Wait(1.7f);
        Assert.True(laser.activeSelf);
        float turn = laser.transform.eulerAngles.y;
        Scenes.Frame();
        // Adding 540, taking % 360 and subtracting 180 wraps the yaw change into −180…180 and
        // keeps the left operand of % positive: from 359° to 1.5° gives (1.5 − 359 + 540) % 360 −
        // 180 = 2.5, inside the 1.9–3.1° per-frame range.
        Assert.InRange(Mathf.Abs((laser.transform.eulerAngles.y - turn + 540) % 360 - 180), 1.9f, 3.1f);
        Wait(1);
        Assert.False(laser.activeSelf);

        // A standing block is chosen and the ship placed 8 units back along z and 2.5 above it,
        // with the laser forced on, pitched 15° and not rotating; one frame later the block falls
        // and spaceship collateral rises by exactly 10.
        var block = All<BuildingStats>().First(b => b.health > 0 && b.name.StartsWith("Block")).gameObject;
        int collateral = Get<CityController>("camera1").spaceshipCollatoralDamage;
        laser.SetActive(true);
        other.transform.position = block.transform.position + new Vector3(0, 2.5f, -8);
        laser.transform.rotation = Quaternion.Euler(15, 0, 0);
        Get<UFOLaserRotation>(laser.name).rotateSpeed = 0;
        Scenes.Frame();
        Assert.True(block.animation.IsPlaying("Fall"));
        Assert.Equal(collateral + 10, Get<CityController>("camera1").spaceshipCollatoralDamage);
    }

    [Fact]
    public void PanelCountsAndTheLastShipBringsTheReport()
    {
        Load("Alpha3");
        var city = Get<CityController>("camera1");
        // The panel's two strings start at ("0", "0"), the first shows 30 once Tower_2 has fallen,
        // matching the collateral damage checked earlier, and six seconds later they read 32 and
        // 2.
        Assert.Equal(("0", "0"), Panel());
        Hold("w", 1.4f);
        Assert.Equal(("30", "0"), Panel());
        Wait(6);
        Assert.Equal(("32", "2"), Panel());

        // Destroying every ship ends the game on the next frame: time scale is 0 and the damage
        // report, its endscreen images and the rank title are drawn.
        foreach (var ship in Ships) ship.DestroyShip();
        Scenes.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Drawn("DAMAGE REPORT"));
        Assert.True(Drawn("endscreen_stomp_09") && Drawn("endscreen_ufo_01"));
        Assert.Equal("Rank:\nDefinitely a Monster", city.finishTitleString);
        // Clicking the centre of the drawn CREDITS rectangle loads the Credit scene.
        var credits = Host.Drawn.Single(d => d.text == "CREDITS").rect;
        Point(credits.center.x, credits.center.y, true);
        Assert.Equal("Credit", Scenes.Current);

        Load("Alpha3");
        foreach (var ship in Ships) ship.DestroyShip();
        Scenes.Frame();
        // From the report, "escape" returns to Cinematic, where clicking (500, 700), the start
        // button position used in the Intro tests, leads to Scene2 being shown within 6 s.
        Hold("escape");
        Assert.Equal("Cinematic", Scenes.Current);
        Point(500, 700, true);
        Wait(6);
        Assert.True(Shows(Get<Camera>("Main Camera"), "Scene2"));
    }

    [Fact]
    public void TickerScrollsReloadsSpeaksAndHelps()
    {
        Load("Alpha3");
        Assert.True(Drawn("Stompster Watch"));
        // The first drawn text starting with "@" is the scrolling social line; 1 s later the same
        // line sits 192 units further left, to whole units.
        var social = Host.Drawn.First(d => d.text.StartsWith("@"));
        Wait(1);
        Assert.Equal(social.rect.x - 192, Host.Drawn.First(d => d.text.StartsWith("@")).rect.x, 0);
        // Forcing the AntiStompster state makes its headline and message appear within 24 s.
        Get<TickerControlV2>("camera1").SetState("AntiStompster");
        Wait(24);
        Assert.True(Drawn("Stompster: Monster?"));
        Assert.Contains(Host.Drawn, d => d.text == "Stompster's a big meany! Tonight at 6.");

        var voice = Get<AudioSource>("VoiceOver");
        Assert.Equal("Clip_intro", voice.clip.name);
        // The voice-over starts on Clip_intro and 36 s later plays another Clip_ clip whose name
        // contains "alm".
        Wait(36);
        Assert.StartsWith("Clip_", voice.clip.name);
        Assert.Contains("alm", voice.clip.name);

        // Point without the click flag acts as a hover, as the Intro button tests show: over
        // (1870, 700) the help text is drawn and over (900, 500) it is not.
        Point(1870, 700);
        Assert.Contains(Host.Drawn, d => d.text.StartsWith("HELP SECTION"));
        Point(900, 500);
        Assert.DoesNotContain(Host.Drawn, d => d.text.StartsWith("HELP SECTION"));
    }

    [Fact]
    public void MapAndPointerCountAndPointAtShips()
    {
        Load("Alpha3");
        var map = Get<Camera>("MapCamera");
        // The map viewport, rounded to two decimals, sits at x 0.03, y 0.75 with width 0.1 in
        // normalised screen units.
        Assert.Equal(new[] { 0.03f, 0.75f, 0.1f }, new[] { map.rect.x, map.rect.y, map.rect.width }.Select(v => (float)System.Math.Round(v, 2)));
        Assert.True(Drawn("MapOverlay") && Drawn("Stompster Watch") && Drawn("INVADERS: 2"));

        var pointer = Find("Pointer").transform;
        var ships = Ships;
        // Sorted once by distance, so near[1] still names the second ship after near[0] is
        // destroyed; the pointer must face the nearest live ship within 1°, updated two frames
        // after each destruction.
        var near = ships.OrderBy(s => Vector3.Distance(s.spaceshipBody.position, pointer.position)).ToArray();
        Assert.Equal(0, Vector3.Angle(pointer.forward, near[0].spaceshipBody.position - pointer.position), 1);
        near[0].DestroyShip();
        Scenes.Frame();
        Scenes.Frame();
        Assert.True(Drawn("INVADERS: 1"));
        Assert.Equal(0, Vector3.Angle(pointer.forward, near[1].spaceshipBody.position - pointer.position), 1);
        near[1].DestroyShip();
        Scenes.Frame();
        Scenes.Frame();
        Assert.True(Drawn("INVADERS: 0"));
        // With no ships left the counter reads 0 and the arrow mesh is hidden.
        Assert.False(Find("Arrow").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void GriefRisesLocksSwitchesChannelAndCoolsDown()
    {
        Load("Alpha3");
        var grief = Monster.GetComponent<StompsterGriefController>();
        // Felling Tower_2 raises grief to Cautious, plays a reaction and the roar, locks movement
        // and breath, and puts Channel 3 first among the rendering cameras.
        Hold("w", 1.4f);
        Assert.Equal(GriefState.Cautious, grief.state);
        Assert.True(Monster.animation.IsPlaying("Reaction_1-A") || Monster.animation.IsPlaying("Reaction_1-B"));
        Assert.True(Get<AudioSource>("Roar").isPlaying);
        Assert.True(Monster.GetComponent<ThirdPersonController>().griefControl);
        Assert.False(Get<BreathControlV2>("Breath_V2").canShoot);
        Assert.Equal("Channel 3", Host.Cameras()[0].name);
        Wait(0.7f);
        Assert.True(Drawn("GriefMeter_05"));
        // By 2.1 s after the first check control, breath and camera1 are restored; grief is still
        // Cautious at 5.6 s and Calm by 7.1 s, with the meter back at 00 0.6 s later.
        Wait(1.4f);
        Assert.False(Monster.GetComponent<ThirdPersonController>().griefControl);
        Assert.True(Get<BreathControlV2>("Breath_V2").canShoot);
        Assert.Equal("camera1", Host.Cameras()[0].name);
        Wait(3.5f);
        Assert.Equal(GriefState.Cautious, grief.state);
        Wait(1.5f);
        Assert.Equal(GriefState.Calm, grief.state);
        Wait(0.6f);
        Assert.True(Drawn("GriefMeter_00"));

        // Two presses of "]" 2.5 s apart take grief up to Upset, where every tear particle system
        // plays.
        Hold("]");
        Wait(2.5f);
        Hold("]");
        Assert.Equal(GriefState.Upset, grief.state);
        Assert.True(grief.particleTears.All(t => t.isPlaying));
    }

    [Fact]
    public void BillboardsFaceCamera1()
    {
        Load("Alpha3");
        Wait(0.5f);
        // After 0.5 s the first SpriteFace must point its forward within 1° of the direction to
        // camera1.
        var sprite = All<SpriteFace>()[0].transform;
        var toCamera = Find("camera1").transform.position - sprite.position;
        Assert.Equal(0, Vector3.Angle(sprite.forward, toCamera), 1);
    }
}
