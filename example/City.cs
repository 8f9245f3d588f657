// The city scene, Alpha3: the monster, its cameras and HUD, buildings, citizens, cars and spaceships.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    static void Alpha3()
    {
        Box(Make("Ground", 0, -0.5f, 0, tag: "Ground"), 400, 1, 400);

        // The monster: 6 high, standing on the ground, facing +z.
        var monster = Make("Stompster_NewWalk", 0, 3, 0, tag: "Monster");
        var controller = monster.AddComponent<ThirdPersonController>();
        var body = monster.GetComponent<CharacterController>();
        body.radius = 1.5f;
        body.height = 6;
        Clips(monster, ("ClumsyWalk", 1.2f, true), ("IdleA", 2, true), ("IdleB", 2, true), ("Reaction_1-A", 2, false), ("Reaction_1-B", 2, false),
            ("Reaction_2-A", 2.5f, false), ("Reaction_2-B", 2.5f, false), ("Reaction_3-A", 3, false), ("Fire", 1, false));
        var grief = monster.AddComponent<StompsterGriefController>();
        grief.griefSounds = new[] { Clip("Cry_1", 2), Clip("Cry_2", 2), Clip("Cry_3", 2), Clip("Cry_4", 2), Clip("Cry_5", 2) };
        grief.particleTears = new[] { Make("Tears_L", -0.4f, 2, 1, monster).AddComponent<ParticleSystem>(), Make("Tears_R", 0.4f, 2, 1, monster).AddComponent<ParticleSystem>() };

        var smoke = (GameObject)Host.Assets["BuildingSmoke"];
        foreach (var (name, x) in new[] { ("stompster_footL_jnt", -0.8f), ("stompster_footR_jnt", 0.8f) })
        {
            var foot = Make(name, x, -2.9f, 0.3f, monster);
            Box(foot, 1, 0.4f, 1.6f, true);
            var stomp = foot.AddComponent<FootStompControl>();
            stomp.smokeEffect = smoke;
            stomp.stompsterController = controller;
        }

        var breathObject = Make("Breath_V2", 0, 0.5f, 1.6f, monster);
        var stream = breathObject.AddComponent<ParticleSystem>();
        stream.startSpeed = 20;
        stream.startLifetime = 2;
        stream.enableEmission = false;
        breathObject.AddComponent<AudioSource>().clip = Clip("Fire Breath", 2);
        var breath = breathObject.AddComponent<BreathControlV2>();
        breath.breathStream = stream;
        breath.stompster = monster;
        breath.stompsterMixTransform = monster.transform;
        breath.canShoot = true;

        var pointer = Make("Pointer", 0, 4, 0, monster);
        pointer.AddComponent<PointToSpaceshipController>();
        Make("Arrow", 0, 0, 0.5f, pointer).AddComponent<MeshRenderer>();

        Make("Roar", 0, 0, 0).AddComponent<AudioSource>();
        Make("VoiceOver", 0, 0, 0).AddComponent<AudioSource>();
        Make("Footstep", 0, 0, 0).AddComponent<AudioSource>().clip = Clip("Footstep", 0.5f);

        // camera1 behind the monster; the ticker must start before the city controller.
        var camera1 = Make("camera1", 0, 5.5f, -2, tag: "camera1");
        var channels = new[] { camera1.AddComponent<Camera>(), Make("Channel 2", 20, 10, -20).AddComponent<Camera>(), Make("Channel 3", 0, 4, 12).AddComponent<Camera>() };
        channels[1].enabled = channels[2].enabled = false;
        channels[2].transform.rotation = Quaternion.Euler(0, 180, 0);
        var ticker = camera1.AddComponent<TickerControlV2>();
        ticker.griefControl = grief;
        ticker.logoTexture = Tex("StompWatchLogo");
        var city = camera1.AddComponent<CityController>();
        city.statBackground = Tex("CasualtyPanel");
        city.finishTopTexture = Tex("endscreen_top");
        city.finishBottomTexture = Tex("endscreen_bottom");
        camera1.AddComponent<cameraMove>().Monster = monster;
        camera1.AddComponent<shake>();
        camera1.AddComponent<ChangeChannel>().channels = channels;

        var map = Make("MapCamera", 0, 8, 0);
        var mapStyle = map.AddComponent<MiniMapStyleControl>();
        mapStyle.mapCamera = map.AddComponent<Camera>();
        mapStyle.mapOverlay = Tex("MapOverlay");
        map.AddComponent<FollowMonster>().Monster = monster;

        // Citizens: a prefab that buildings spawn, and some in the streets.
        var citizen = Prefab("Citizen");
        citizen.tag = "Citizen";
        citizen.layer = L("Ignore Raycast");
        Box(citizen, 0.6f, 1.4f, 0.6f);
        citizen.AddComponent<AudioSource>();
        citizen.AddComponent<PeopleAI>();
        var sprite = Make("Sprite", 0, 0, 0, citizen);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<SpriteFace>();
        foreach (var (x, z) in new[] { (10f, 26f), (-12f, 31f), (5f, -8f), (-6f, -10f), (14f, 6f), (-14f, 8f) })
            Object.Instantiate(citizen, new Vector3(x, 1, z), Quaternion.identity);

        // Buildings under one parent at ground level: a cluster of three towers side by side
        // ahead of the monster, some blocks around, and the nuclear plant far to the west.
        var blocks = Make("City", 0, 0, 0);
        int n = 0;
        foreach (var x in new[] { -1.1f, 0, 1.1f }) Building("Tower_" + ++n, blocks, citizen, x, 8, new Vector3(1, 4, 2), 2, 10, false);
        foreach (var (x, z) in new[] { (16f, 20f), (-17f, 26f), (20f, -10f), (-12f, -16f), (8f, 34f) })
            Building("Block_" + ++n, blocks, citizen, x, z, new Vector3(4, 4, 4), 3, 10, false);
        Building("NuclearPlant", blocks, citizen, -45, 0, new Vector3(6, 6, 6), 0, 40, true);

        // Cars drive the streets.
        var carExplosion = Prefab("CarExplosion");
        carExplosion.AddComponent<ParticleSystem>();
        foreach (var (x, z) in new[] { (6f, 2f), (-7f, 14f) })
        {
            var car = Make("Car", x, 0.51f, z);
            Box(car, 1.5f, 1, 3);
            car.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            var ai = car.AddComponent<CarAI>();
            ai.speed = 0.1f;
            ai.startTurnTime = 3;
            ai.turnSpeed = 10;
            ai.carHealth = 3;
            ai.carExplosion = carExplosion;
        }

        // Spaceships, low over the roofs, and the points they escape to.
        var rings = Prefab("BeamRings");
        Make("ParticleEffect_BeamRings", 0, 0, 0, rings).AddComponent<ParticleSystem>();
        var beam = Prefab("Beam");
        var beamScript = beam.AddComponent<UFOBeamScript>();
        beamScript.origRings = rings;
        beamScript.beamVolumeParticles = Make("BeamVolume", 0, 0, 0, beam).AddComponent<ParticleSystem>();
        foreach (var (x, z) in new[] { (10f, 26f), (-12f, 31f) })
        {
            var ship = Make("Spaceship", x, 4.5f, z, layer: L("Ignore Raycast"));
            Box(ship, 14, 12, 14, true).center = new Vector3(0, -5, 0);
            var saucer = Make("Saucer", 0, 0, 0, ship, "Spaceship", L("Ignore Raycast"));
            Box(saucer, 4, 1, 4);
            Clips(saucer, ("Idle", 2, true), ("Impact", 0.5f, false));
            var control = ship.AddComponent<SpaceshipControl>();
            control.spaceshipBody = saucer.transform;
            control.spaceshipBeam = beam;
            control.speed = 0.5f;
            control.reticule = Make("Reticule", 0, 0, 0, ship);
            control.sparkParticles = Make("Sparks", 0, 0, 0, ship).AddComponent<ParticleSystem>();
            control.escapeParticles = Make("EscapeTrail", 0, 0, -2, ship);
            control.escapeParticles.AddComponent<ParticleSystem>();
            var laser = Make("Laser", 0, -0.6f, 0, ship);
            laser.transform.localRotation = Quaternion.Euler(20, 0, 0);
            var beamParticles = laser.AddComponent<ParticleSystem>();
            beamParticles.startSpeed = 10;
            beamParticles.startLifetime = 2;
            beamParticles.Play();
            laser.AddComponent<UFOLaserRotation>();
            laser.AddComponent<UFOLaserCollision>();
            control.spaceshipLaser = laser;
        }
        Make("EscapePoint_E", 60, 5.5f, 60, tag: "ufoEscape");
        Make("EscapePoint_W", -60, 5.5f, 60, tag: "ufoEscape");
    }

    static void Building(string name, GameObject parent, GameObject citizen, float x, float z, Vector3 size, int citizens, int collateral, bool nuclear)
    {
        var building = Make(name, x, size.y / 2, z, parent, "Building");
        Box(building, size.x, size.y, size.z);
        building.AddComponent<MeshRenderer>();
        Clips(building, ("Fall", 1.5f, false), ("Shake", 0.5f, false));
        var stats = building.AddComponent<BuildingStats>();
        stats.citizen = citizen;
        stats.citizenCount = citizens;
        stats.collateralLevel = collateral;
        stats.isNuclear = nuclear;
    }
}
