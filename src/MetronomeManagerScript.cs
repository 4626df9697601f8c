/*
 * Keeps one MetronomeManagerScript reachable through Instance: Awake records the component, and a
 * read before any Awake falls back to a scene search. Its settings object holds a chordMode flag.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the metronome's settings.
/// </summary>
public class MetronomeManagerScript : MonoBehaviour
{
    [Serializable]
    public class MetronomeSettings
    {
        public bool chordMode;
    }

    private static MetronomeManagerScript instance;

    public MetronomeSettings settings = new MetronomeSettings();

    public static MetronomeManagerScript Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<MetronomeManagerScript>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
