/*
 * Loads the game's word data from Resources text files and answers lookups. The single instance is
 * built on first use and reads the first level file, the grade table and the word details up
 * front. Other level files are read on demand when GetLevelInfo misses. Every level of a file is
 * cached in one dictionary keyed by the level number as text, and grade lookups scan the
 * LevelGrade list for the range holding a level.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;

public class WordDataManager
{
    private static WordDataManager instance;
    
    public static WordDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                // These date logs bracket the loading steps so their duration shows in the log.
                Debug.Log("date1:" + DateTime.Now);
                instance = new WordDataManager();
                instance.LoadWordLevel(1);
                instance.LoadLevelGrade();
                
                
                Debug.Log("date2:" + DateTime.Now);
                
                instance.LoadExplain();
                
                Debug.Log("date3:" + DateTime.Now);
            }
            return instance;
        }
    }

    List<LevelGrade> _levelGradesList;

    void LoadLevelGrade()
    {
        // With the asset missing, the list stays null.
        TextAsset file = Resources.Load<TextAsset>("Word/LevelGrade");
        if (file)
        {
            _levelGradesList = JsonMapper.ToObject<List<LevelGrade>>(file.text);
            Debug.Log(_levelGradesList);
        }
    }
    
    private Dictionary<string, Word> _words = new Dictionary<string, Word>();
    void LoadExplain()
    {
        _words.Clear();
        TextAsset file = Resources.Load<TextAsset>("Word/WordInfo");
        if (file)
        {
            var data = JsonMapper.ToObject(file.text);
            Debug.Log("message:" + data);

            foreach (var key in data.Keys)
            {
                // Each value in WordInfo is itself a JSON string, parsed a second time into a
                // Word.
                var value = JsonMapper.ToObject<Word>((string) data[key]);
                _words.Add(key, value);
            }
        }
    }

    public Word GetWordExplain(string strWord)
    {
        Word word;
        // A missing word shows a hint naming it and returns null, so callers must handle null.
        if (_words.TryGetValue(strWord, out word))
        {
            return word;
        }
        UIHintMessage.Show("未找到" + strWord); 
        return null;
    }
    
    
    private Dictionary<string, List<string>> _wordTable = new Dictionary<string, List<string>>();
    /// <summary>
    /// Builds a map from each key to its list of strings in WordTable.
    /// </summary>
    void LoadWordTable()
    {
        _wordTable.Clear();
        TextAsset file = Resources.Load<TextAsset>("Word/WordTable");
        if (file)
        {
            var data = JsonMapper.ToObject(file.text);
            foreach (var key in data.Keys)
            {
                var value = data[key];
                List<string> words = new List<string>();
                for (int i = 0; i < value.Count; ++i)
                {
                    words.Add((string) value[i]);
                }
                _wordTable.Add(key, words);
            }
        }
        Debug.Log(_wordTable);
    }

    public int GetTotalLevel()
    {
        return 11399;
    }

    public int GetCurrentLevelPercent(int level)
    {
        // Percent rounded down: level 570 of 11399 is 5.0004 percent and gives 5.
        return Mathf.FloorToInt(level * 1f / GetTotalLevel() * 100f);
    }

    public float GetCurrentLevelProgress(int level)
    {
        return level * 1f / GetTotalLevel();
    }

    bool LoadWordLevel(int level)
    {
        int levelPerNum = SettingsData.GetPerPackageCount();
        // The file number is level / 500 + 1 with integer division: level 1 reads file 1, and
        // level 1234 reads file 3.
        TextAsset file = Resources.Load<TextAsset>("Word/Level/" + (level / levelPerNum + 1));
        if (file)
        {
            // Before parsing, turns each backslash-u escape with four hex digits into its
            // character, ignoring case.
            string strValue =new Regex(@"(?i)\\[uU]([0-9a-f]{4})").Replace(file.text, m => ((char) System.Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            
            var data = JsonMapper.ToObject(strValue);
            
            
            foreach (var key in data.Keys)
            {
                var value = data[key];
                // Each level's JSON is written back out and read again as a WordLevelInfo.
                WordLevelInfo levelInfo = WordLevelInfo.JsonToObject(JsonMapper.ToJson(value));
                _wordLevelInfos.Add(key, levelInfo);
            }

            return true;
        }

        return false;
    }
    
    private Dictionary<string, WordLevelInfo> _wordLevelInfos = new Dictionary<string, WordLevelInfo>();
    
    public WordLevelInfo GetLevelInfo(int level)
    {
        WordLevelInfo wordLevelInfo;
        // A cached level returns at once; a miss loads that level's whole file and then reads the
        // level from the cache.
        if (_wordLevelInfos.TryGetValue(level.ToString(), out wordLevelInfo))
        {
            return wordLevelInfo;
        }
        
        if (LoadWordLevel(level))
        {
            return _wordLevelInfos[level.ToString()];
        }
        Debug.Log($"Error level: {level}");
        return null;
    }

    //获取关卡等级
    public LevelGrade GetLevelGrade(int level)
    {
        // The first range whose bounds include the level wins, with both ends inclusive; returns
        // null when none does.
        for (int i = 0; i < _levelGradesList.Count; i++)
        {
            var item = _levelGradesList[i];
            if (level >= item.GetLevelFrom() && level <= item.GetLevelTo())
            {
                return item;
            }
        }
        return null;
    }

    //获取最大等级
    public LevelGrade GetLevelMaxGrade()
    {
        // The last entry counts as the highest grade.
        return _levelGradesList[_levelGradesList.Count - 1];
    }
    public LevelGrade GetLevelGradeOrMaxGrade(int level)
    {
        LevelGrade levelGrade = GetLevelGrade(level);
        if (levelGrade == null)
        {
            levelGrade = GetLevelMaxGrade();
        }
        return levelGrade;
    }

    public List<LevelGrade> GetLevelGrades()
    {
        return _levelGradesList;
    }

    public LevelGrade GetHeroGradeByHeroLevel(int heroLevel)
    {
        for (int i = 0; i < _levelGradesList.Count; i++)
        {
            var item = _levelGradesList[i];
            // Matches on the grade number, not on a level range.
            if (heroLevel == item.GetGrade())
            {
                return item;
            }
        }

        return null;
    }

    public int CashToHeroLevel(int cashAmount)
    {
        //1 30 新手 1
        //2 60
        //3 60
        //4 100 铁 4
        //5 3000 铜 5
        //6 5000 银 6
        //7 10000 金 7
        //8 50000 宝石 8
        switch (cashAmount)
        {
            // Only the listed amounts map to their grade; any other amount, 50000 included, gives
            // 8.
            case 30:
                return 1;
            case 100:
                return 4;
            case 3000:
                return 5;
            case 5000:
                return 6;
            case 10000:
                return 7;
            
        }

        return 8;
    }
}
