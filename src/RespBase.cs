/*
 * Common reply envelope: isCorrect treats only code 200 as success, and content is shown as the
 * error hint.
 */
using System;

public class RespBase
{
    public int code;

    public string content;
    public String sign;

    public bool isCorrect()
    {
        return code == 200;
    }

}
