/*
 * Base panel that gives subclasses CheckState, which hides or moves reward-related UI in debug
 * mode, and a CloseUI that only deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPanelBase : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs only when SettingsData.IsDebug is true. It hides every active Reward-tagged object in
    /// the scene, except that CashRoot stays visible when IsProductionZhuangYuan holds and the
    /// channel id matches the one compared here. Outside PanelGame, it also moves each MoneyCom
    /// child to x = 0 unless that same production and channel apply.
    /// </summary>
    protected void CheckState()
    {
        if (SettingsData.IsDebug())
        {

            // FindGameObjectsWithTag returns only active objects, so objects already hidden are
            // not revisited, and CashRoot is switched off and back on within one pass.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("Reward");
            foreach (var obj in objs)
            {
                obj.SetActive(false);

                if (SettingsData.IsProductionZhuangYuan() && Config.GetChannelId().Equals("vivo"))
                {
                    if (obj.name.Equals("CashRoot"))
                    {
                        obj.SetActive(true);
                    }
                }
                
            }
            MoneyCom[] moneyComs = this.gameObject.GetComponentsInChildren<MoneyCom>();
            if (moneyComs != null)
            {
                foreach (var moneyCom in moneyComs)
                {
                    if (!this.gameObject.name.Equals("PanelGame"))
                    {
                        if (!SettingsData.IsProductionZhuangYuan() || !Config.GetChannelId().Equals("vivo"))
                        {
                            // Only x is reset; y and z keep their current values.
                            moneyCom.transform.localPosition = new Vector3(0, moneyCom.transform.localPosition.y,moneyCom.transform.localPosition.z);
                        }
                    }
                }

            }
        }
    }

    protected void SortParticleAndImage()
    {

        RectTransform[] canvasRenderers = this.gameObject.GetComponentsInChildren<RectTransform>();
        foreach (var canvasRenderer in canvasRenderers)
        {
            var t = canvasRenderer.GetComponent<Transform>();
            var cr = t.GetComponent<CanvasRenderer>();
            if (t.GetComponent<Canvas>() == null)
            {
                if (cr != null)
                {
                }
            }

            if (t.GetComponent<Renderer>() != null)
            {
            }
        }
    }

    public void CloseUI()
    {
        this.gameObject.SetActive(false);
    }

}
