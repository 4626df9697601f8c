/*
 * Drives the metronome's controls, with the tempo kept in Settings and always clamped to 40 to
 * 240. Play starts a coroutine that ticks every 60 / Tempo seconds. A long press on an arrow
 * repeats one-step tempo changes until release. A long press on MetOFF grabs it so that vertical
 * pans change the tempo, while a release without a grab toggles play.
 */
using System;
using System.Collections;
using Torvotor.Guitar;
using Torvotor.TorvotorGUI;
using TouchScript.Gestures;
using UnityEngine;

/// <summary>
/// The metronome's controls: play and stop, the tempo arrows, dragging the MetOFF control to
/// change the tempo, and closing.
/// </summary>
public class MetronomGUIController : MonoBehaviour
{
    public enum SliderValuesTypes { Tempo }
    public enum Directions { Up, Down }

    public const int MIN_TEMPO = 40;
    public const int MAX_TEMPO = 240;
    private const float SLIDER_REPEAT_TIME = 0.1f;
    /// <summary>
    /// Screen pixels of pan for one beat per minute.
    /// </summary>
    private const float PIXELS_PER_BPM = 5f;

    public bool isPlaying;
    public AudioClip tickClip;
    private AudioSource tickSource;
    private bool metOFFGrabbed;
    private float panRest;
    private Coroutine sliderCoroutine;

    public bool IsMetronomeOpen
    {
        get { return Metronome.Instance.gameObject.activeInHierarchy; }
    }

    public int Tempo
    {
        get { return Settings.Instance.GetIntValue(Settings.SettingsValuesNames.Tempo); }
        // Clamping on write means any overshoot from the arrows or a pan stops at the bound; for
        // example 238 + 5 is saved as 240.
        set { Settings.Instance.SetValue(Settings.SettingsValuesNames.Tempo, Mathf.Clamp(value, MIN_TEMPO, MAX_TEMPO)); }
    }

    private void Awake()
    {
        tickSource = gameObject.AddComponent<AudioSource>();
    }

    private void OnDisable()
    {
        isPlaying = false;
    }

    public void PlayMusic()
    {
        isPlaying = true;
        // All earlier coroutines are stopped first, so two tick loops never run at once.
        StopAllCoroutines();
        StartCoroutine(Ticks());
    }

    public void StopMusic()
    {
        isPlaying = false;
        StopAllCoroutines();
    }

    private IEnumerator Ticks()
    {
        while (isPlaying)
        {
            tickSource.PlayOneShot(tickClip);
            // Tempo is read again on every beat, so a change applies from the next tick; at 120
            // the wait is 0.5 seconds.
            yield return new WaitForSeconds(60f / Tempo);
        }
    }

    public void Escape()
    {
        StopMusic();
        Settings.Instance.SetValue(Settings.SettingsValuesNames.Metronome, false);
        Metronome.Instance.gameObject.SetActive(false);
    }

    public void CloseClick(object sender, EventArgs e)
    {
        UIBaseButton button = sender as UIBaseButton;
        // Only a button that carries the CloseClick component closes the metronome.
        if (button && button.GetComponent<CloseClick>())
        {
            Escape();
        }
    }

    public void DisableColliders()
    {
        SetCollidersEnabled(false);
    }

    public void EnableColliders()
    {
        SetCollidersEnabled(true);
    }

    private void SetCollidersEnabled(bool value)
    {
        // The collider search covers the metronome root's active children.
        foreach (BoxCollider2D boxCollider in Metronome.Instance.GetComponentsInChildren<BoxCollider2D>())
        {
            boxCollider.enabled = value;
        }
    }

    public void SliderLongPressed(object sender, EventArgs e)
    {
        DoubleTap_LongPressScript arrow = ((Gesture)sender).GetComponent<DoubleTap_LongPressScript>();
        // Any earlier repeat is stopped so that only one arrow changes the tempo at a time.
        if (sliderCoroutine != null)
        {
            StopCoroutine(sliderCoroutine);
        }
        sliderCoroutine = StartCoroutine(SliderRepeat(arrow.type, arrow.direction));
    }

    public void SliderReleased(object sender, EventArgs e)
    {
        StopCoroutine(sliderCoroutine);
        sliderCoroutine = null;
    }

    private IEnumerator SliderRepeat(SliderValuesTypes type, Directions direction)
    {
        while (true)
        {
            if (type == SliderValuesTypes.Tempo)
            {
                Tempo += direction == Directions.Up ? 1 : -1;
            }
            yield return new WaitForSeconds(SLIDER_REPEAT_TIME);
        }
    }

    public void MetOFFLongPressed(object sender, EventArgs e)
    {
        metOFFGrabbed = true;
        panRest = 0;
    }

    public void MetOFFPanned(object sender, EventArgs e)
    {
        if (!metOFFGrabbed)
        {
            return;
        }
        Gesture gesture = (Gesture)sender;
        // Fractions of a step are kept in panRest between pans; for example 12 pixels up give 2.4,
        // so the tempo rises by 2 and 0.4 is kept, while 7 pixels down give -1.4, which truncates
        // to -1 and keeps -0.4.
        panRest += (gesture.ScreenPosition.y - gesture.PreviousScreenPosition.y) / PIXELS_PER_BPM;
        int steps = (int)panRest;
        panRest -= steps;
        Tempo += steps;
    }

    public void MetOFFReleased(object sender, EventArgs e)
    {
        // A release that ends a drag does not toggle play; only a release without a grab does.
        if (metOFFGrabbed)
        {
            metOFFGrabbed = false;
        }
        else if (isPlaying)
        {
            StopMusic();
        }
        else
        {
            PlayMusic();
        }
    }
}
