/*
 * Plain record of four strings, filled by LitJson from each WordInfo entry.
 */
using UnityEngine;

public class Word
{
    public string pron;
    public string word;
    public string expl;
    public string source;
}
