/*
 * One day cell in the sign-in panel. SetState writes the coin amount, then shows the signed mark
 * for state 1 and hides it for state 0. Any other state leaves the mark as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSignLocalItemCrazy2 : MonoBehaviour
{
    public Text textCoin;

    public GameObject objSigned;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    public void SetState(int state, int coinCount)
    {
        textCoin.text = "" + coinCount;

        switch (state)
        {
            case 0:
                objSigned.SetActive(false);
                break;
            case 1:
                objSigned.SetActive(true);
                break;
        }
    }
}
