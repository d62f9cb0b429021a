/*
 * Button handlers for manual checks: one logs the index runs built from
 * MyUtility.GetPosStartArray, and the others spawn gold-coin animation prefabs under the Canvas
 * aimed at named buttons, each logging a message when its animation's callback fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyTest : MonoBehaviour
{
    public int targetIndex;
    public int arrayLength;
    public int constLength;

    public GameObject prefabGoldAddAni1;
    public GameObject prefabGoldAddAni2;
    public GameObject prefabGoldAddAni2Min;

    public Transform transStart;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ClickTest()
    {
        // Each returned value is treated as a start index that the loop below expands into
        // constLength consecutive numbers.
        List<int> indexList = MyUtility.GetPosStartArray(targetIndex, arrayLength, constLength);

        string str = "[";
        for (int t = 0; t < indexList.Count; t++)
        {
            int index = indexList[t];
            for (int i = 0; i < constLength; i++)
            {
                // Dashes separate numbers but none follows the last one, while "###" follows every
                // group. Example: starts 3 and 7 with constLength 3 log "[3-4-5###7-8-9###]".
                if (i != constLength - 1)  // 不是最后一个数
                {
                    str += (index + i) + "-";
                }
                else
                {
                    str += (index + i);
                }
            }
            str += "###";
        }

        str += "]";
        Debug.Log(str);
    }

    public void ClickTest1()
    {
        GameObject goCanvas = GameObject.Find("Canvas");
        // The parent and target are looked up by name, so the scene must hold active objects named
        // Canvas and Canvas/Button; if a lookup finds nothing, reading transform throws.
        GameObject goTemp = Instantiate(prefabGoldAddAni1, goCanvas.transform);
        GoldAddAni1 ga1 = goTemp.GetComponent<GoldAddAni1>();
        ga1.transTarget = GameObject.Find("Canvas/Button").transform;
        ga1.action = () =>
        {
            Debug.Log("播放完毕");
        };
    }
    public void ClickTest2()
    {
        GameObject goCanvas = GameObject.Find("Canvas");
        GameObject goTemp = Instantiate(prefabGoldAddAni2, goCanvas.transform);
        // ClickTest2 and ClickTest3 differ only in prefab; both set a start transform and target
        // Canvas/Button1, while ClickTest1 sets only a target.
        GoldAddAni2 ga2 = goTemp.GetComponent<GoldAddAni2>();
        ga2.transStart = this.transStart;
        ga2.transTarget = GameObject.Find("Canvas/Button1").transform;
        ga2.action = () =>
        {
            Debug.Log("播放完毕");
        };
    }
    public void ClickTest3()
    {
        GameObject goCanvas = GameObject.Find("Canvas");
        GameObject goTemp = Instantiate(prefabGoldAddAni2Min, goCanvas.transform);
        GoldAddAni2 ga2 = goTemp.GetComponent<GoldAddAni2>();
        ga2.transStart = this.transStart;
        ga2.transTarget = GameObject.Find("Canvas/Button1").transform;
        ga2.action = () =>
        {
            Debug.Log("播放完毕");
        };
    }
}
