/*
 * Full exchange-history reply; it declares its own isCorrect, again true only for code 200.
 */
using System.Collections.Generic;

public class QueryGoodTransEntity:RespBase
{
    public List<GoodTransEntity> data;

    public bool isCorrect()
    {
        return code == 200;
    }
}
