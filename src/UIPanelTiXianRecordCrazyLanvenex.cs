/*
 * Withdrawal history panel: each enable hides the hint, destroys the rows it tracked and requests
 * page 1. The reply either adds one row per record or shows an empty-list hint. listGridItem keeps
 * the created rows so a later enable can destroy them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianRecordCrazyLanvenex : UIPanelBase
{
    public GameObject prefabGridItem;
    public Transform rootTransform;
    public Text textHint;

    List<GameObject> listGridItem = new List<GameObject>();



    List<WithDrawRecordEntity> allList = new List<WithDrawRecordEntity>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        ShowHint(null);
        ClearGridItem();
        RequestData(1);
    }

    void RequestData(int pageIndex)
    {
        HttpConst.QueryWithDrawTrans(pageIndex, (ret, queryWithDrawTransEntity) =>
        {
            // Only an empty ret counts as success. Any other value leaves the panel unchanged and
            // shows no hint.
            if (ret.Equals(""))
            {
                allList = queryWithDrawTransEntity;

                if (allList.Count > 0)
                {
                    AddGridItem(allList);
                }
                else
                {
                    ShowHint("暂无提现记录");
                }
            }
        });
    }

    public void ClickViewMore()
    {

    }

    void ClearGridItem()
    {
        foreach (var item in listGridItem)
        {
            GameObject.Destroy(item);
        }
    }

    /// <summary>
    /// Rows are added after any existing children, and each row gets its record through the item
    /// component.
    /// </summary>
    void AddGridItem(List<WithDrawRecordEntity> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = GameObject.Instantiate(prefabGridItem, rootTransform);
            UIPanelTiXianRecordItemCrazyLanvenex item = go.GetComponent<UIPanelTiXianRecordItemCrazyLanvenex>();
            item.SetWithDrawRecordEntity(list[i]);
            go.SetActive(true);
            listGridItem.Add(go);
        }
    }

    /// <summary>
    /// A null or empty message hides the hint text; any other message shows it.
    /// </summary>
    void ShowHint(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            textHint.gameObject.SetActive(false);
        }
        else
        {
            textHint.gameObject.SetActive(true);
            textHint.text = message;
        }
    }
}
