/*
 * Toggle button for sound effects: the stored sound flag picks the sprite shown, and a click flips
 * the flag, redraws the icon, then has the sound player re-check the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundCom : MonoBehaviour
{
    public Sprite spriteOn;
    public Sprite spriteOff;
    public Image imageSound;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        RefreshUI();
    }

    public void ClickSwitch()
    {
        // The flag is saved first so RefreshUI and CheckSoundSwitch both read the new value.
        UserData.SetSound(!UserData.GetSound());
        RefreshUI();
        // 开关音效操作
        SoundBase.Instance.CheckSoundSwitch();
    }

    public void RefreshUI()
    {
        if (UserData.GetSound())
        {
            imageSound.sprite = spriteOn;
        }
        else
        {
            imageSound.sprite = spriteOff;
        }
    }
}
