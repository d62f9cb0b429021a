/*
 * Toggle button for background music: the stored music flag picks the sprite shown, and a click
 * flips the flag, redraws the icon, then has the background player re-check the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicCom : MonoBehaviour
{
    public Sprite spriteOn;
    public Sprite spriteOff;
    public Image imageMusic;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Redraws on every enable so the icon always matches the stored flag when the button
    /// reappears.
    /// </summary>
    private void OnEnable()
    {
        RefreshUI();
    }

    public void ClickSwitch()
    {
        UserData.SetMusic(!UserData.GetMusic());
        RefreshUI();
        // 开关音乐操作
        SoundBG.Instance.CheckMusicSwitch();
    }

    private void RefreshUI()
    {
        if (UserData.GetMusic())
        {
            imageMusic.sprite = spriteOn;
        }
        else
        {
            imageMusic.sprite = spriteOff;
        }
    }
}
