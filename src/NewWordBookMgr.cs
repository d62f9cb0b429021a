/*
 * Keeps a saved list of words in PlayerPrefs as JSON. The single instance is created on first use
 * and loads the stored list then. Each add or delete that changes the list rewrites the whole list
 * and raises NEW_BOOK_DATA_CHANGED. A word is never added twice, and deleting a word that is not
 * in the list does nothing.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using LitJson;
using UnityEngine;

public class NewWordBookMgr
{
    private static NewWordBookMgr instance;
    public static NewWordBookMgr getInstance()
    {
        if (instance == null)
        {
            instance = new NewWordBookMgr();
            instance.Init();
        }
        return instance;
    }
    
    List<string> listNewWordBook = new List<string>();
    private void Init()
    {
        string data = PlayerPrefs.GetString("NEW_BOOK_DATA", "[]");
        listNewWordBook = JsonMapper.ToObject<List<string>>(data);
    }

    private void Save()
    {
        string data = JsonMapper.ToJson(listNewWordBook);
        PlayerPrefs.SetString("NEW_BOOK_DATA", data);
    }

    public List<string> getAll()
    {
        // Returns the live list, so changes made through it skip both Save and the change event.
        return listNewWordBook;
    }

    public void AddWord(string word)
    {
        if (!HasWord(word))
        {
            listNewWordBook.Add(word);
            Save();
            MessageDispatcher.SendMessage(Events.NEW_BOOK_DATA_CHANGED);
        }
    }

    public void Delete(string word)
    {
        if (HasWord(word))
        {
            listNewWordBook.Remove(word);
            Save();
            MessageDispatcher.SendMessage(Events.NEW_BOOK_DATA_CHANGED);
        }
    }
    
    public bool HasWord(string word)
    {
        return listNewWordBook.Contains(word);
    }
}
