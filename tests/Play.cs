using System.Linq;
using Torvotor.Guitar;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: start the app through the example and touch what is on screen.</summary>
public static class Play
{
    /// <summary>A first launch of the app, run until its start scene has loaded.</summary>
    public static void Launch(GameManager.Scenes scene = GameManager.Scenes.ChordModeScene)
    {
        Host.Start(true);
        Engine.Run(1);
        if (scene != GameManager.Scenes.ChordModeScene)
        {
            GameManager.Instance.LoadScene(scene);
            Engine.Run(1);
        }
    }

    public static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    public static void Tap(Component target, float hold = 0.05f)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
        Input.SetPointer(true, screen);
        Engine.Run(hold);
        Input.SetPointer(false, screen);
        Engine.Step();
    }

    /// <summary>Puts the finger down (or moves it) or lifts it at a world point, for a frame.</summary>
    public static void Touch(bool down, Vector3 world)
    {
        Input.SetPointer(down, Camera.main.WorldToScreenPoint(world));
        Engine.Step();
    }

    /// <summary>The GameManager's sound sources: effects (jingles), drums, guitar notes.</summary>
    public static AudioSource[] Sounds()
    {
        return GameManager.Instance.GetComponentsInChildren<AudioSource>();
    }

    /// <summary>The guitar notes played so far, by clip name.</summary>
    public static string[] Notes()
    {
        return Sounds()[2].played.Select(clip => clip.name).ToArray();
    }

    public static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
    }
}
