/*
 * Chooses an H5 page config. A native Android class picks a type code by weight, and the entry
 * with that key is looked up in a JSON list read from MTAAPI custom properties, with an embedded
 * list passed as the fallback value. H5ConfigEntity is the LitJson shape of one list entry.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class H5ConfigEntity
{
    //配置的key
    public int key;

    //权重值
    public int weight;

    public string title;

    //H5 url的参数
    public string url;
}

public class WeightConfig

{
    /// <summary>
    /// Handle to the Java class, created when WeightConfig is first used; getTypeByWeight forwards
    /// the key to the class's static method.
    /// </summary>
    static AndroidJavaClass classWeightConfig = new AndroidJavaClass("com.config.WeightConfig");

    public static int getTypeByWeight(string key)
    {
        return classWeightConfig.CallStatic<int>("getTypeByWeight", key);
    }

    /*
     * 获取权重配置
     */
    public static H5ConfigEntity getH5ConfigEntityByWeight(string keyDefaultParam = "IAD_DEFAULT")
    {
        string defaultConfig =
            "[{ \"key\": 1, \"weight\": 10, \"title\": \"推啊-新-测试\", \"url\": \"https://engine.lvehaisen.com/index/activity?appKey=YOUR_APP_KEY&adslotId=YOUR_ADSLOT_ID\" }, { \"key\": 2, \"weight\": 0, \"title\": \"豆盟\", \"url\": \"http://interaction.bayimob.com/gameHtml?appkey=YOUR_APP_KEY&adSpaceKey=YOUR_AD_SPACE_KEY\" }, { \"key\": 3, \"weight\": 0, \"title\": \"变现猫\", \"url\": \"https://i.fawulu.com/activities/?appKey=YOUR_APP_KEY&appEntrance=2&business=money\" },{ \"key\": 4, \"weight\": 0, \"title\": \"testin\", \"url\": \"https://t.testin.cn/sspserver/gameHtml?appKey=YOUR_APP_KEY&adSeatId=YOUR_AD_SEAT_ID\" }]";

        if (SettingsData.IsProductionCrazy())
        {
            defaultConfig =
                "[{\"key\":1,\"weight\":10,\"title\":\"推啊\",\"url\":\"https://engine.lvehaisen.com/index/activity?appKey=YOUR_APP_KEY&adslotId=YOUR_ADSLOT_ID\"}]";
        }

        // Errors from the Java call, the property read or JSON parsing are written to the console
        // and rethrown, so a null result only means that no key matched.
        try
        {
            int typeCode = getTypeByWeight(keyDefaultParam);

            //先从配置中读
            String json = MTAAPI.getInstance().GetCustomProperty(keyDefaultParam, defaultConfig);


            //默认配置，要是读不到后台的配置时使用
            List<H5ConfigEntity> listCfg = JsonMapper.ToObject<List<H5ConfigEntity>>(json);

            for (int i = 0; i < listCfg.Count; i++)
            {
                H5ConfigEntity entity = listCfg[i];
                // The first match wins; a typeCode of 2 against a list holding only key 1 returns
                // null.
                if (entity.key == typeCode)
                {
                    return entity;
                }
            }
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e);
            throw;
        }

        return null;
    }
}
