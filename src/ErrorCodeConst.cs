/*
 * Holds a single integer error-code constant for shared use.
 */
using UnityEngine;

public class ErrorCodeConst
{
    public const int NO_PAYATTENTION = 128;  // 需要跳转到关注微信公众号页面
}
