using System.Collections.Generic;

/// <summary>
/// The goods list answered by the shop server: {"data":[GoodEntity, ...]}.
/// </summary>
public class ShopProductList
{
    public static ShopProductList _instance;

    public List<GoodEntity> data;
}
