using UnityEngine;

/// <summary>
/// Background music, looping, paused while UserData.GetMusic() is off.
/// </summary>
public class SoundBG : MonoBehaviour
{
    public static SoundBG Instance;

    public AudioClip bgMain;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = true;
    }

    /// <summary>
    /// The same clip keeps playing; another one starts over.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        if (audioSource.clip != clip)
        {
            audioSource.Stop();
            audioSource.clip = clip;
        }
        CheckMusicSwitch();
    }

    /// <summary>
    /// 开关音乐
    /// </summary>
    public void CheckMusicSwitch()
    {
        if (UserData.GetMusic())
        {
            if (!audioSource.isPlaying && audioSource.clip != null)
            {
                Debug.Log("SoundBG play " + audioSource.clip.name);
                audioSource.Play();
            }
        }
        else if (audioSource.isPlaying)
        {
            Debug.Log("SoundBG pause " + audioSource.clip.name);
            audioSource.Pause();
        }
    }
}
