/*
 * Withdraw-screen data from QueryWithDrawV1: sign-in state, cash balance and two lists of withdraw
 * options.
 */
using System.Collections.Generic;

public class QueryWithDrawEntity
{
    public bool isNewUser;
    public bool isSignDay;
    public int serialDay;
    public int cashBalance;
    public List<WithDrawEntity> quickWithdrawData;
    public List<WithDrawEntity> normalWithdrawData;
}
