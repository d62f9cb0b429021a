using UnityEngine;
using UnityEngine.UI;

public class AniJinBiDaiZiChuXian : MonoBehaviour
{
    public Animator animatorDaizi;
    public Animator animatorShanGuang;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Animators are turned back on at each enable so the coin-bag and flash animations play again
    /// on every show.
    /// </summary>
    private void OnEnable()
    {
        if (animatorDaizi != null)
        {
            animatorDaizi.enabled = true;
        }

        if (animatorShanGuang != null)
        {
            animatorShanGuang.enabled = true;
        }
    }
}
