/*
 * Plays the music on one source and each sound effect as a one-shot on a second source, so effects
 * can overlap without stopping the music. Awake puts the first instance into the static
 * SoundInstance. Loading builds the instance under the kept root and gives it its two sources and
 * four clips.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager SoundInstance;

    public AudioSource bgmAudio;
    public AudioSource effectAudio;
    public AudioClip getCarClip;
    public AudioClip coinClip;
    public AudioClip buttonClip;
    public AudioClip scrollClip;

    void Awake()
    {
        // A reloaded scene's second manager goes with its kept object; the first one keeps playing.
        if (SoundInstance == null)
        {
            SoundInstance = GetComponent<SoundManager>();
        }
    }

    public void StartBGM()
    {
        bgmAudio.Play();
    }

    public void AfterGetCar()
    {
        effectAudio.PlayOneShot(getCarClip);
    }

    public void UseCoin()
    {
        effectAudio.PlayOneShot(coinClip);
    }

    public void ButtonRinging()
    {
        effectAudio.PlayOneShot(buttonClip);
    }

    public void ScrollRinging()
    {
        effectAudio.PlayOneShot(scrollClip);
    }
}
