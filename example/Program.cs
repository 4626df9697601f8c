/*
 * Starts one run of the app, prints whether the loading screen's Canvas is active before and after
 * Engine.Run(3), and then prints what the run left behind: the active scene, the saved launch
 * counter, the addresses opened, the analytics events with their parameters, and the ad counts.
 */
using System;
using System.Linq;
using GleyPlugins.Torvotor;
using Torvotor.Guitar;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        // The lookup happens right after Start, so the same loading screen is read both before and
        // after the run.
        LoadingScreenController loading = UnityEngine.Object.FindObjectOfType<LoadingScreenController>();
        Console.WriteLine("Loading screen shown: " + loading.transform.Find("Canvas").gameObject.activeSelf);
        Engine.Run(3);
        Console.WriteLine("Loading screen shown: " + loading.transform.Find("Canvas").gameObject.activeSelf);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Launch counter: " + Settings.Instance.GetIntValue(Settings.SettingsValuesNames.LaunchCounter));
        Console.WriteLine("Addresses opened: " + string.Join(", ", Application.openedURLs));
        // An event without parameters prints as its key alone, and one with parameters prints as
        // key(name=value, ...).
        Console.WriteLine("Analytics events: " + string.Join(", ", Analytics.events.Select(e => e.Key + (e.Value == null ? "" : "(" + string.Join(", ", e.Value.Select(p => p.Key + "=" + p.Value)) + ")"))));
        Console.WriteLine("Banner shown: " + AdsManager.Instance.BannerShown + ", interstitials shown: " + AdsManager.Instance.InterstitialsShown);
    }
}
