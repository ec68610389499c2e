/*
 * Raises FadeFinish once the seconds given to FadeIn have passed, using one Fader that is made on
 * first use and kept across scene loads.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The screen fade. FadeFinish is raised when a fade has run its time.
/// </summary>
public class Fader : MonoBehaviour
{
    private static Fader instance;
    public event EventHandler FadeFinish;

    public static Fader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("Fader").AddComponent<Fader>();
                // Kept across scene loads, so a fade started before a scene change still raises
                // FadeFinish.
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void FadeIn(float seconds)
    {
        StartCoroutine(fade(seconds));
    }

    private IEnumerator fade(float seconds)
    {
        // The wait runs on scaled game time, so a timeScale of zero holds the event back.
        yield return new WaitForSeconds(seconds);
        if (FadeFinish != null) FadeFinish(this, EventArgs.Empty);
    }
}
