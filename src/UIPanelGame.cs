/*
 * Builds one level's grid from WordLevelInfo and runs the fill-in play on it. SetLevel places the
 * cells by grid position, finds every run of four cells whose solution characters spell an idiom,
 * and makes one option button per answer character. Clicks move option indices in and out of
 * cellOption, while selectedCell tracks where the next pick goes. Every fill runs CheckLines.
 * SetLevel must run before any click, because the arrays exist only after it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面：一关的成语格子。The answer cells start blank and their characters are offered
/// shuffled; ClickOption fills the selected blank, ClickCell takes a filled blank back. Each full
/// line of four is checked: OK stays, ERROR gives its characters back.
/// </summary>
public class UIPanelGame : UIPanelBase
{
    public static UIPanelGame Instance;

    public Text textLevel;
    public Transform rootCells;
    public Transform rootOptions;

    const float CELL_SIZE = 100f;

    int level;
    WordLevelInfo levelInfo;

    List<Text> cellTexts = new List<Text>();
    int[] cellOption;       // 空格里填的候选字序号，-1 为空
    bool[] cellLocked;      // 所在行已答对
    /// <summary>
    /// These are the cell indices of each idiom line in reading order; an entry is -1 where no cell
    /// sits at that position.
    /// </summary>
    List<int[]> lines = new List<int[]>();
    string[] optionWords;
    List<GameObject> options = new List<GameObject>();
    /// <summary>
    /// This is the answer cell that the next option goes into, or -1 when every answer cell is
    /// filled.
    /// </summary>
    int selectedCell;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CheckState();
    }

    public void SetLevel(int _level, WordLevelInfo _levelInfo)
    {
        level = _level;
        levelInfo = _levelInfo;
        textLevel.text = string.Format("第{0}关", level);

        RemoveAll();
        int count = levelInfo.word.Count;
        cellOption = new int[count];
        cellLocked = new bool[count];
        Dictionary<int, int> cellAt = new Dictionary<int, int>();
        for (int i = 0; i < count; i++)
        {
            int index = i;
            cellOption[i] = -1;
            // Positions are packed as x*1000+y, which stays unique while y lies in 0..999. For
            // example, (2,3) gives 2003.
            cellAt[levelInfo.GetPosX(i) * 1000 + levelInfo.GetPosY(i)] = i;

            GameObject obj = CreateItem("Cell" + i, rootCells, new Vector3(levelInfo.GetPosX(i) * CELL_SIZE, -levelInfo.GetPosY(i) * CELL_SIZE, 0));
            Text text = obj.GetComponent<Text>();
            text.text = levelInfo.IsAnswer(i) ? "" : levelInfo.word[i];
            cellTexts.Add(text);
            if (levelInfo.IsAnswer(i))
            {
                obj.AddComponent<Button>().onClick.AddListener(() => ClickCell(index));
            }
        }

        // 成语行：横或竖连续四格，连起来是本关的成语
        lines.Clear();
        for (int i = 0; i < count; i++)
        {
            // Step 1000 walks along x and step 1 walks along y in the packed key. From (2,3), the
            // horizontal run is 2003, 3003, 4003, 5003 and the vertical run is 2003, 2004, 2005,
            // 2006.
            foreach (int step in new int[] { 1000, 1 })
            {
                int[] line = new int[4];
                string str = "";
                for (int k = 0; k < 4; k++)
                {
                    int key = levelInfo.GetPosX(i) * 1000 + levelInfo.GetPosY(i) + step * k;
                    line[k] = cellAt.ContainsKey(key) ? cellAt[key] : -1;
                    str += line[k] >= 0 ? levelInfo.word[line[k]] : "";
                }
                if (levelInfo.idiom.Contains(str))
                {
                    lines.Add(line);
                }
            }
        }

        List<string> answerWords = new List<string>();
        foreach (int i in levelInfo.answer)
        {
            answerWords.Add(levelInfo.word[i]);
        }
        // Each answer cell gives its own option, so a character used in two answer cells appears
        // as two options.
        optionWords = new MyRandom<string>(answerWords.ToArray()).GetDisruptedItems();
        for (int j = 0; j < optionWords.Length; j++)
        {
            int index = j;
            GameObject obj = CreateItem("Option" + j, rootOptions, new Vector3(j * CELL_SIZE, 0, 0));
            obj.GetComponent<Text>().text = optionWords[j];
            obj.AddComponent<Button>().onClick.AddListener(() => ClickOption(index));
            options.Add(obj);
        }

        // IndexOf(-1) is -1, so the search starts at the first answer cell.
        selectedCell = NextEmptyCell(-1);
    }

    GameObject CreateItem(string name, Transform parent, Vector3 pos)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = pos;
        obj.AddComponent<Text>();
        return obj;
    }

    void RemoveAll()
    {
        foreach (Text text in cellTexts)
        {
            // Destroy takes effect at the end of the frame, but the lists are cleared at once, so
            // SetLevel appends the new items from index 0.
            Destroy(text.gameObject);
        }
        foreach (GameObject obj in options)
        {
            Destroy(obj);
        }
        cellTexts.Clear();
        options.Clear();
    }

    /// <summary>
    /// 把第 index 个候选字填入选中的空格（没有选中则填第一个空格）
    /// </summary>
    public void ClickOption(int index)
    {
        if (!options[index].activeSelf || selectedCell < 0)
        {
            return;
        }

        int cell = selectedCell;
        cellOption[cell] = index;
        cellTexts[cell].text = optionWords[index];
        options[index].SetActive(false);
        selectedCell = NextEmptyCell(cell);

        CheckLines(cell);
    }

    /// <summary>
    /// 点空格：已填的字退回候选区，并选中该格；答对的格子不动
    /// </summary>
    public void ClickCell(int index)
    {
        if (!levelInfo.IsAnswer(index) || cellLocked[index])
        {
            return;
        }

        GiveBack(index);
        selectedCell = index;
    }

    void GiveBack(int cell)
    {
        if (cellOption[cell] >= 0)
        {
            options[cellOption[cell]].SetActive(true);
            cellOption[cell] = -1;
            cellTexts[cell].text = "";
        }
    }

    void CheckLines(int cell)
    {
        // 先锁定答对的行，再退回答错的行，交叉格以答对为准
        List<int[]> errorLines = new List<int[]>();
        foreach (int[] line in lines)
        {
            if (System.Array.IndexOf(line, cell) < 0)
            {
                continue;
            }

            // The four texts are passed in line order. States other than OK and ERROR leave the
            // line as it is.
            WordCheckState state = levelInfo.CheckAnswer(cellTexts[line[0]].text, cellTexts[line[1]].text, cellTexts[line[2]].text, cellTexts[line[3]].text);
            if (state == WordCheckState.OK)
            {
                foreach (int c in line)
                {
                    cellLocked[c] = true;
                    Button btn = cellTexts[c].GetComponent<Button>();
                    if (btn != null)
                    {
                        btn.interactable = false;
                    }
                }
            }
            else if (state == WordCheckState.ERROR)
            {
                errorLines.Add(line);
            }
        }
        // Give-backs wait until every line has been checked. If a shared cell were cleared inside
        // the loop, a correct row checked later would read an empty cell and never be locked.
        foreach (int[] line in errorLines)
        {
            foreach (int c in line)
            {
                if (!cellLocked[c])
                {
                    GiveBack(c);
                }
            }
        }

        // Give-backs can free cells after NextEmptyCell has found none. In that case, a lost or
        // filled selection is picked again from the first answer cell.
        if (selectedCell < 0 || cellOption[selectedCell] >= 0)
        {
            selectedCell = NextEmptyCell(-1);
        }

        foreach (int i in levelInfo.answer)
        {
            // Texts are compared, not option indices, so two options with the same character are
            // interchangeable.
            if (cellTexts[i].text != levelInfo.word[i])
            {
                return;
            }
        }
        WordGameMgr.Instance.WinLevel(level);
    }

    /// <summary>
    /// 在 answer 顺序中 after 之后的第一个空格，找不到再从头找；没有返回 -1
    /// </summary>
    int NextEmptyCell(int after)
    {
        // For example, with answer [5, 8, 12] and after = 8, start is 2, so cells 12, 5 and 8 are
        // tried in that order.
        int start = levelInfo.answer.IndexOf(after) + 1;
        for (int k = 0; k < levelInfo.answer.Count; k++)
        {
            int cell = levelInfo.answer[(start + k) % levelInfo.answer.Count];
            if (cellOption[cell] < 0)
            {
                return cell;
            }
        }
        return -1;
    }
}
