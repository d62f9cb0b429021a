using UnityEngine;

/// <summary>
/// Shows or hides the yellow effect over the panels.
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    public static UIEffectManager Instance;

    public GameObject objEffectYellow;

    void Awake()
    {
        Instance = this;
    }

    public void ShowEffectYellow(bool bShow)
    {
        objEffectYellow.SetActive(bShow);
    }
}
