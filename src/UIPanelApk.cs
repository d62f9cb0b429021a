/*
 * Lists partner apps. Each time the panel is enabled, it destroys the grid items it created
 * before. It then instantiates one item from objPrefabGridItem under transParent for each active
 * ApkInfo that ApkCom returns, handing the info to the item.
 */
using System.Collections.Generic;
using _3rd.Apk;
using UnityEngine;

public class UIPanelApk : MonoBehaviour
{

    public GameObject objPrefabGridItem;

    List<GameObject> listGridItem = new List<GameObject>();
  
    public Transform transParent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void OnEnable()
    {
        DestroyAllGridItem();
        CreateAllGridItem();
    }

  
    public void ClickClose()
    {
        this.gameObject.SetActive(false);
    }

    void DestroyAllGridItem()
    {
        for (int a = 0; a < listGridItem.Count; a++)
        {
            // Destroy takes effect at the end of the frame, so old items still sit under
            // transParent while the new ones are added.
            Destroy(listGridItem[a]);
        }

        listGridItem.Clear();
    }

    void CreateAllGridItem()
    {
        List<ApkInfo> infos = (ApkCom.getInstance().getApkInfos());
        for (int a = 0; a < infos.Count; a++)
        {
            // Inactive entries get no item at all.
            if (infos[a].active)
            {
                GameObject node = Instantiate<GameObject>(objPrefabGridItem, transParent);
                node.GetComponent<UIPanelApkGridItem>().SetApkInfo(infos[a]);
                listGridItem.Add(node);
                node.SetActive(true);
            }
        }

       
    }

   
}
