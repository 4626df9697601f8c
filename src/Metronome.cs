using UnityEngine;

/// <summary>
/// Root of the metronome; reachable through Instance while it is hidden too.
/// </summary>
public class Metronome : MonoBehaviour
{
    private static Metronome instance;

    public static Metronome Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<Metronome>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
