using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds one product's scene as the editor would have saved it, and fills the
/// components' public fields as the inspector would. Used by the start and by the tests.
/// </summary>
public static class Scene
{
    static readonly Assembly game = typeof(UIManager).Assembly;

    /// <summary>The scene's root objects (Canvas, CanvasTop, the sound objects, ...).</summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    static Dictionary<Type, Component> shared;   // panels and singletons that fields elsewhere point at
    static Transform prefabs;                     // inactive holder of the prefab assets

    // GameObject fields that hold a prefab: owner.field=the prefab's component
    static readonly Dictionary<string, string> items = Table(@"
        UIPanelWinCrazy2.prefabGridItem=UIPanelWinGridItemCrazy2 UIPanelWinResultCrazyLanvenex.prefabGridItem=UIPanelWinGridItemCrazy2
        UIPanelLevelSelectCrazy2.prefabGridItem=UIPanelLevelSelectGridItemCrazy2 UIPanelApk.objPrefabGridItem=UIPanelApkGridItem
        UIPanelTiXianCrazyLanvenex.prefabBtnMoney=UIPanelTiXianBtnCrazyLanvenex UIPanelTiXianZhuangYuan.prefabButton=UIPanelTiXianZhuangYuanBtn
        UIPanelTiXianRecordCrazyLanvenex.prefabGridItem=UIPanelTiXianRecordItemCrazyLanvenex UIPanelDuiHuan.objShopItem=ShopItemCom
        MyTest.prefabGoldAddAni1=GoldAddAni1 MyTest.prefabGoldAddAni2=GoldAddAni2 MyTest.prefabGoldAddAni2Min=GoldAddAni2");

    // element counts of component arrays and lists (others get 3): ZhuangYuan's come from the
    // server, LanvenexCrazy's get btn3Jiao in front
    static readonly Dictionary<string, string> counts = Table(@"
        UIPanelSignLocalCrazy2.itemArraySevenDays=7 UIPanelTiXianZhuangYuan.listBtn=0 UIPanelTiXianCrazyLanvenex.listBtn=4");

    // panels under Canvas ("Panel/Child": an object inside one) = components joined by '+';
    // a product's entries replace the common ones
    const string COMMON = @"
        PanelMain=UIPanelMainCrazyLanvenex+ShareCom PanelMain/CheckState=CheckStateCom PanelMain/DebugSwitch=DebugSwitchCom
        PanelMain/IOSDisable=IOSDisableCom PanelGame=UIPanelGame PanelGame/BannerRedbagHint=UIBannerRedbagHint PanelWin=UIPanelWin
        PanelTiXian=UIPanelTiXianZhuangYuan PanelSign=UIPanelSign PanelSign/ScoreRoot=MoneyCom PanelSettings=UIPanelBase
        PanelSettings/Music=MusicCom PanelSettings/Sound=SoundCom PanelGuide=UIPanelBase PanelGrade=UIPanelBase
        PanelEnergyEmpty=UIPanelBase PanelDuiHuan=UIPanelDuiHuan PanelDuiHuanResult=UIPanelBase PanelMessageRedBag=UIPanelBase
        PanelAddress=UIPanelAddress PanelCorrect=UIPanelCorrect PanelCashReward=UIPanelCashReward PanelApk=UIPanelApk
        PanelApkTip=UIPanelApkTip PanelExplain=UIPanelExplainCrazy2 PanelWebview=UIPanelWebview";
    const string TEST = "MyTest=MyTest Button=Button Button1=Button";   // the test scene MyTest was made for, last
    const string TOP = @"PanelMessage=UIMessage PanelMessageMiddle=UIMessage PanelMessageMiddleTwo=UIMessage
        PanelAddAnimation=UIPanelAddAnimation UIHintMessage=UIHintMessage UILoadingMessage=UILoadingMessage";
    const string PREFABS = "PanelPrivacy=UIPanelPrivacy PanelPrivacyLoginCrazyLanvenex=UIPanelPrivacyLoginCrazyLanvenex";
    static readonly Dictionary<string, string> products = new Dictionary<string, string>
    {
        ["com.daldevel.idiom.crazy2"] = @"
            PanelMain=UIPanelMainCrazy2+ShareCom PanelMain/ScoreRoot=MoneyCom PanelMain/CashRoot=MoneyCom
            PanelMain/LevelBtn1=UIPanelMainCrazy2LevelBtn PanelMain/LevelBtn2=UIPanelMainCrazy2LevelBtn PanelMain/LevelBtn3=UIPanelMainCrazy2LevelBtn
            PanelMain/LevelBtn4=UIPanelMainCrazy2LevelBtn PanelMain/LevelBtn5=UIPanelMainCrazy2LevelBtn PanelWin=UIPanelWinCrazy2
            PanelSign=UIPanelSignLocalCrazy2 PanelLevelSelect=UIPanelLevelSelectCrazy2 PanelReadyStart=UIPanelReadyStartCrazy2
            PanelWinRedBag=UIPanelWinRedBagCrazy2",
        ["com.lanvenex.idiom.crazy"] = @"
            PanelMain=UIPanelMainCrazyLanvenex+CoinToCashCrazyLanvenex+ShareCom PanelGame/ImageBag=UIPanelGameImageBagLanvenex
            PanelGame/ImageRedbagHint=UIPanelGameImageRedbagHintLanvenex PanelWin=UIPanelWinCrazyLanvenex
            PanelWinResult=UIPanelWinResultCrazyLanvenex PanelTiXian=UIPanelTiXianCrazyLanvenex PanelSign=UIPanelSignLocalCrazy2
            PanelEarnCoin=UIPanelEarnCoinCrazyLanvenex PanelRedbag=UIPanelRedbagLanvenex+RewardRedbagCrazyLanvenex
            PanelRedbagResult=UIPanelRedbagResultLanvenex PanelRegisterRedbag=UIPanelRegisterRedbagCrazyLanvenex
            PanelTiXianRecord=UIPanelTiXianRecordCrazyLanvenex PanelTiXianRedbag=UIPanelTiXianRedbagCrazyLanvenex",
        [""] = "PanelHintUpgrade=UIPanelHintUpgrade",   // ZhuangYuan and Crazy
    };

    static Dictionary<string, string> Table(string text, Dictionary<string, string> table = null)
    {
        table = table ?? new Dictionary<string, string>();
        foreach (string entry in text.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
        {
            table[entry.Split('=')[0]] = entry.Split('=')[1];
        }
        return table;
    }

    /// <summary>
    /// A fresh scene for the product. dataDir holds PlayerPrefs (default: a folder per identifier
    /// in the temp folder, so a second start sees the first one's data); debug runs on a copy of
    /// the resources whose Config has the release flag off.
    /// </summary>
    public static void Build(string identifier, string dataDir, bool debug)
    {
        UnityHost.Reset();
        roots.Clear();
        shared = new Dictionary<Type, Component>();
        Application.identifier = identifier;
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), identifier);
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        string res = Path.Combine(AppContext.BaseDirectory, "Resources");
        UnityHost.resourcesPath = debug ? DebugResources(res) : res;

        // roots stay inactive until everything is filled in, as a scene loads whole
        var created = new List<Component>();
        foreach (string name in new[] { "SoundBase", "SoundBG", "ApkCom", "UIEffectManager" })
        {
            created.AddRange(Make(Root(name), name, true));
        }
        GameObject canvas = Root("Canvas");
        created.AddRange(Make(canvas, "Canvas+UIManager"));
        canvas.GetComponent<UIManager>().parentTrans = canvas.transform;
        Objects(canvas.transform, Table(TEST, Table(products.GetValueOrDefault(identifier, products[""]), Table(COMMON))), created);
        GameObject top = Root("CanvasTop");
        created.AddRange(Make(top, "Canvas"));
        Objects(top.transform, Table(TOP), created);
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        prefabs = holder.transform;
        Objects(prefabs, Table(PREFABS), created);
        foreach (Transform prefab in prefabs)
        {
            prefab.gameObject.SetActive(true);
            UnityHost.AddPrefab("Prefabs/UI/" + prefab.name, prefab.gameObject);
        }
        foreach (Component c in created)
        {
            Fill(c, 0);
        }
        Inspector(canvas.transform);

        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// The values the designer typed into the inspector.
    /// </summary>
    static void Inspector(Transform canvas)
    {
        for (int i = 1; canvas.Find("PanelMain/LevelBtn" + i); i++)
        {
            var btn = canvas.Find("PanelMain/LevelBtn" + i).GetComponent<UIPanelMainCrazy2LevelBtn>();
            btn.MinLevel = (i - 1) * 20 + 1;
            btn.MaxLevel = i * 20;
        }
        var tiXian = canvas.Find("PanelTiXian").GetComponent<UIPanelTiXianCrazyLanvenex>();
        if (tiXian)
        {
            // money in fen; taskCode: the server's withdrawal task (8001 the new user's 0.3, as
            // UIPanelTiXianZhuangYuan has it), 0: not withdrawable yet
            int[] money = { 30, 3000, 5000, 10000, 20000 };
            int[] task = { 8001, 8003, 8004, 8005, 0 };
            int[] days = { 0, 10, 30, 30, 30 };
            tiXian.listBtn.Insert(0, tiXian.btn3Jiao);
            for (int i = 0; i < money.Length; i++)
            {
                var btn = tiXian.listBtn[i];
                btn.money = money[i];
                btn.taskCode = task[i];
                btn.daysNeedLogin = days[i];
                btn.textMoney.text = MyUtility.getMoneyString(money[i]);
            }
        }
    }

    static string DebugResources(string res)
    {
        string dir = Path.Combine(Path.GetTempPath(), "idiom-resources-debug-" + Environment.ProcessId);
        foreach (string file in Directory.GetFiles(res, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(res, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to, true);
        }
        string config = Path.Combine(dir, "Config.json");
        JsonData data = JsonMapper.ToObject(File.ReadAllText(config));
        data["release"] = false;
        File.WriteAllText(config, data.ToJson());
        return dir;
    }

    /// <summary>
    /// Objects under root as the table lists them; panels start hidden except PanelMain.
    /// </summary>
    static void Objects(Transform root, Dictionary<string, string> table, List<Component> created)
    {
        foreach (var p in table)
        {
            int slash = p.Key.LastIndexOf('/');
            GameObject go = Child(slash < 0 ? root : root.Find(p.Key.Substring(0, slash)), p.Key.Substring(slash + 1));
            go.SetActive(slash >= 0 || !p.Key.StartsWith("Panel") || p.Key == "PanelMain");
            created.AddRange(Make(go, p.Value, slash < 0));
        }
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (name.StartsWith("cash", StringComparison.OrdinalIgnoreCase) && (name.EndsWith("Root") || name.EndsWith("Text")))
        {
            go.tag = "Reward";   // cash counters, hidden by UIPanelBase.CheckState in debug
        }
        return go;
    }

    /// <summary>
    /// Adds the named components ("A+B"); the game's panels and singletons are remembered for
    /// references.
    /// </summary>
    static List<Component> Make(GameObject go, string types, bool share = false)
    {
        var list = new List<Component>();
        foreach (string name in types.Split('+'))
        {
            Type t = game.GetType(name) ?? typeof(Canvas).Assembly.GetType("UnityEngine." + name) ?? typeof(Button).Assembly.GetType("UnityEngine.UI." + name);
            Component c = Add(go, t);
            if (share && t.Assembly == game && !shared.ContainsKey(t))
            {
                shared[t] = c;
            }
            list.Add(c);
        }
        return list;
    }

    /// <summary>
    /// A new object under parent with a component of type t, its fields filled.
    /// </summary>
    static Component Add(Transform parent, string name, Type t, int depth)
    {
        GameObject go = Child(parent, name);
        go.SetActive(false);   // awakes once filled in
        Component c = Add(go, t);
        Fill(c, depth);
        go.SetActive(true);
        return c;
    }

    static Component Add(GameObject go, Type t)
    {
        Component c = go.GetComponent(t) ?? go.AddComponent(t);
        if (c is MoneyCom money)
        {
            money.bCash = go.name.StartsWith("cash", StringComparison.OrdinalIgnoreCase);   // cashCom, CashRoot
        }
        if (t.Name.Contains("Btn"))
        {
            Add(go, typeof(Button));
        }
        if (t == typeof(Button))
        {
            // a default Unity button: its Image, and a label child
            ((Button)c).image = go.GetComponent<Image>() ?? go.AddComponent<Image>();
            Child(go.transform, "Text").AddComponent<Text>();
        }
        if (t == typeof(Slider))
        {
            Child(go.transform, "Text").AddComponent<Text>();   // the progress label the game's slider carries
        }
        return c;
    }

    /// <summary>
    /// Fills the serialized fields that are still empty: a child object per field, a prefab per
    /// prefab field, a few children per array or list, assets named after the field.
    /// </summary>
    static void Fill(Component c, int depth)
    {
        if (c.GetType().Assembly != game || depth > 4)
        {
            return;
        }
        for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(c) == null)
                {
                    object v = Value(c, f, depth);
                    if (v != null)
                    {
                        f.SetValue(c, v);
                    }
                }
            }
        }
    }

