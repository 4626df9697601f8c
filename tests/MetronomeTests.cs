/*
 * Exercises the metronome from solo mode. OpenMetronome launches the app, opens the settings panel
 * and taps MetronomeTick. The tests then read the Metronome singleton, its MetronomGUIController
 * child and the stored Tempo setting. They cover showing and closing it, ticking at the set tempo,
 * stepping the tempo with held arrows down to its minimum, and dragging the MetOFF knob.
 */
using Torvotor.Guitar;
using Torvotor.TorvotorGUI;
using UnityEngine;
using Xunit;
using Names = Torvotor.Guitar.Settings.SettingsValuesNames;

public class MetronomeTests
{
    static MetronomGUIController Controller()
    {
        return Metronome.Instance.GetComponentInChildren<MetronomGUIController>();
    }

    /// <summary>
    /// Read straight from Settings, so each check sees the value as stored.
    /// </summary>
    static int Tempo { get { return Settings.Instance.GetIntValue(Names.Tempo); } }

    static void OpenMetronome()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        SettingsPanel.Instance.ShowHide();
        Play.Tap(Play.Find<UIButtonSettingsTick>("MetronomeTick"));
    }

    [Fact]
    public void SettingsTickShowsAndHidesItAndItsCloseButtonClosesIt()
    {
        OpenMetronome();
        Assert.True(Controller().IsMetronomeOpen);
        Assert.True(Settings.Instance.GetBoolValue(Names.Metronome));
        Play.Tap(Play.Find<UIButtonSettingsTick>("MetronomeTick"));
        // A second tap on the tick deactivates the whole metronome object.
        Assert.False(Metronome.Instance.gameObject.activeSelf);
        Play.Tap(Play.Find<UIButtonSettingsTick>("MetronomeTick"));
        // The close button both hides the metronome and turns the Metronome setting off.
        Play.Tap(Play.Find<CloseClick>("Close"));
        Assert.False(Metronome.Instance.gameObject.activeSelf);
        Assert.False(Settings.Instance.GetBoolValue(Names.Metronome));
    }

    [Fact]
    public void MetOFFTapPlaysATickEachBeatUntilTappedAgainAndPlayModeChangeStopsIt()
    {
        OpenMetronome();
        Settings.Instance.SetValue(Names.Tempo, 60);
        Transform metOff = Metronome.Instance.transform.Find("MetOFF");
        Play.Tap(metOff);
        Assert.True(Controller().isPlaying);
        // At 60 bpm, 2.1 seconds gives three ticks, so one sounds when playing starts and then one
        // each second.
        Engine.Run(2.1f);
        AudioSource ticks = Controller().GetComponent<AudioSource>();
        Assert.Equal(3, ticks.played.Count);
        Play.Tap(metOff);
        // Once stopped, two more seconds add no ticks.
        Engine.Run(2);
        Assert.Equal(3, ticks.played.Count);

        Play.Tap(metOff);
        MetronomGUIController controller = Controller();
        // The controller reference is kept from before the mode change so its state can still be
        // read afterwards; changing play mode leaves it not playing.
        Play.Tap(Play.Find<PlayModeButton>("ChangePlayMode"));
        Assert.False(controller.isPlaying);
    }

    [Fact]
    public void HeldArrowsStepTheTempoWithinItsRange()
    {
        OpenMetronome();
        // Held for one second starting from 120, the tempo ends between 124 and 127. Another
        // second with the finger up changes nothing.
        Play.Tap(Metronome.Instance.transform.Find("TempoUp"), 1);
        Assert.InRange(Tempo, 124, 127);
        Engine.Run(1);
        Assert.InRange(Tempo, 124, 127);
        // Starting two above MIN_TEMPO, a one-second hold on TempoDown stops at MIN_TEMPO and goes
        // no lower.
        Settings.Instance.SetValue(Names.Tempo, MetronomGUIController.MIN_TEMPO + 2);
        Play.Tap(Metronome.Instance.transform.Find("TempoDown"), 1);
        Assert.Equal(MetronomGUIController.MIN_TEMPO, Tempo);
    }

    [Fact]
    public void DraggingAGrabbedMetOFFMovesTheTempo()
    {
        OpenMetronome();
        Vector3 screen = Camera.main.WorldToScreenPoint(Metronome.Instance.transform.Find("MetOFF").position);
        // After a 0.1 s press, moving 50 px up still leaves the tempo at 120. After a further 0.6
        // s, moving to 100 px above the start and releasing sets 130, and the metronome is not
        // playing.
        Input.SetPointer(true, screen);
        Engine.Run(0.1f);
        Input.SetPointer(true, screen + new Vector3(0, 50, 0));
        Engine.Step();
        Assert.Equal(120, Tempo);
        Engine.Run(0.6f);
        Input.SetPointer(true, screen + new Vector3(0, 100, 0));
        Engine.Step();
        Input.SetPointer(false, screen);
        Engine.Step();
        Assert.Equal(130, Tempo);
        Assert.False(Controller().isPlaying);
    }
}
