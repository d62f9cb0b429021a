/*
 * Writes a dictionary or byte array to the Unity console as a single log entry, with one
 * "key:value" line per dictionary entry.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class LogUtility
{
    public static void print(IDictionary<string, object> dictionary)
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<string, object> item in dictionary)
        {
            builder.Append(item.Key).Append(":").Append(item.Value).Append("\n");
        }
        Debug.Log(builder.ToString());
    }

    public static void print(IDictionary<string, string> dictionary)
    {
        // A null or empty string dictionary logs nothing at all.
        if (dictionary == null || dictionary.Count == 0)
        {
            return;
        }
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<string, string> item in dictionary)
        {
            builder.Append(item.Key).Append(":").Append(item.Value).Append("\n");
        }
        Debug.Log(builder.ToString());
    }

    public static void print(byte[] data)
    {
        // The bytes are decoded with the platform default encoding before they are logged.
        Debug.Log("print byte[]:" + System.Text.Encoding.Default.GetString(data));
    }
}
