/*
 * Checks a first launch from start to finish: the loading-screen canvas is visible at start, and
 * after one second ChordModeScene is active and the canvas is hidden. A plain relaunch then raises
 * the saved launch counter.
 */
using Torvotor.Guitar;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AppStartTests
{
    [Fact]
    public void FirstLaunchOpensChordModeBehindTheLoadingScreenAndCountsLaunches()
    {
        Host.Start(true);
        GameObject canvas = Object.FindObjectOfType<LoadingScreenController>().transform.Find("Canvas").gameObject;
        Assert.True(canvas.activeSelf);
        Engine.Run(1);
        Assert.Equal("ChordModeScene", SceneManager.GetActiveScene().name);
        Assert.False(canvas.activeSelf);
        Assert.Equal(1, Settings.Instance.GetIntValue(Settings.SettingsValuesNames.LaunchCounter));

        // Host.Start() without true keeps the saved settings, so the counter goes from 1 to 2
        // instead of restarting.
        Host.Start();
        Assert.Equal(2, Settings.Instance.GetIntValue(Settings.SettingsValuesNames.LaunchCounter));
    }
}
