/*
 * SetLevelRange rebuilds the grid. It destroys the previous range's items, then instantiates one
 * prefab copy for each level from minLevel to maxLevel inclusive and gives each copy its level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选关界面：一格一关，格子自己显示锁定、解锁和红包
/// </summary>
public class UIPanelLevelSelectCrazy2 : UIPanelBase
{
    public GameObject prefabGridItem;
    public Transform rootContent;

    private List<GameObject> listItem = new List<GameObject>();

    void Start()
    {
        CheckState();
    }

    public void SetLevelRange(int minLevel, int maxLevel)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            Destroy(listItem[i]);
        }
        listItem.Clear();

        for (int level = minLevel; level <= maxLevel; level++)
        {
            GameObject obj = Instantiate(prefabGridItem, rootContent);
            obj.name = "Level" + level;
            obj.GetComponent<UIPanelLevelSelectGridItemCrazy2>().SetLevel(level);
            // Copies keep the prefab's active state, so this call shows them even when the
            // template is kept hidden.
            obj.SetActive(true);
            listItem.Add(obj);
        }
    }
}
