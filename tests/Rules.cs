// The rules the scenes rest on, related cases grouped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Loads the Alpha3 scene, calls the game's own methods directly and checks the fields they change,
/// using the Play helpers to advance frames and time. Each test covers a group of related rules:
/// the grief states, end-screen ranks, ticker, building collateral, spaceships, cars and the
/// citizen count. Every test starts from seed 7 unless it reseeds, and fails if a script error is
/// logged.
/// </summary>
public class Rules : Play
{
    /// <summary>
    /// Looked up on every access, so after a reload it returns the new scene's object.
    /// </summary>
    static StompsterGriefController Grief => Find("Stompster_NewWalk").GetComponent<StompsterGriefController>();
    static CityController City => Get<CityController>("camera1");

    [Fact]
    public void GriefStatesClampAndSetCooldownTearsAndIgnoreDamageDuringAReaction()
    {
        Load("Alpha3");
        var grief = Grief;
        // Lowering from Calm stays at Calm, so the state clamps at the bottom.
        grief.IncramentState(-1);
        Assert.Equal(GriefState.Calm, grief.state);
        // One hit of 31 jumps straight to Fetal, with cooldown 9 and tear size 1.
        grief.HasDamaged(31);
        Assert.Equal(GriefState.Fetal, grief.state);
        Assert.Equal(9, grief.cooldown);
        Assert.All(grief.particleTears, t => Assert.Equal(1, t.startSize));
        // A hit during the reaction is ignored, so damageCount stays 31.
        grief.HasDamaged(31);
        Assert.Equal(GriefState.Fetal, grief.state);
        Assert.Equal(31, grief.damageCount);
        // Raising by 4 from Fetal stays at Fetal, so the state clamps at the top.
        grief.griefControlTime = 0;
        grief.IncramentState(4);
        Assert.Equal(GriefState.Fetal, grief.state);
        // Fetal minus 2 gives Cautious, which has index 1 and cooldown 5, and the tears stop.
        grief.IncramentState(-2);
        Assert.Equal(("Cautious", 1, 5f), (grief.GetGriefState(), grief.GetGriefInt(), grief.cooldown));
        Assert.All(grief.particleTears, t => Assert.False(t.isPlaying));

        grief.griefControlTime = grief.damageCount = 0;
        // A total of 20 gives Cautious and 30 gives Upset with tear size 0.5, while the earlier 31
        // reached Fetal.
        grief.HasDamaged(20);
        Assert.Equal(GriefState.Cautious, grief.state);
        grief.HasDamaged(10);
        Assert.Equal(GriefState.Upset, grief.state);
        Assert.All(grief.particleTears, t => Assert.Equal(0.5f, t.startSize));
    }

    [Theory]
    [InlineData(0, 10, "Rank:\nStompster of the Year", 3, "00", "10")]
    [InlineData(5, 5, "Rank:\nStomp First, Cry Later", 2, "05", "05")]
    [InlineData(7, 3, "Rank:\nProbably a Monster", 1, "07", "03")]
    [InlineData(19, 1, "Rank:\nDefinitely a Monster", 0, "09", "01")]
    [InlineData(0, 0, "Rank:\nStompster of the Year", 3, null, "00")]
    public void RanksStarsAndBarsFollowTheMonstersShareOfTheDamage(int monster, int ships, string rank, int stars, string stompBar, string ufoBar)
    {
        Load("Alpha3");
        City.AddCollateral(monster, "Other");
        City.AddCollateral(ships, "Spaceship");
        // The results are read right after the coroutine starts, so they must be set before its
        // first yield.
        City.StartCoroutine_Auto(City.FinishGame(true));
        Assert.Equal((rank, stars), (City.finishTitleString, City.stompStars));
        Assert.Equal("endscreen_ufo_" + ufoBar, City.alienFinishBar.name);
        // When both totals are 0, the stomp bar is not checked.
        if (stompBar != null) Assert.Equal("endscreen_stomp_" + stompBar, City.stompsterFinishBar.name);
        // StarRating maps 8 to 0, 7.9 and 6 to 1, 5.9 and 3 to 2, and 2.9 to 3, so a higher value
        // earns fewer stars.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 8f, 7.9f, 6, 5.9f, 3, 2.9f }.Select(City.StarRating));
    }

    [Fact]
    public void TickerFallsBackForAMissingFeed_HeadlinesFollowTheStateWhenTheNewsWraps()
    {
        Load("Alpha3");
        var ticker = Get<TickerControlV2>("camera1");
        // An empty feed has no entry for the subject, so the fallback line is drawn.
        ticker.LoadNextFeed(new Dictionary<string, string[]>(), "Spaceship", 0);
        Scenes.Frame();
        Assert.True(Drawn("No entry for this subject."));
        // There is no headline for "Calm".
        Assert.Throws<KeyNotFoundException>(() => ticker.LoadNextHeadline("Calm"));
        // Select is lazy, so each headline is loaded and drawn only when Assert.Equal enumerates
        // it, one at a time. Drawn[2] is the headline text.
        var headlines = new[] { "Neutral", "Spaceship", "ProStompster", "AntiStompster" }.Select(s =>
        {
            ticker.LoadNextHeadline(s);
            Scenes.Frame();
            return Host.Drawn[2].text;
        });
        Assert.Equal(new[] { "Stompster Watch", "Stompster Champion", "Stompster Love", "Stompster: Monster?" }, headlines);
        // Once the news wraps after a second, the headline follows the new state.
        ticker.SetState("Spaceship");
        Wait(1);
        Assert.True(Drawn("Stompster: Monster?"));
    }

