/*
 * One puzzle level as read from JSON, with helpers for its grid size, cell positions and answer
 * checking. Positions may be stored starting from 0 or from 1; HasZeroIndex tells which, and the
 * position getters convert to 0-based.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WordLevelInfo
{
    public List<string> word;
    public List<int> barrier;
    public List<string> idiom;
    public List<int> posx;
    public List<int> posy;
    public List<int> answer;
    public int id;

    public static WordLevelInfo JsonToObject(string json)
    {
        return LitJson.JsonMapper.ToObject<WordLevelInfo>(json);
    }

    public string toJsonString()
    {
        return JsonUtility.ToJson(this);
    }

    public bool IsAnswer(int index)
    {
        return answer.Contains(index);
    }

    public int GetMaxRowColumn()
    {
        int row = GetMaxRow();
        int col = GetMaxColumn();
        int max = Mathf.Max(row, col);
        // Side length of the square grid: a largest coordinate of 9 in 1-based data gives 9, and a
        // largest of 8 in 0-based data also gives 9.
        if (!HasZeroIndex()) return max;
        return max + 1;
    }

    public int GetMaxRow()
    {
        // Returns -1 when the list is empty.
        int _max = -1;
        for (int i = 0; i < posx.Count; ++i)
        {
            if (posx[i] > _max)
                _max = posx[i];
        }

        return _max;
    }

    public int GetMaxColumn()
    {
        int _max = -1;
        for (int i = 0; i < posy.Count; ++i)
        {
            if (posy[i] > _max)
                _max = posy[i];
        }

        return _max;
    }

    public int GetPosX(int index)
    {
        if (HasZeroIndex()) return posx[index];
        return posx[index] - 1;
    }

    public int GetPosY(int index)
    {
        if (HasZeroIndex()) return posy[index];
        return posy[index] - 1;
    }

    public bool HasZeroIndex()
    {
        // Any 0 in either list marks the whole level as 0-based.
        if (posx.Contains(0)) return true;
        if (posy.Contains(0)) return true;
        return false;
    }

    public WordCheckState CheckAnswer(string _word1, string _word2, string _word3, string _word4)
    {
        string str = _word1 + _word2 + _word3 + _word4;
        // A combined string under four characters gives UNSURE; a full one must match an idiom
        // entry exactly.
        if (str.Length < 4)
            return WordCheckState.UNSURE;

        if (!idiom.Contains(str))
            return WordCheckState.ERROR;

        return WordCheckState.OK;
    }
}
