/// <summary>
/// 一行四字的检查结果：未填满、错误、正确
/// </summary>
public enum WordCheckState
{
    UNSURE,
    ERROR,
    OK
}
