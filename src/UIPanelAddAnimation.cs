/*
 * Plays a short reward animation. The score and cash totals from before the reward are shown, and
 * an amount label flies over one second to one of them, which is then raised. After 1.5 seconds
 * the panel hides itself and runs the finish callback. Show only fills the fields and activates
 * the panel, so all work starts in OnEnable with the values set just before.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelAddAnimation : MonoBehaviour
{

    public static UIPanelAddAnimation instance;

    public Text scoreText;

    public Text cashText;

    public Text amountText;

    public int scoreAmount;

    public int cashAmount;

    public int amount;

    public bool bDouble;

    public bool bCash;

    
    private Vector3 amountTextPosition;
    private LTDescr _descr;
    private Action _actionFinish;
    /// <summary>
    /// Expects the totals from before the reward; callers add the reward to UserData themselves,
    /// before or after this call.
    /// </summary>
    public static void Show(int score,int cash,int amount,bool bDouble,bool bCash,Action actionFinish=null)
    {
        if(instance == null)
        {
            // Falls back to a lookup under CanvasTop when Awake has not run yet, since the panel
            // may start inactive.
            instance = GameObject.Find("CanvasTop").transform.Find("PanelAddAnimation").GetComponent<UIPanelAddAnimation>();
        }

        if (instance != null)
        {
            instance.scoreAmount = score;
            instance.cashAmount = cash;
            instance.bCash = bCash;
            instance.bDouble = bDouble;
            instance.amount = amount;
            instance._actionFinish = actionFinish;
            instance.gameObject.SetActive(true);
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Start position captured once, before the first OnEnable, so each showing resets the
        // flying text to it.
        amountTextPosition = amountText.transform.position;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnEnable()
    {
        
        cashText.text = MyUtility.getMoneyString(cashAmount);
        
        scoreText.text = scoreAmount.ToString();

        // Doubled rewards show a label such as "50* 2", while the total shown afterwards is raised
        // by 100.
        amountText.text = (bDouble) ? amount.ToString() + "* 2" : amount.ToString();
        
        amountText.transform.position = amountTextPosition;
        
        amountText.gameObject.SetActive(true);

        // _descr blocks starting a second move while one is recorded; OnDisable clears it so the
        // next showing animates again.
        if (_descr == null)
        {
            if (bCash)
            {
                _descr = LeanTween.move(amountText.gameObject, cashText.transform.position, 1f).setOnComplete(() =>
                {
                    amountText.gameObject.SetActive(false);
                    // E.g. cashAmount 1000, amount 50, bDouble true: the cash text becomes
                    // getMoneyString(1100).
                    cashText.text =MyUtility.getMoneyString(cashAmount+ amount * ((bDouble)?2:1));
                });
            }
            else
            {
                _descr = LeanTween.move(amountText.gameObject, scoreText.transform.position, 1f).setOnComplete(() =>
                {
                    amountText.gameObject.SetActive(false);
                    scoreText.text = (scoreAmount + amount * ((bDouble) ? 2 : 1)).ToString();
                    
                });
            }
            
            // The 1.5-second timer outlasts the 1-second move, leaving half a second to see the
            // raised total before the panel hides.
            LeanTween.delayedCall(1.5f, () =>
            {
                this.gameObject.SetActive(false);

                if (_actionFinish != null)
                {
                    _actionFinish();
                }
                
            });
        }
    }

    void OnDisable()
    {
        _descr = null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
