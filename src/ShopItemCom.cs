using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One goods item in the exchange shop: name, price and picture.
/// </summary>
public class ShopItemCom : MonoBehaviour
{
    public GoodEntity mShopItem;

    public Text textName;
    public Text textPrice;
    public Image imagePoster;

    public void RefreshUI()
    {
        textName.text = mShopItem.name;
        textPrice.text = MyUtility.getMoneyString(mShopItem.price);
        AsyncImageDownload.GetInstance().SetAsyncImage(mShopItem.poster, imagePoster, false);
    }
}
