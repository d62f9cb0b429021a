/*
 * Two-step cash reward pop-up. It starts on the get page, and the first ClickGetCash swaps to one
 * of two result pages, chosen by SettingsData.IsProductionCrazy. Closing destroys the object, so
 * every showing is a fresh instance with the get page shown again.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPanelCashReward : MonoBehaviour
{
     public GameObject objGetPage;
     public GameObject objResultPage;
     public GameObject objResultPage1;
    // Start is called before the first frame update
    void Start()
    {
        objGetPage.SetActive(true);
        objResultPage.SetActive(false);
        objResultPage1.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }



    public void ClickClose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The page switch happens once; later clicks only replay the coin sound.
    /// </summary>
    bool hasClick = false;
    public void ClickGetCash()
    {
        if (!hasClick)
        {
            objGetPage.SetActive(false);
            if (SettingsData.IsProductionCrazy())
            {
                objResultPage1.SetActive(true);
            }
            else
            {
                objResultPage.SetActive(true);
            }
            hasClick = true;
        }
        SoundBase.Instance.PlaySound(SoundBase.Instance.coin);

    }


    public void ClickOpenTiXian()
    {
        // PanelTiXian is opened stacked, so the back key can close it, and then this pop-up
        // destroys itself.
        UIManager.OpenUI("PanelTiXian", false);
        ClickClose();
    }


}
