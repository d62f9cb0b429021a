// Stand-in for the game's servers: the user, balance, sign-in, withdrawal and goods API of HttpConst
// (v1 on both game hosts, v2 and v3), the shop's goods list, the partner-app list with its apk and
// icon, the CPA report and every picture. Routes on the path; state is kept in memory.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public class GameServer
{
    const string CPA_SALT = "YOUR_CPA_SALT"; // CSSendUtil.slot
    const string PARTNER = "com.example.partner";
    const int PAGE_SIZE = 10;

    static readonly JsonSerializerOptions JsonOpt = new JsonSerializerOptions
    {
        IncludeFields = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    // 1x1 PNG
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

    // 任务: kind 0 可重复, 1 只能一次, 2 每天一次; cash > 0 是提现档位 (分), days 需要的天数
    static readonly Dictionary<string, (string desc, int kind, int cash, int days, bool quick)> Tasks =
        new Dictionary<string, (string, int, int, int, bool)>
        {
            ["6000"] = ("签到任务", 2, 0, 0, false),
            ["6001"] = ("新手任务", 1, 0, 0, false),
            ["6010"] = ("等级任务", 0, 0, 0, false),
            ["8001"] = ("新用户提现0.3元", 1, 30, 0, false),
            ["8002"] = ("快速提现0.5元", 2, 50, 1, true),
            ["8003"] = ("提现30元", 0, 3000, 10, false),
            ["8004"] = ("提现50元", 0, 5000, 30, false),
            ["8005"] = ("提现100元", 0, 10000, 30, false),
        };

    // 奖品: price 是兑换所需积分
    static readonly (string id, string name, int price, int freight, string desc)[] Goods =
    {
        ("1", "手机数据线", 2000, 0, "快充数据线一条"),
        ("2", "保温杯", 5000, 0, "不锈钢保温杯"),
        ("3", "蓝牙耳机", 20000, 500, "无线蓝牙耳机"),
    };

    readonly object gate = new object();
    readonly Dictionary<string, GameUser> users = new Dictionary<string, GameUser>();
    readonly Dictionary<string, string> codes = new Dictionary<string, string>(); // 登录码 -> userId
    readonly List<string> reports = new List<string>();
    readonly string started = Now();
    readonly byte[] apk = MakeApk();
    int nextUserId = 200001;
    int nextId = 1;
    string note;

    public async Task Handle(HttpContext ctx)
    {
        var req = ctx.Request;
        var f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var q in req.Query)
        {
            f[q.Key] = q.Value.ToString();
        }
        // 原始内容也留着: CPA 上报的 JSON 可能带着表单的 Content-Type
        req.EnableBuffering();
        string body = await new StreamReader(req.Body).ReadToEndAsync();
        req.Body.Position = 0;
        if (req.HasFormContentType)
        {
            foreach (var kv in await req.ReadFormAsync())
            {
                f[kv.Key] = kv.Value.ToString();
            }
        }
        IResult result;
        lock (gate)
        {
            note = "";
            result = Route(req.Host.Host, req.Path.Value.TrimEnd('/'), f, body,
                req.Headers["userId"].ToString(), req.Headers["token"].ToString());
            Console.WriteLine("GameServer " + req.Method + " " + req.Host + req.Path + " " + note);
        }
        await result.ExecuteAsync(ctx);
    }

    IResult Route(string host, string path, Dictionary<string, string> f, string body, string uid, string token)
    {
        if (path.EndsWith(".png") || path.EndsWith(".jpg") || path.EndsWith(".jpeg"))
        {
            return Results.File(Png, "image/png");
        }
        if (path.StartsWith("/appdownload/app.") && path.EndsWith(".bytes"))
        {
            return Reply(new[]
            {
                new
                {
                    active = true, packagename = PARTNER, title = "成语小伙伴", desc = "一起来猜成语",
                    icon = "http://" + host + "/appdownload/icon/" + PARTNER + ".png",
                    path = "http://" + host + "/appdownload/apk/" + PARTNER + ".apk",
                },
            }, "1 app");
        }
        if (path == "/appdownload/apk/" + PARTNER + ".apk")
        {
            return Results.File(apk, "application/vnd.android.package-archive", enableRangeProcessing: true);
        }
        if (path == "/wangnew/goods/list")
        {
            return Reply(new { data = Goods.Select(g => Good(g, host)).ToList() }, "goods");
        }
        if (path == "/task/reportCpa")
        {
            return Cpa(body);
        }

        int slash = path.IndexOf('/', 1);
        string ver = slash > 0 ? path.Substring(1, slash - 1) : "";
        string api = slash > 0 ? path.Substring(slash) : "";
        if (ver != "v1" && ver != "v2" && ver != "v3")
        {
            note = "404";
            return Results.NotFound();
        }
        if (api == "/user/login")
        {
            return Login(f.GetValueOrDefault("code"), uid, token, host);
        }
        if (!users.TryGetValue(uid, out var u) || u.token != token)
        {
            return Fail(401, "登录已失效，请重新登录");
        }
        u.days.Add(DateTime.Today);
        switch (api)
        {
            case "/user/update_user":
                return UpdateUser(u, f);
            case "/user/query_user_task":
                return QueryTask(u, f.GetValueOrDefault("taskCode") ?? "");
            case "/balance/query_balance":
                return Ok(new { u.cashBalance, u.pointBalance });
            case "/balance/add_balance_trans":
                return AddBalance(u, f);
            case "/balance/query_award":
                return QueryAward(u, f);
            case "/sign/query_sign":
                return Ok(new { isSignDay = u.lastSign == DateTime.Today, serialDay = u.signSerialDay });
            case "/sign/update_sign":
                return Sign(u);
            case "/balance/query_withdraw_data":
                return QueryWithDraw(u, ver == "v2");
            case "/balance/add_cash_trans":
                return WithDraw(u, f, ver == "v3");
            case "/balance/add_cash_trans_v2":
                return WithDraw(u, f, false);
            case "/balance/query_withdraw_trans":
                return Ok(PageOf(u.withdraws, f, null));
            case "/balance/query_cash_trans":
                return Ok(PageOf(u.cash, f, "pageIndex"));
            case "/balance/query_point_trans":
                return Ok(PageOf(u.points, f, "pageInde"));
            case "/good/query_good":
                return Ok(PageOf(Goods.Select(g => Good(g, host)).ToList<object>(), f, "pageIndex"));
            case "/trans/query_good_trans":
                return Ok(u.orders);
            case "/trans/add_good_trans":
                return AddGoodTrans(u, f, host);
        }
        note = "404";
        return Results.NotFound();
    }

    // 微信登录: 每个登录码对应一个用户; 没有登录码时是调试登录, 用本地保存的 userId 和 token
    IResult Login(string code, string uid, string token, string host)
    {
        GameUser u;
        if (!string.IsNullOrEmpty(code))
        {
            if (!codes.TryGetValue(code, out var id))
            {
                while (users.ContainsKey(nextUserId.ToString()))
                {
                    nextUserId++;
                }
                id = nextUserId.ToString();
                users[id] = NewUser(id, Guid.NewGuid().ToString("N"), "玩家" + id, host);
                codes[code] = id;
            }
            u = users[id];
        }
        else if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(token))
        {
            return Fail(400, "缺少登录码");
        }
        else if (!users.TryGetValue(uid, out u))
        {
            users[uid] = u = NewUser(uid, token, "测试玩家", host);
        }
        else if (u.token != token)
        {
            return Fail(401, "登录已失效，请重新登录");
        }
        u.days.Add(DateTime.Today);
        u.updateTime = Now();
        return Ok(u);
    }

    static GameUser NewUser(string id, string token, string name, string host)
    {
        return new GameUser
        {
            userId = id, token = token, nickName = name, createTime = Now(), updateTime = Now(),
            headUrl = "http://" + host + "/img/head_" + id + ".png",
        };
    }

    // 空字段不改; remark 是关卡信息的 JSON
    IResult UpdateUser(GameUser u, Dictionary<string, string> f)
    {
        string remark = f.GetValueOrDefault("remark");
        if (!string.IsNullOrEmpty(remark))
        {
            JsonNode node = null;
            try
            {
                node = JsonNode.Parse(remark);
            }
            catch (JsonException)
            {
            }
            if (node is not JsonObject)
            {
                return Fail(400, "remark格式错误");
            }
            u.remark = node;
        }
        if (int.TryParse(f.GetValueOrDefault("sex"), out var sex))
        {
            u.sex = sex;
        }
        string Pick(string key, string old) => string.IsNullOrEmpty(f.GetValueOrDefault(key)) ? old : f[key];
        u.province = Pick("province", u.province);
        u.city = Pick("city", u.city);
        u.county = Pick("county", u.county);
        u.alipayId = Pick("alipayId", u.alipayId);
        u.phoneNum = Pick("phoneNum", u.phoneNum);
        u.updateTime = Now();
        return Ok(u);
    }

    static bool IsDone(GameUser u, string code)
    {
        return u.done.TryGetValue(code, out var when) && (Tasks[code].kind != 2 || when.Date == DateTime.Today);
    }

    IResult QueryTask(GameUser u, string code)
    {
        if (!Tasks.TryGetValue(code, out var t))
        {
            return Fail(404, "任务不存在");
        }
        string time = u.done.TryGetValue(code, out var when) ? Time(when) : null;
        return Ok(new { u.userId, taskCode = code, isDone = IsDone(u, code), desc = t.desc, createTime = time });
    }

    IResult AddBalance(GameUser u, Dictionary<string, string> f)
    {
        string code = f.GetValueOrDefault("taskCode") ?? "";
        if (!Tasks.TryGetValue(code, out var t) || t.cash > 0)
        {
            return Fail(404, "任务不存在");
        }
        if (t.kind != 0 && IsDone(u, code))
        {
            return Fail(409, "任务已完成");
        }
        if (!int.TryParse(f.GetValueOrDefault("pointSum"), out var point) || point < 0 ||
            !int.TryParse(f.GetValueOrDefault("cashAmount"), out var cash) || cash < 0)
        {
            return Fail(400, "金额不正确");
        }
        Credit(u, code, point, cash);
        return Ok(new { u.userId, taskCode = code, taskDesc = t.desc, u.cashBalance, u.pointBalance });
    }

    void Credit(GameUser u, string code, int point, int cash)
    {
        string desc = Tasks[code].desc;
        u.done[code] = DateTime.Now;
        if (cash > 0)
        {
            u.cashBalance += cash;
            u.cash.Insert(0, Trans(u, cash, u.cashBalance, code, desc, "任务奖励", null));
        }
        if (point > 0)
        {
            u.pointBalance += point;
            u.points.Insert(0, Trans(u, point, u.pointBalance, code, desc, "任务奖励", null));
        }
    }

    // 关卡奖励: 第1关和每5关发一次现金, 其余关卡发积分
    IResult QueryAward(GameUser u, Dictionary<string, string> f)
    {
        string code = f.GetValueOrDefault("taskCode") ?? "";
        if (!Tasks.TryGetValue(code, out var t))
        {
            return Fail(404, "任务不存在");
        }
        if (code != "6010")
        {
            return Fail(400, "该任务没有可领取的奖励");
        }
        JsonNode node = u.remark;
        try
        {
            node = string.IsNullOrEmpty(f.GetValueOrDefault("remark")) ? u.remark : JsonNode.Parse(f["remark"]);
        }
        catch (JsonException)
        {
            return Fail(400, "remark格式错误");
        }
        int rank = node is JsonObject o && o["rank"] is JsonValue v && v.TryGetValue<int>(out var r) ? r : 1;
        int cash = 0, point = 0;
        if ((rank == 1 || rank % 5 == 0) && u.cashLevels.Add(rank))
        {
            cash = 30 + rank / 5 * 2;
        }
        else
        {
            point = 20 + rank % 10;
        }
        return Ok(new { u.userId, taskCode = code, taskDesc = t.desc, cashAmount = cash, pointSum = point });
    }

    // 每天签到一次, 奖励 10 x 连续天数 (最多 7 天) 积分
    IResult Sign(GameUser u)
    {
        if (u.lastSign == DateTime.Today)
        {
            return Fail(409, "今天已经签到过了");
        }
        u.serialDay = u.signSerialDay + 1;
        u.lastSign = DateTime.Today;
        Credit(u, "6000", 10 * Math.Min(u.serialDay, 7), 0);
        return Ok(new { isSignDay = true, serialDay = u.serialDay });
    }

    IResult QueryWithDraw(GameUser u, bool v2)
    {
        var open = Tasks.Where(t => t.Value.cash > 0 && !(t.Value.kind != 0 && IsDone(u, t.Key))).ToList();
        object List(Func<string, bool> which) => open.Where(t => which(t.Key))
            .Select(t => new { cashAmount = t.Value.cash, days = t.Value.days, taskCode = t.Key }).ToList();
        if (v2)
        {
            return Ok(new
            {
                u.cashBalance, u.pointBalance, desc = "每10000金币可提现1元", withdrawData = List(c => true),
            });
        }
        return Ok(new
        {
            isNewUser = !IsDone(u, "8001"), isSignDay = u.lastSign == DateTime.Today, serialDay = u.signSerialDay,
            u.cashBalance,
            quickWithdrawData = List(c => c != "8001" && Tasks[c].quick),
            normalWithdrawData = List(c => c != "8001" && !Tasks[c].quick),
        });
    }

    // 提现: v1 从现金余额扣, 需要连续签到天数; v3 用金币 (100 金币 = 1 分), 需要累计登录天数
    IResult WithDraw(GameUser u, Dictionary<string, string> f, bool byPoints)
    {
        string code = f.GetValueOrDefault("taskCode") ?? "";
        if (!Tasks.TryGetValue(code, out var t) || t.cash == 0)
        {
            return Fail(404, "提现档位不存在");
        }
        if (!int.TryParse(f.GetValueOrDefault("cash"), out var cash) || cash != t.cash)
        {
            return Fail(400, "提现金额不正确");
        }
        if (t.kind != 0 && IsDone(u, code))
        {
            return Fail(409, t.kind == 1 ? "该提现只能领取一次" : "今天已经提现过了");
        }
        if ((byPoints ? u.pointBalance / 100 : u.cashBalance) < cash)
        {
            return Fail(403, "提现余额不足");
        }
        if ((byPoints ? u.days.Count : u.signSerialDay) < t.days)
        {
            return Fail(403, string.Format(byPoints ? "累计登录{0}天才可提现" : "连续签到{0}天才可提现", t.days));
        }
        u.done[code] = DateTime.Now;
        if (byPoints)
        {
            u.pointBalance -= cash * 100;
            u.points.Insert(0, Trans(u, -cash * 100, u.pointBalance, code, t.desc, "提现", null));
        }
        else
        {
            u.cashBalance -= cash;
        }
        var trans = Trans(u, cash, byPoints ? u.pointBalance / 100 : u.cashBalance, code, t.desc, "提现", "微信提现");
        u.cash.Insert(0, trans);
        u.withdraws.Insert(0, trans);
        return Ok(trans);
    }

    object Trans(GameUser u, int sum, int balanceNow, string code, string desc, string source, string withdrawType)
    {
        string id = (nextId++).ToString();
        return new
        {
            id, u.userId, sum, source, taskCode = code, taskDesc = desc, balanceNow, withdrawType,
            transSerialNum = withdrawType == null ? null : DateTime.Now.ToString("yyyyMMddHHmmss") + id,
            createTime = Now(), updateTime = Now(), desc = withdrawType == null ? desc : null,
        };
    }

    // 分页, 页码从 1 开始; indexName 为空时只返回这一页的列表
    static object PageOf(List<object> all, Dictionary<string, string> f, string indexName)
    {
        int page = Math.Max(1, int.TryParse(f.GetValueOrDefault("startIndex"), out var i) ? i : 1);
        var list = all.Skip((page - 1) * PAGE_SIZE).Take(PAGE_SIZE).ToList();
        if (indexName == null)
        {
            return list;
        }
        return new Dictionary<string, object>
        {
            [indexName] = page, ["pageSum"] = (all.Count + PAGE_SIZE - 1) / PAGE_SIZE, ["pageSize"] = PAGE_SIZE,
            ["recordSum"] = all.Count, ["recordList"] = list,
        };
    }

    object Good((string id, string name, int price, int freight, string desc) g, string host)
    {
        return new
        {
            g.id, g.name, g.price, g.freight, g.desc, detail = g.desc,
            poster = "http://" + host + "/img/good_" + g.id + ".png",
            posterBig = "http://" + host + "/img/good_" + g.id + "_big.png",
            creatTime = started, updateTime = started,
        };
    }

    // 兑换商品, 用积分支付 (价格 x 数量 + 运费)
    IResult AddGoodTrans(GameUser u, Dictionary<string, string> f, string host)
    {
        var g = Goods.FirstOrDefault(x => x.id == f.GetValueOrDefault("goodId"));
        if (g.id == null)
        {
            return Fail(404, "商品不存在");
        }
        if (!int.TryParse(f.GetValueOrDefault("count"), out var count) || count < 1)
        {
            return Fail(400, "数量不正确");
        }
        string name = f.GetValueOrDefault("name"), phone = f.GetValueOrDefault("phoneNum");
        string address = f.GetValueOrDefault("address");
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(address))
        {
            return Fail(400, "请填写完整的收货信息");
        }
        int amount = g.price * count + g.freight;
        if (u.pointBalance < amount)
        {
            return Fail(403, "积分不足");
        }
        u.pointBalance -= amount;
        string id = (nextId++).ToString();
        u.points.Insert(0, Trans(u, -amount, u.pointBalance, null, "兑换" + g.name, "兑换", null));
        var order = new
        {
            id, u.userId, goodId = g.id, goodName = g.name, goodPicture = "http://" + host + "/img/good_" + g.id + ".png",
            goodDetail = g.desc, orderId = DateTime.Now.ToString("yyyyMMddHHmmss") + id, name, phoneNum = phone,
            count, amount, address, shipStatus = "待发货", g.freight, createTime = Now(), updateTime = Now(),
        };
        u.orders.Insert(0, order);
        return Ok(order);
    }

    // CPA 上报: token = md5(设备号 + type + salt) 的大写十六进制, 设备号是 imei, 没有时用 androidId
    IResult Cpa(string body)
    {
        JsonNode n = null;
        try
        {
            n = JsonNode.Parse(body);
        }
        catch (JsonException)
        {
        }
        static string Str(JsonNode x) => x is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;
        string type = Str(n?["type"]), imei = Str(n?["device_info"]?["imei"]);
        string xid = string.IsNullOrEmpty(imei) ? Str(n?["device_info"]?["androidId"]) : imei;
        if (type != "jh" && type != "zc" && type != "hx")
        {
            return Reply(new { code = 400, msg = "type错误" }, "400 type");
        }
        string want = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(xid + type + CPA_SALT)));
        if (Str(n["token"]) != want)
        {
            return Reply(new { code = 401, msg = "token校验失败" }, "401 token");
        }
        reports.Add(xid + " " + type);
        return Reply(new { code = 200, msg = "ok" }, "200 " + type + " #" + reports.Count);
    }

    IResult Ok(object data)
    {
        return Reply(new { code = 200, content = "成功", data }, "200");
    }

    IResult Fail(int code, string content)
    {
        return Reply(new { code, content }, code + " " + content);
    }

    IResult Reply(object o, string what)
    {
        note = what;
        return Results.Text(JsonSerializer.Serialize(o, JsonOpt), "application/json; charset=utf-8");
    }

    static string Now()
    {
        return Time(DateTime.Now);
    }

    static string Time(DateTime t)
    {
        return t.ToString("yyyy-MM-dd HH:mm:ss");
    }

    // 一个小的 apk (zip), 每次启动内容相同, 断点续传前后一致
    static byte[] MakeApk()
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            var data = new byte[64 * 1024];
            new Random(1).NextBytes(data);
            var manifest = Encoding.UTF8.GetBytes("<manifest package=\"" + PARTNER + "\"/>");
            var entries = new[] { ("AndroidManifest.xml", manifest), ("assets/data.bin", data) };
            foreach (var (name, bytes) in entries)
            {
                var entry = zip.CreateEntry(name, CompressionLevel.NoCompression);
                entry.LastWriteTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
                using (var s = entry.Open())
                {
                    s.Write(bytes);
                }
            }
        }
        return ms.ToArray();
    }
}
