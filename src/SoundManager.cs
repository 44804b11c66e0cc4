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
        SoundInstance = GetComponent<SoundManager>();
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
