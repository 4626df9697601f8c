/*
 * Drives chord mode with Play taps. The info popup keeps the metronome colliders off until it is
 * answered, and its Yes button leads to solo mode. The strumming buttons play a number of chord
 * notes that depends on how long they are held, and the notes are read back by clip name from the
 * guitar-note audio source.
 */
using System.Linq;
using Torvotor.Guitar;
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChordModeTests
{
    /// <summary>
    /// True only if every BoxCollider2D under the metronome is enabled; with no colliders at all,
    /// All returns true.
    /// </summary>
    static bool MetronomeCollidersOn()
    {
        return Metronome.Instance.GetComponentsInChildren<BoxCollider2D>().All(c => c.enabled);
    }

    [Fact]
    public void StrummingButtonsStrumTheChordUntilReleased()
    {
        Play.Launch();
        Play.Tap(Play.Find<UIButtonTextClick>("No"));
        Assert.True(GameObject.Find("Sprite"));
        Assert.Null(GameObject.Find("Up"));
        Play.Tap(Play.Find<UIStrummingMenuButton>("StrummingMenuButton"));

        // Held for half a second, Up plays five notes in exactly the listed order.
        Play.Tap(Play.Find<UIStrummingButton>("Up"), 0.5f);
        Assert.Equal(new[] { "LIGHT 5_0", "LIGHT 4_1", "LIGHT 3_0", "LIGHT 2_2", "LIGHT 1_3" }, Play.Notes());

        // A 0.07 s tap on Down, followed by a second of play, adds just one note after the first
        // five.
        Play.Tap(Play.Find<UIStrummingButton>("Down"), 0.07f);
        Engine.Run(1);
        Assert.Equal(new[] { "LIGHT 1_3" }, Play.Notes().Skip(5));

        // An unknown button name plays nothing, so the total stays at six.
        Camera.main.GetComponent<StrummingController>().ButtonClick("Nope");
        Engine.Run(1);
        Assert.Equal(6, Play.Notes().Length);
    }

    [Fact]
    public void InfoPopupOffersSoloModeUntilItHasBeenOpened()
    {
        Play.Launch();
        Assert.True(Object.FindObjectOfType<InfoPopup>());
        Assert.False(MetronomeCollidersOn());
        Play.Tap(Play.Find<UIButtonTextClick>("No"));
        Assert.Null(Object.FindObjectOfType<InfoPopup>());
        Assert.True(MetronomeCollidersOn());

        // After a relaunch the popup appears again, because solo mode has not been opened yet. Yes
        // switches to SoloModeScene after one step. Once solo mode has been visited, chord mode
        // opens without the popup.
        Host.Start();
        Engine.Run(1);
        Play.Tap(Play.Find<UIButtonTextClick>("Yes"));
        Engine.Step();
        Assert.Equal("SoloModeScene", SceneManager.GetActiveScene().name);

        GameManager.Instance.LoadScene(GameManager.Scenes.ChordModeScene);
        Engine.Run(1);
        Assert.Null(Object.FindObjectOfType<InfoPopup>());
    }
}
