// The host's part: loads the scene asked for, runs the player loop at a fixed step with the
// player's input lines from stdin, and prints after each line what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Seed(1);
        Scenes.Load(args.Length > 0 ? args[0] : "Cinematic");
        Scenes.Frame();
        Print();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
            switch (words[0])
            {
                case "wait": Scenes.Run(number); break;
                case "hold":
                    bool timed = words.Length > 2 && number > 0;
                    var keys = string.Join(" ", words.Skip(1).Take(words.Length - (timed ? 2 : 1))).Split(',');
                    Host.Held.UnionWith(keys);
                    if (timed) Scenes.Run(number); else Scenes.Frame();
                    Host.Held.ExceptWith(keys);
                    break;
                case "mouse":
                case "click":
                    Host.Mouse = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), number);
                    Host.Click = words[0] == "click";
                    Scenes.Frame();
                    break;
                case "look":
                    foreach (var g in Host.Live())
                        Console.WriteLine("  {0} at {1} heading {2:F0}{3}", g.name, g.transform.position, g.transform.eulerAngles.y,
                            g.renderer ? string.Format(" alpha {0:F2}", g.renderer.material.color.a) : "");
                    continue;
                default: Console.WriteLine("? wait N | hold KEY[,KEY] [N] | mouse X Y | click X Y | look"); continue;
            }
            Print();
        }
        if (Host.QuitRequested) Console.WriteLine("quit");
    }

    static void Print()
    {
        Console.WriteLine("--- {0:F2} s  {1}", Time.time, Scenes.Current);
        foreach (var cam in Host.Cameras())
        {
            string shows = cam.cullingMask == -1 ? "all layers"
                : string.Join(", ", Host.Layers.Where(l => (cam.cullingMask & (1 << l.Value)) != 0).Select(l => l.Key));
            Console.WriteLine("camera {0} on, shows {1}, viewport ({2:F2}, {3:F2}, {4:F2}, {5:F2})", cam.name, shows, cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height);
        }
        foreach (var (element, rect) in Host.GuiTextures())
            Console.WriteLine("guitexture {0} {1}", element.texture ? element.texture.name : "(none)", rect);
        foreach (var text in Host.Live().Select(g => g.GetComponent<GUIText>()).Where(t => t && t.text != ""))
            Console.WriteLine("guitext at {0}: {1}", text.transform.position, text.text.Replace("\n", " / "));
        var sounds = Host.Live().Select(g => g.audio).Where(a => a && a.isPlaying);
        Console.WriteLine("playing: {0}", string.Join(", ", sounds.Select(a => a.clip.name + (a.loop ? " (loop)" : "")).Distinct()));
        foreach (var (kind, rect, text) in Host.Drawn)
            Console.WriteLine("{0} {1} {2}", kind, rect, text.Replace("\n", " / "));
    }
}
