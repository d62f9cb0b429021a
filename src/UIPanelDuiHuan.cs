/*
 * Exchange shop panel. On Start it fetches the goods list over HTTP, parses the JSON into the
 * shared ShopProductList._instance and builds one ShopItemCom per product from objShopItem. Update
 * rewrites the total score text every frame.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public class UIPanelDuiHuan : UIPanelBase
{

    public GameObject objShopItem;
    public Transform rootTransContent;

    public Text textScore;


    // Use this for initialization
    void Start()
    {

        // Start runs once per component lifetime, so the list is fetched on the first showing
        // only, not on each reactivation.
        MyHttpClient.Get("http://api.shop-server.example/wangnew/goods/list", null, (ret, response) =>
        {
            // Any non-empty ret skips parsing, so no items are created.
            if (ret.Equals(""))
            {
                ShopProductList._instance = JsonMapper.ToObject<ShopProductList>(response);
                CreateAllItem();
            }
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (textScore)
        {
            textScore.text = MyUtility.getScoreString(UserData.GetTotalScore());
        }
    }

    public void ClickHome()
    {
        // closeAll true hides every child of the manager, including this panel, and leaves the
        // back-key stack untouched.
        UIManager.OpenUI("PanelMain", true);
    }


    public void ClickGoodExchange()
    {
        UIManager.OpenUI("PanelDuiHuanResult", false);
    }

    void CreateAllItem()
    {

        // Reads the shared static list that the request callback has just replaced.
        for (int a = 0; a < ShopProductList._instance.data.Count; a++)
        {
            GameObject obj = GameObject.Instantiate<GameObject>(objShopItem, rootTransContent);
            obj.SetActive(true);
            ShopItemCom shopItemCom = obj.GetComponent<ShopItemCom>();
            shopItemCom.mShopItem = ShopProductList._instance.data[a];
            shopItemCom.RefreshUI();
        }
    }
}
