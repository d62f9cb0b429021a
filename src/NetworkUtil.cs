/*
 * Each check compares Application.internetReachability with one of its three values, so exactly
 * one of the three returns true for any reading.
 */
using UnityEngine;

/// <summary>
/// 网络状态
/// </summary>
public class NetworkUtil
{
    public static bool IsWifi()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static bool IsCarrier()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
    }

    public static bool IsNotNetwork()
    {
        return Application.internetReachability == NetworkReachability.NotReachable;
    }
}
