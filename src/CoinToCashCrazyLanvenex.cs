/*
 * Shows the player's total score as a yuan amount, redrawn every frame, with 100 score counting as
 * one yuan.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinToCashCrazyLanvenex : MonoBehaviour
{
    public Text textCash;

    void Start()
    {

    }




    // Update is called once per frame
    void Update()
    {
        textCash.text = string.Format("¥{0}元" , MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalScore()/100));
    }
}
