using System.Linq;
using Torvotor.Audio;
using Torvotor.Guitar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Parameter = Torvotor.Audio.AudioManager.AudioMixerParameters;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class StringSoundTests
{
    static GuitarString String(int id)
    {
        return Object.FindObjectsOfType<GuitarString>().First(s => s.Id == id);
    }

    static float Mixer(Parameter parameter)
    {
        float value;
        Assert.True(AudioManager.Instance.AudioMixerGetParameterValue(parameter, out value));
        return value;
    }

    static float Offset(GuitarString s, int point)
    {
        return s.Points[point].y - s.startPosition.y;
    }

    [Fact]
    public void ChordTouchesShakeTheStringAPressSoftlyAndItSettlesBack()
    {
        Play.Launch();
        GuitarString s = String(2);
        s.ChordModeTouch(new Vector2(0, s.startPosition.y));
        float loud = Offset(s, 7);
        s.ChordModeTouch(new Vector2(0, s.startPosition.y), true);
        Assert.Equal(0.66f * loud, Offset(s, 7), 4);
        StringEffect effect = s.GetComponentInChildren<StringEffect>();
        Assert.True(effect.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(s.Points[s.currentPointIndex(0)].x, effect.transform.position.x, 4);
        Engine.Run(3);
        Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(0, Offset(s, i), 5));
        Assert.False(effect.GetComponent<SpriteRenderer>().enabled);

        Settings.Instance.SetValue(Names.SpecialEffects, false);
        s.ChordModeTouch(new Vector2(0, s.startPosition.y));
        Assert.False(effect.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void APulledSoloStringFollowsTheFingerAndShakesOutAfterRelease()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Engine.Run(2);
        GuitarString s = String(0);
        float x = Camera.main.transform.position.x;
        int point = s.currentPointIndex(x);
        Assert.Equal(0.5f, s.StringPull(new Vector2(x, s.startPosition.y + 0.5f)), 4);
        Engine.Step();
        Assert.True(Offset(s, point) > 0.1f);
        s.Release();
        Engine.Step();
        Assert.True(Offset(s, point) < 0);
        Engine.Run(3);
        Assert.Equal(0, Offset(s, point), 5);
        s.SoloModeTouch(new Vector2(x, s.startPosition.y));
        Assert.NotEqual(0, Offset(s, point));
        Engine.Run(3);
        Assert.Equal(0, Offset(s, point), 5);
    }

    [Fact]
    public void ASuppressedStringFadesOutAndPlayingItBringsItBack()
    {
        Play.Launch();
        GuitarString s = String(1);
        s.Suppress(true);
        Assert.Equal(0, Mixer(Parameter.String1Volume));
        Engine.Run(1);
        Assert.True(Mixer(Parameter.String1Volume) <= -75);
        Object.FindObjectOfType<ChordsModeController>().PlayString(1);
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
        Assert.Equal(3, Mixer(Parameter.MasterVolume));
        Assert.Equal(3, Settings.Instance.GetFloatValue(Names.MasterVolume));
        Text info = slider.transform.Find("Info").GetComponent<Text>();
        Engine.Step();
        Assert.Equal("+3 dB", info.text);
        Engine.Run(0.5f);
        slider.value = -2;
        Engine.Run(0.5f);
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("-2 dB", info.text);
        Engine.Run(0.5f);
        Assert.False(info.gameObject.activeSelf);

        Host.Start();
        Engine.Step();
        Assert.Equal(-2, Mixer(Parameter.MasterVolume));
    }
}
