/*
 * Drives chord and solo scenes with simulated touches and checks the note names collected by
 * Play.Notes, how far string points move, the string effect sprite and audio mixer values. Each
 * test launches a scene, sends input through Play, moves time forward with Engine.Run or
 * Engine.Step, then reads scene objects and the AudioManager and Settings singletons. Play.Notes
 * builds up over a whole test, so later checks count or skip the notes played earlier.
 */
using System.Linq;
using Torvotor.Audio;
using Torvotor.Guitar;
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Parameter = Torvotor.Audio.AudioManager.AudioMixerParameters;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class StringSoundTests
{
    /// <summary>
    /// First throws if no GuitarString in the scene has this Id.
    /// </summary>
    static GuitarString String(int id)
    {
        return Object.FindObjectsOfType<GuitarString>().First(s => s.Id == id);
    }

    /// <summary>
    /// A failed read fails the test here, before the value is used.
    /// </summary>
    static float Mixer(Parameter parameter)
    {
        float value;
        Assert.True(AudioManager.Instance.AudioMixerGetParameterValue(parameter, out value));
        return value;
    }

    /// <summary>
    /// Zero means the point rests at the string's start height.
    /// </summary>
    static float Offset(GuitarString s, int point)
    {
        return s.Points[point].y - s.startPosition.y;
    }

    [Fact]
    public void ChordStringsPlayWhereTappedAndADragPlaysThemInTheOrderReached()
    {
        Play.Launch();
        Play.Touch(true, new Vector3(0, 0.3f));
        Play.Touch(false, new Vector3(0, 0.3f));
        // A touch and release at y = 0.3 plays nothing and leaves no InfoPopup open.
        Assert.Null(Object.FindObjectOfType<InfoPopup>());
        Assert.Empty(Play.Notes());

        GuitarString s = String(1);
        Play.Touch(true, new Vector3(3, 1.6f));
        Assert.Equal(new[] { "LIGHT 1_3" }, Play.Notes());
        float pressed = Offset(s, 7);
        Assert.NotEqual(0, pressed);
        StringEffect effect = s.GetComponentInChildren<StringEffect>();
        Assert.True(effect.GetComponent<SpriteRenderer>().enabled);
        // The sprite sits on the x of the point nearest x = 3, to 4 decimal places.
        Assert.Equal(s.Points[s.currentPointIndex(3)].x, effect.transform.position.x, 4);
        Play.Touch(false, new Vector3(3, 1.6f));
        Engine.Run(3);
        // Three seconds after release, all 15 checked points are back at rest.
        Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(0, Offset(s, i), 5));
        Assert.False(effect.GetComponent<SpriteRenderer>().enabled);

        // String 0 is muted in the chord; y = 2 is between strings 0 and 1, far from both.
        foreach (float y in new[] { 2.5f, 2f })
        {
            Play.Touch(true, new Vector3(3, y));
            Play.Touch(false, new Vector3(3, y));
        }
        // Still only the first note, because neither tap reached a playable string.
        Assert.Single(Play.Notes());

        // A slow drag that rests on string 4 for a moment plays on and damps nothing.
        Play.Touch(true, new Vector3(3, -2.9f));
        Engine.Run(0.4f);
        Play.Touch(true, new Vector3(3, -1.5f));
        Engine.Run(0.3f);
        Play.Touch(true, new Vector3(3, 1.6f));
        // Reached by dragging, the point moves 1/0.66 times as far as a tap: a tap offset of 0.066
        // gives 0.1.
        Assert.Equal(pressed / 0.66f, Offset(s, 7), 4);
        Play.Touch(true, new Vector3(3, 2.9f));
        Play.Touch(false, new Vector3(3, 2.9f));
        // Skip(1) drops the earlier tap, leaving only the drag's notes, from bottom to top.
        Assert.Equal(new[] { "LIGHT 5_0", "LIGHT 4_1", "LIGHT 3_0", "LIGHT 2_2", "LIGHT 1_3" }, Play.Notes().Skip(1));
        float volume;
        Assert.False(AudioManager.Instance.AudioMixerGetParameterValue(Parameter.String4Volume, out volume));

        Engine.Run(3);
        // With SpecialEffects off, a new press leaves the sprite hidden.
        Settings.Instance.SetValue(Names.SpecialEffects, false);
        Play.Touch(true, new Vector3(3, 1.5f));
        Assert.False(effect.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ASoloStringPlaysTheFretUnderTheFingerBendsWithItAndShakesOutWhenLetGo()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Engine.Run(2);
        GuitarString s = String(0);
        float x = Camera.main.transform.position.x;
        int point = s.currentPointIndex(x);
        Play.Touch(true, new Vector3(x, s.startPosition.y));
        // The touch is at the camera centre on the string's rest height.
        Assert.Equal(new[] { "LIGHT 0_12" }, Play.Notes());
        Assert.NotEqual(0, Offset(s, point));
        Play.Touch(true, new Vector3(x, s.startPosition.y + 0.5f));
        Assert.True(Offset(s, point) > 0.1f);
        Play.Touch(false, new Vector3(x, s.startPosition.y + 0.5f));
        Engine.Step();
        // One step after release the point swings past rest to the other side, then settles within
        // three seconds.
        Assert.True(Offset(s, point) < 0);
        Engine.Run(3);
        Assert.Equal(0, Offset(s, point), 5);

        Play.Touch(true, new Vector3(x, s.startPosition.y - 0.5f));
        Play.Touch(false, new Vector3(x, s.startPosition.y - 0.5f));
        // A touch half a unit below the string adds no note.
        Assert.Single(Play.Notes());

        // Past the last fret wire the highest loaded fret plays.
        Play.Tap(Play.Find<MoveCameraButton>("JumpRight"));
        Engine.Run(2);
        // Just inside the right edge of the background, past the last fret wire.
        float edge = SoloModeCamera.backgroundWidth / 2 - 0.1f;
        Play.Touch(true, new Vector3(edge, s.startPosition.y));
        Assert.Equal("LIGHT 0_24", Play.Notes().Last());
    }

    [Fact]
    public void AStringHeldStillFadesOutAndPlayingItBringsItBack()
    {
        Play.Launch();
        Play.Tap(Play.Find<UIButtonTextClick>("No"));
        Play.Touch(true, new Vector3(0, 1.5f));
        Engine.Run(1.5f);
        // Holding the string for 1.5 s brings its volume to -75 dB or lower, and releasing does
        // not raise it.
        Assert.True(Mixer(Parameter.String1Volume) <= -75);
        Play.Touch(false, new Vector3(0, 1.5f));
        Engine.Run(1);
        Assert.True(Mixer(Parameter.String1Volume) <= -75);
        Play.Touch(true, new Vector3(0, 1.5f));
        Assert.Equal(0, Mixer(Parameter.String1Volume));
    }

    [Fact]
    public void VolumeSliderSetsTheMixerAndShowsItsValueForAWhile()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Settings.Instance.SetValue(Names.MasterVolume, -5f);
        SettingsPanel.Instance.ShowHide();
        Slider slider = Play.Find<Slider>("MasterVolume");
        Assert.Equal(-5, slider.value);
        slider.value = 3;
        // One slider change updates both the mixer and the stored setting.
        Assert.Equal(3, Mixer(Parameter.MasterVolume));
        Assert.Equal(3, Settings.Instance.GetFloatValue(Names.MasterVolume));
        Text info = slider.transform.Find("Info").GetComponent<Text>();
        Engine.Step();
        // The readout shows the sign and the unit, so 3 reads "+3 dB".
        Assert.Equal("+3 dB", info.text);
        Engine.Run(0.5f);
        slider.value = -2;
        Engine.Run(0.5f);
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("-2 dB", info.text);
        Engine.Run(0.5f);
        // The readout stays more than 0.5 s after the last change but is gone after 1 s.
        Assert.False(info.gameObject.activeSelf);

        // Closed while it shows, the readout hides and shows afresh on the next change.
        slider.value = 4;
        Play.Escape();
        SettingsPanel.Instance.ShowHide();
        Assert.False(info.gameObject.activeSelf);
        slider.value = 5;
        Engine.Step();
        Assert.Equal("+5 dB", info.text);
        Engine.Run(1);
        Assert.False(info.gameObject.activeSelf);

        Host.Start();
        Engine.Step();
        // After Host.Start the mixer still holds the saved value of 5.
        Assert.Equal(5, Mixer(Parameter.MasterVolume));
    }
}
