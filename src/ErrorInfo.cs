using UnityEngine;

/// <summary>
/// Error payload; the field names are capitalised, so JSON keys must match them.
/// </summary>
public class ErrorInfo
{

    //自定义错误码
    //状态码
    public int StatusCode;

    //返回信息
    public string Message;
}
