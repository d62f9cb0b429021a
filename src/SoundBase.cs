/*
 * Plays effects as one-shots through an AudioSource that Awake adds to this object, and publishes
 * the component in the static Instance for callers.
 */
using UnityEngine;

/// <summary>
/// Sound effects, silent while UserData.GetSound() is off.
/// </summary>
public class SoundBase : MonoBehaviour
{
    public static SoundBase Instance;

    public AudioClip common;
    public AudioClip close;
    public AudioClip coin;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = gameObject.AddComponent<AudioSource>();
        CheckSoundSwitch();
    }

    public void PlaySound(AudioClip clip)
    {
        if (UserData.GetSound())
        {
            Debug.Log("SoundBase play " + clip.name);
            audioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// 开关音效
    /// </summary>
    public void CheckSoundSwitch()
    {
        // PlaySound already skips clips while sound is off, but muting also silences clips that
        // have already started. Call this again whenever the sound setting changes.
        audioSource.mute = !UserData.GetSound();
        Debug.Log("SoundBase " + (audioSource.mute ? "off" : "on"));
    }
}
