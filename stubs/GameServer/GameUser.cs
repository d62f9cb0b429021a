// Part of the game servers' stand-in: one user's account as the servers keep it in memory.
// The public fields are the user's JSON (what UserInfoEntity reads); the rest is server state.
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public class GameUser
{
    public string userId;
    public int sex = 1;
    public string province = "";
    public string city = "";
    public string nickName;
    public string county;
    public string headUrl;
    public string alipayId;
    public string createTime;
    public string updateTime;
    public string phoneNum;
    public string token;
    public int userType;
    public string status = "0";
    public int cashBalance;
    public int pointBalance;
    public JsonNode remark = new JsonObject { ["rank"] = 1 };

    // 连续签到天数, 断签后为 0
    public int signSerialDay => lastSign >= DateTime.Today.AddDays(-1) ? serialDay : 0;

    [JsonIgnore] public int serialDay;
    [JsonIgnore] public DateTime lastSign;
    [JsonIgnore] public Dictionary<string, DateTime> done = new Dictionary<string, DateTime>(); // 任务 -> 完成时间
    [JsonIgnore] public HashSet<int> cashLevels = new HashSet<int>(); // 已发过现金奖励的关卡
    [JsonIgnore] public HashSet<DateTime> days = new HashSet<DateTime>(); // 登录过的日期
    [JsonIgnore] public List<object> cash = new List<object>(); // 现金日志
    [JsonIgnore] public List<object> withdraws = new List<object>(); // 提现记录
    [JsonIgnore] public List<object> points = new List<object>(); // 积分日志
    [JsonIgnore] public List<object> orders = new List<object>(); // 兑换记录
}
