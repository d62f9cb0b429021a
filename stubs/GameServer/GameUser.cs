// Part of the game servers' stand-in: one user's account as the servers keep it in memory.
// The public fields are the user's JSON (what the game reads of UserInfoEntity); the rest is server state.
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public class GameUser
{
    public string userId;
    public string token;
    public int cashBalance;
    public int pointBalance;
    public JsonNode remark = new JsonObject { ["rank"] = 1 };

    // 连续签到天数, 断签后为 0
    [JsonIgnore] public int signSerialDay => lastSign >= DateTime.Today.AddDays(-1) ? serialDay : 0;

    [JsonIgnore] public int serialDay;
    [JsonIgnore] public DateTime lastSign;
    [JsonIgnore] public Dictionary<string, DateTime> done = new Dictionary<string, DateTime>(); // 任务 -> 完成时间
    [JsonIgnore] public HashSet<int> cashLevels = new HashSet<int>(); // 已发过现金奖励的关卡
    [JsonIgnore] public HashSet<DateTime> days = new HashSet<DateTime>(); // 登录过的日期
    [JsonIgnore] public List<object> cash = new List<object>(); // 现金日志
    [JsonIgnore] public List<object> withdraws = new List<object>(); // 提现记录
    [JsonIgnore] public List<object> orders = new List<object>(); // 兑换记录
}
