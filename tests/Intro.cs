// The Cinematic and Credit scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Intro : Play
{
    [Fact]
    public void ButtonsSizeFromTheScreenHoverAndTheSongSwaps()
    {
        Load("Cinematic");
        var start = Get<GUITexture>("Main Camera");
        var quit = Get<GUITexture>("Quit");
        // Both buttons are GUITextures whose pixel widths start at 432.
        Assert.Equal(new[] { 432f, 432f }, new[] { start.pixelInset.width, quit.pixelInset.width });
        // One frame runs at height 720 and 1080 is restored before checking, so the widths were
        // set during that frame: 288 / 720 = 0.4, the same ratio as 432 / 1080.
        Screen.height = 720;
        Scenes.Frame();
        Screen.height = 1080;
        Assert.Equal(new[] { 288f, 288f }, new[] { start.pixelInset.width, quit.pixelInset.width });
        Scenes.Frame();

        // Point without the click flag acts as hover: (500, 700) lies on the start button, (1300,
        // 700) on quit, and (100, 100) on neither.
        Point(500, 700);
        Assert.Equal("StartButton_Hover", start.texture.name);
        Point(1300, 700);
        Assert.Equal(new[] { "StartButton", "QuitButton_Hover" }, new[] { start.texture.name, quit.texture.name });
        Point(100, 100);
        Assert.Equal("QuitButton", quit.texture.name);

        // The intro song plays first; after 8 s the source has switched to the theme and loops it.
        var music = Get<AudioSource>("Main Camera");
        Assert.Equal("Stompster Intro", music.clip.name);
        Wait(8);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("Stompster Theme", music.clip.name);
    }

    [Fact]
    public void QuitQuits()
    {
        Load("Cinematic");
        Point(500, 700, true);
        Assert.False(Host.QuitRequested);
        // The scene is reloaded so the quit click starts from the menu again.
        Load("Cinematic");
        Point(1300, 700, true);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void StartPlaysTheEightShotsThenLoadsTheCity_EscapeOnlyAfterScene1()
    {
        Load("Cinematic");
        // Escape before start is ignored; clicking start silences the menu music, hides
        // Startscreen and enables the first UFO animator.
        Hold("escape");
        Assert.Equal("Cinematic", Scenes.Current);
        Point(500, 700, true);
        var camera = Get<Camera>("Main Camera");
        Assert.False(Get<AudioSource>("Main Camera").isPlaying);
        Assert.False(Shows(camera, "Startscreen"));
        Assert.True(Get<Animator>("1UFO & Earth").enabled);

        var shots = new List<string>();
        float begun = Time.time;
        // Each frame records every Scene1–Scene8 shot the camera newly shows, checking the hand
        // speed in Scene2 and Scene3 and the door and volcano in Scene8; the 40 s cap ends the
        // loop if the city never loads.
        while (Scenes.Current == "Cinematic" && Time.time - begun < 40)
        {
            foreach (var shot in Enumerable.Range(1, 8).Select(i => "Scene" + i).Where(s => Shows(camera, s) && !shots.Contains(s)))
            {
                shots.Add(shot);
                if (shot == "Scene2") Assert.Equal(0, Get<Animator>("hand").GetFloat("speed"));
                if (shot == "Scene3") Assert.Equal(1, Get<Animator>("hand").GetFloat("speed"));
                if (shot == "Scene8")
                {
                    Assert.False(Get<SpriteRenderer>("openDoor").enabled);
                    Assert.True(Get<Animator>("8Volcano").enabled);
                    Assert.Equal(0, Get<Animator>("8Volcano").GetFloat("Speed"));
                }
            }
            Scenes.Frame();
        }
        // All eight shots must appear in order, and the city must load 32–33 s after start.
        Assert.Equal(Enumerable.Range(1, 8).Select(i => "Scene" + i), shots);
        Assert.Equal("Alpha3", Scenes.Current);
        Assert.InRange(Time.time - begun, 32f, 33f);

        Load("Cinematic");
        Point(500, 700, true);
        // Once start has been clicked, escape skips straight to the city.
        Hold("escape");
        Assert.Equal("Alpha3", Scenes.Current);
    }

    [Fact]
    public void MoversMoveAndTheFadeFades()
    {
        Load("Cinematic");
        var ufo = Find("UFO").transform;
        var people = Find("3UFO People").transform;
        Wait(2);
        // The UFO's z is between 4 and 5.2 after 2 s and near −6 after 8 s; the people have moved
        // past x 2.9 and below z −5.9.
        Assert.InRange(ufo.position.z, 4, 5.2f);
        Assert.True(people.position.x > 2.9f && people.position.z < -5.9f);
        Wait(6);
        Assert.InRange(ufo.position.z, -6.1f, -6f);

        var material = Find("6UFO").renderer.material;
        Assert.True(material.color.a > 0);
        // Turning isBlur off drops the 6UFO material alpha to 0 in one frame, and turning it back
        // on raises it above 0 again.
        Get<Blur>("6UFO").isBlur = false;
        Scenes.Frame();
        Assert.Equal(0, material.color.a);
        Get<Blur>("6UFO").isBlur = true;
        Scenes.Frame();
        Assert.True(material.color.a > 0);
    }

    [Fact]
    public void CreditsScrollThenClearIntoLyricsAndThanks_EscapeReturns()
    {
        Load("Credit");
        var text = Get<GUIText>("Credits");
        // The credits open with a bold heading, reach y ≈ 1 after 10 s, and at 21.2 s are cleared
        // and replaced by the thanks line and the song lyrics; escape then returns to Cinematic.
        Assert.StartsWith("<b>Project Director</b>", text.text);
        Wait(10);
        Assert.InRange(text.transform.position.y, 0.99f, 1.01f);
        Assert.False(Drawn("Thanks for Playing!"));
        Wait(11.2f);
        Assert.Equal("", text.text);
        Assert.True(Drawn("Thanks for Playing!"));
        Assert.Contains(Host.Drawn, d => d.text.StartsWith("<b>Stompster's Lament</b>"));
        Hold("escape");
        Assert.Equal("Cinematic", Scenes.Current);
    }
}
