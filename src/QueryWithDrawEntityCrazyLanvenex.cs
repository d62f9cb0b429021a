/*
 * Reply of QueryWithDrawV2: balances, a description and one list of withdraw options.
 */
using System.Collections.Generic;

public class QueryWithDrawEntityCrazyLanvenex
{
    public int cashBalance;
    public int pointBalance;
    public string desc;
    public List<WithDrawEntity> withdrawData;
}
