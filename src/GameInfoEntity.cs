using UnityEngine;

/// <summary>
/// 游戏数据
/// </summary>
public class GameInfoEntity
{
    /// <summary>
    /// Defaults to level 1 for a new record.
    /// </summary>
    public int rank = 1;  /// 记录当前关卡
}