    [Fact]
    public void BuildingsLockAfterAHit_CountTheirCollateralOnceOnTheRightSide()
    {
        Load("Alpha3");
        var tower = Get<BuildingStats>("Tower_1");
        // Health drops to 3 at once, and canHit is still true during the shake window.
        tower.StartCoroutine(tower.DamageBuilding());
        Assert.Equal((3, true), (tower.health, tower.canHit));
        // A destroy call in that window adds nothing and does not play Fall.
        tower.DestroyBuilding("Stompster");
        Assert.Equal(0, City.collateralDamage);
        Assert.False(tower.animation.IsPlaying("Fall"));
        Wait(1.1f);
        Assert.False(tower.canHit);
        // Two destroy calls count once: collateral is 10, grief damage is 10, and the state stays
        // Calm.
        tower.DestroyBuilding("Stompster");
        tower.DestroyBuilding("Stompster");
        Assert.Equal((10, GriefState.Calm), (City.collateralDamage, Grief.state));
        Assert.Equal(10, Grief.damageCount);

        // The totals 20, 10 and 10 show that ship and other hits do not raise the monster's grief
        // damage.
        Get<BuildingStats>("Tower_2").DestroyBuilding("Other");
        Get<BuildingStats>("Tower_3").DestroyBuilding("Spaceship");
        Assert.Equal((20, 10, 10), (City.collateralDamage, City.spaceshipCollatoralDamage, Grief.damageCount));

        var block = Get<BuildingStats>("Block_6");
        block.collateralLevel = 5;
        block.DestroyBuilding("Spaceship");
        Assert.True(block.collider.isTrigger);
        // Smoke spawned on the fallen block does not make it shake.
        Object.Instantiate(Host.Assets["BuildingSmoke"], block.transform.position, Quaternion.identity);
        Scenes.Frame();
        Assert.False(block.animation.IsPlaying("Shake"));
    }

    [Fact]
    public void ShipsTakeOneHitPerSecond_AHitEndsTheAbduction_TheLastDeathEndsTheGame()
    {
        Load("Alpha3");
        var ships = All<SpaceshipControl>();
        var ship = ships.Single(s => s.transform.position.x > 0);
        var victim = All<PeopleAI>().Single(p => p.isAbducted && p.transform.position.x > 0);
        // A second hit at once is ignored, leaving health at 2. The hit also clears the state and
        // laser.
        ship.DamageShip();
        ship.DamageShip();
        Assert.Equal((2, 0), (ship.health, ship.spaceshipState));
        Assert.False(ship.spaceshipLaser.activeSelf);
        Wait(1);
        // One second after release, the victim has come down to a height of 0.8.
        Assert.Equal(0.8f, victim.transform.position.y, 3);
        Wait(0.2f);
        ship.DamageShip();
        Assert.Equal(1, ship.health);
        Assert.Equal("Spaceship", Get<TickerControlV2>("camera1").nextState);
        Wait(1.1f);
        ship.DamageShip();
        Scenes.Frame();
        // Unity's bool conversion is false for a destroyed object.
        Assert.False(ship);
        Assert.False(City.finish);
        // The game ends only when the last ship is destroyed.
        ships.Single(s => s).DestroyShip();
        Scenes.Frame();
        Assert.True(City.finish);
    }

    [Fact]
    public void CarsStartFacingAnyOfFourWays_BumpedToDeathTheyStopButStay()
    {
        var facings = new HashSet<int>();
        // Reseeds until all four facings appear, trying at most 39 seeds.
        for (int seed = 1; facings.Count < 4 && seed < 40; seed++)
        {
            Host.Seed(seed);
            Load("Alpha3");
            facings.UnionWith(All<CarAI>().Select(c => c.startRotation));
        }
        Assert.Equal(new[] { 0, 1, 2, 3 }, facings.OrderBy(f => f));
        Host.Seed(7);
        Load("Alpha3");
        // A long turnTimer keeps this car from turning by itself.
        All<CarAI>()[1].turnTimer = 100;

        var car = All<CarAI>()[0];
        car.carHealth = 1;
        var at = car.transform.position;
        // A wall at the car's position makes it bump until its health runs out.
        Scenes.Box(Scenes.Make("Wall", at.x, at.y, at.z), 0.5f, 0.5f, 0.5f);
        Wait(3);
        Assert.Equal("crazy", car.carState);
        Assert.True(car);
        Assert.Equal(0, car.gameObject.layer);

        car = All<CarAI>()[1];
        float heading = car.transform.eulerAngles.y;
        // Turning by -90 degrees is the same as adding 270 modulo 360.
        car.StartCoroutine(car.TurnNinety(-1));
        Wait(0.5f);
        Assert.Equal((heading + 270) % 360, car.transform.eulerAngles.y, 1);
        Assert.True(car.moving);
    }

    [Fact]
    public void CitizensAreCountedFromTheBuildingsAfterOneSecond()
    {
        Load("Alpha3");
        // The private field is read through reflection. It is zero until one second has passed,
        // then 21 for each side.
        var field = typeof(CityController).GetField("citizens", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.Equal(new[] { 0, 0 }, (int[])field.GetValue(City));
        Wait(1.05f);
        Assert.Equal(new[] { 21, 21 }, (int[])field.GetValue(City));
    }
}
