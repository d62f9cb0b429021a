// Stand-in for the game's servers: the user, balance, sign-in, withdrawal and goods API of HttpConst
// (v1 on both game hosts, v2 and v3), the shop's goods list, the partner-app list with its apk and
// icon, the CPA report and the pictures. Routes on the path; state is kept in memory. Answers carry
// only the fields that the game reads.
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class GameServer
{
    const string CPA_SALT = "YOUR_CPA_SALT"; // CSSendUtil.salt
    const string PARTNER = "com.example.partner";
    const int PAGE_SIZE = 10;

    static readonly JsonSerializerOptions JsonOpt = new JsonSerializerOptions
    {
        IncludeFields = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    // 1x1 PNG
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

    // 任务: 6000 签到, 6001 新手, 6010 等级, 8001.. 提现; kind 0 可重复, 1 只能一次, 2 每天一次;
    // cash > 0 是提现档位 (分), days 需要的天数
    static readonly Dictionary<string, (int kind, int cash, int days, bool quick)> Tasks =
        new Dictionary<string, (int, int, int, bool)>
        {
            ["6000"] = (2, 0, 0, false),
            ["6001"] = (1, 0, 0, false),
            ["6010"] = (0, 0, 0, false),
            ["8001"] = (1, 30, 0, false),
            ["8002"] = (2, 50, 1, true),
            ["8003"] = (0, 3000, 10, false),
            ["8004"] = (0, 5000, 30, false),
            ["8005"] = (0, 10000, 30, false),
        };

    // 奖品: price 是兑换所需积分
    static readonly (string id, string name, int price)[] Goods =
    {
        ("1", "手机数据线", 2000),
        ("2", "保温杯", 5000),
        ("3", "蓝牙耳机", 20000),
    };

    readonly object gate = new object();
    readonly Dictionary<string, GameUser> users = new Dictionary<string, GameUser>();
    readonly byte[] apk = MakeApk();
    int nextUserId = 200001;
    int nextId = 1;
    string note;

    public async Task Handle(HttpContext ctx)
    {
        var req = ctx.Request;
        var f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string body = "";
        if (req.HasFormContentType)
        {
            foreach (var kv in await req.ReadFormAsync())
            {
                f[kv.Key] = kv.Value.ToString();
            }
        }
        else
        {
            body = await new StreamReader(req.Body).ReadToEndAsync();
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
        if (path.EndsWith(".png"))
        {
            // Any path ending in .png gets this same tiny image whatever name it asks for, so
            // every poster and icon looks alike here. The real servers return the picture that the
            // path names.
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
        if (api == "/user/login")
        {
            return Login(f.GetValueOrDefault("code"), uid, token);
        }
        if (!users.TryGetValue(uid, out var u) || u.token != token)
        {
            return Fail(401, "登录已失效，请重新登录");
        }
        u.days.Add(DateTime.Today);
        switch (api)
        {
            case "/user/update_user":
                u.remark = JsonNode.Parse(f["remark"]);
                return Ok(u);
            case "/user/query_user_task":
                return QueryTask(u, f["taskCode"]);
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
                return WithDraw(u, f, true);
            case "/balance/add_cash_trans_v2":
                return WithDraw(u, f, false);
            case "/balance/query_withdraw_trans":
                return Ok(PageOf(u.withdraws, f, false));
            case "/balance/query_cash_trans":
                return Ok(PageOf(u.cash, f, true));
            case "/good/query_good":
                return Ok(PageOf(Goods.Select(g => Good(g, host)).ToList(), f, true));
            case "/trans/query_good_trans":
                return Ok(u.orders);
            case "/trans/add_good_trans":
                return AddGoodTrans(u, f);
        }
        note = "404";
        return Results.NotFound();
    }

    // 微信登录: 每个登录码 (一次性) 开一个新用户; 没有登录码时是调试登录, 用本地保存的 userId 和 token
    // (已有的用户只认它自己的 token)
    IResult Login(string code, string uid, string token)
    {
        GameUser u;
        if (!string.IsNullOrEmpty(code))
        {
            string id = (nextUserId++).ToString();
            users[id] = u = new GameUser { userId = id, token = Guid.NewGuid().ToString("N") };
        }
        else if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(token))
        {
            return Fail(400, "缺少登录码");
        }
        else if (!users.TryGetValue(uid, out u))
        {
            users[uid] = u = new GameUser { userId = uid, token = token };
        }
        else if (u.token != token)
        {
            return Fail(401, "登录已失效，请重新登录");
        }
        u.days.Add(DateTime.Today);
        return Ok(u);
    }

    static bool IsDone(GameUser u, string code)
    {
        return u.done.TryGetValue(code, out var when) && (Tasks[code].kind != 2 || when.Date == DateTime.Today);
    }

    IResult QueryTask(GameUser u, string code)
    {
        if (!Tasks.ContainsKey(code))
        {
            return Fail(404, "任务不存在");
        }
        return Ok(new { isDone = IsDone(u, code) });
    }

    IResult AddBalance(GameUser u, Dictionary<string, string> f)
    {
        string code = f["taskCode"];
        if (!Tasks.TryGetValue(code, out var t) || t.cash > 0)
        {
            return Fail(404, "任务不存在");
        }
        if (t.kind != 0 && IsDone(u, code))
        {
            return Fail(409, "任务已完成");
        }
        Credit(u, code, int.Parse(f["pointSum"]), int.Parse(f["cashAmount"]));
        return Ok(new { u.cashBalance, u.pointBalance });
    }

    void Credit(GameUser u, string code, int point, int cash)
    {
        u.done[code] = DateTime.Now;
        u.pointBalance += point;
        if (cash > 0)
        {
            u.cashBalance += cash;
            u.cash.Insert(0, Trans(cash, u.cashBalance, null));
        }
    }

    // 关卡奖励: 第1关和每5关发一次现金, 其余关卡发积分
    IResult QueryAward(GameUser u, Dictionary<string, string> f)
    {
        if (!Tasks.ContainsKey(f["taskCode"]))
        {
            return Fail(404, "任务不存在");
        }
        int rank = (int)JsonNode.Parse(f["remark"])["rank"];
        int cash = 0, point = 0;
        if ((rank == 1 || rank % 5 == 0) && u.cashLevels.Add(rank))
        {
            cash = 30 + rank / 5 * 2;
        }
        else
        {
            point = 20 + rank % 10;
        }
        return Ok(new { cashAmount = cash, pointSum = point });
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
            .Select(t => new { cashAmount = t.Value.cash, taskCode = t.Key }).ToList();
        if (v2)
        {
            return Ok(new { withdrawData = List(c => true) });
        }
        return Ok(new
        {
            isNewUser = !IsDone(u, "8001"), u.cashBalance,
            quickWithdrawData = List(c => c != "8001" && Tasks[c].quick),
            normalWithdrawData = List(c => c != "8001" && !Tasks[c].quick),
        });
    }

    // 提现: v1 从现金余额扣, 需要连续签到天数; v3 用金币 (100 金币 = 1 分), 需要累计登录天数
    IResult WithDraw(GameUser u, Dictionary<string, string> f, bool byPoints)
    {
        string code = f["taskCode"];
        if (!Tasks.TryGetValue(code, out var t) || t.cash == 0)
        {
            return Fail(404, "提现档位不存在");
        }
        int cash = t.cash;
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
        }
        else
        {
            u.cashBalance -= cash;
        }
        var trans = Trans(cash, byPoints ? u.pointBalance / 100 : u.cashBalance, "微信提现");
        u.cash.Insert(0, trans);
        u.withdraws.Insert(0, trans);
        return Ok(trans);
    }

    object Trans(int sum, int balanceNow, string withdrawType)
    {
        return new { sum, balanceNow, withdrawType, updateTime = Now() };
    }

    // 分页, 页码从 1 开始; 不带总数时只返回这一页的列表
    static object PageOf(List<object> all, Dictionary<string, string> f, bool withSum)
    {
        int page = int.Parse(f["startIndex"]);
        var list = all.Skip((page - 1) * PAGE_SIZE).Take(PAGE_SIZE).ToList();
        if (!withSum)
        {
            return list;
        }
        return new { recordSum = all.Count, recordList = list };
    }

    object Good((string id, string name, int price) g, string host)
    {
        return new { g.name, g.price, poster = "http://" + host + "/img/good_" + g.id + ".png" };
    }

    // 兑换商品, 用积分支付 (价格 x 数量)
    IResult AddGoodTrans(GameUser u, Dictionary<string, string> f)
    {
        var g = Goods.FirstOrDefault(x => x.id == f["goodId"]);
        if (g.id == null)
        {
            return Fail(404, "商品不存在");
        }
        int amount = g.price * int.Parse(f["count"]);
        if (u.pointBalance < amount)
        {
            return Fail(403, "积分不足");
        }
        u.pointBalance -= amount;
        var order = new { orderId = DateTime.Now.ToString("yyyyMMddHHmmss") + nextId++, amount };
        u.orders.Insert(0, order);
        return Ok(order);
    }

    // CPA 上报: token = md5(设备号 + type + salt) 的大写十六进制, 设备号是 imei, 没有时用 androidId
    IResult Cpa(string body)
    {
        JsonNode n = JsonNode.Parse(body);
        string type = (string)n["type"], imei = (string)n["device_info"]["imei"];
        string xid = string.IsNullOrEmpty(imei) ? (string)n["device_info"]["androidId"] : imei;
        string want = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(xid + type + CPA_SALT)));
        if ((string)n["token"] != want)
        {
            return Reply(new { code = 401, msg = "token校验失败" }, "401 token");
        }
        return Reply(new { code = 200, msg = "ok" }, "200 " + type);
    }

    IResult Ok(object data)
    {
        return Reply(new { code = 200, data }, "200");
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
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    // 一个小的 apk, 每次启动内容相同, 断点续传前后一致
    static byte[] MakeApk()
    {
        // The package is 64 KB of random bytes from a fixed seed, not an installable Android
        // package as the real partner download is. The fixed seed is what keeps the bytes equal
        // across starts.
        var data = new byte[64 * 1024];
        new Random(1).NextBytes(data);
        return data;
    }
}