    static object Value(Component owner, FieldInfo f, int depth)
    {
        Type ft = f.FieldType;
        string key = owner.GetType().Name + "." + f.Name;
        Transform parent = owner.transform;
        if (items.TryGetValue(key, out string item))
        {
            return Add(prefabs, f.Name, game.GetType(item), depth + 1).gameObject;
        }
        if (ft == typeof(GameObject))
        {
            return Child(parent, f.Name);
        }
        if (ft == typeof(Transform))
        {
            return Child(parent, f.Name).transform;
        }
        if (typeof(Component).IsAssignableFrom(ft))
        {
            if (shared.TryGetValue(ft, out Component other))
            {
                return other;
            }
            Component c = Add(parent, f.Name, ft, depth + 1);
            if (c is Image image)
            {
                image.sprite = new Sprite { name = f.Name };   // the picture the designer set
            }
            return c;
        }
        Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
        if (element != null && typeof(Component).IsAssignableFrom(element))
        {
            int n = int.Parse(counts.GetValueOrDefault(key, "3"));
            Array array = Array.CreateInstance(element, n);
            for (int i = 0; i < n; i++)
            {
                array.SetValue(Add(parent, f.Name + i, element, depth + 1), i);
            }
            return ft.IsArray ? array : Activator.CreateInstance(ft, array);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
        {
            // assets (Sprite, AudioClip): named after the field, so the state can be read back
            var asset = (UnityEngine.Object)Activator.CreateInstance(ft);
            asset.name = f.Name;
            return asset;
        }
        return null;
    }

    /// <summary>
    /// The object at a path such as "Canvas/PanelMain/CashRoot", active or not; a part "NAME#N"
    /// is the N-th child of that name (from 1), a plain NAME the first.
    /// </summary>
    public static GameObject Find(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            string[] p = part.Split('#');
            IEnumerable<Transform> children = t == null ? roots.Select(r => r.transform) : t.Cast<Transform>();
            t = children.Where(c => c.name == p[0]).Skip(p.Length > 1 ? int.Parse(p[1]) - 1 : 0).FirstOrDefault();
            if (t == null)
            {
                return null;
            }
        }
        return t.gameObject;
    }

    /// <summary>
    /// The path of an object from its root, in the form Find reads ("NAME#N" from the second
    /// child of a name on).
    /// </summary>
    public static string PathOf(Transform t, Transform from = null)
    {
        string path = NameOf(t);
        for (t = t.parent; t != null && t != from; t = t.parent)
        {
            path = NameOf(t) + "/" + path;
        }
        return path;
    }

    static string NameOf(Transform t)
    {
        int n = t.parent == null ? 1 : t.parent.Cast<Transform>().TakeWhile(c => c != t).Count(c => c.name == t.name) + 1;
        return n > 1 ? t.name + "#" + n : t.name;
    }
}
