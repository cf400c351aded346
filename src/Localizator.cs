using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Texts of the game in the player's language, read by Init from the table
/// StreamingAssets/Localization.csv: one key a line, then one column per language, separated by
/// ';'. The first line names the languages; a language the table lacks falls back to the first.
/// </summary>
public static class Localizator
{
    public const string FileName = "Localization.csv";

    public static bool isInited;

    public static string CurrentLanguage = "English";

    private static Dictionary<string, string> words = new Dictionary<string, string>();

    public static void Init()
    {
        string path = Path.Combine(Application.streamingAssetsPath, FileName);
        string[] lines;
        // Where StreamingAssets sit inside a compressed package the path is a URL, read through
        // UnityWebRequest instead of File.ReadAllLines.
        if (path.Contains("://"))
        {
            using (UnityWebRequest request = UnityWebRequest.Get(path))
            {
                request.SendWebRequest();
                while (!request.isDone) { }
                lines = request.downloadHandler.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            }
        }
        else
        {
            lines = File.ReadAllLines(path);
        }
        string[] languages = lines[0].Split(';');
        int column = Array.IndexOf(languages, Application.systemLanguage.ToString());
        if (column < 1)
        {
            column = 1;
        }
        CurrentLanguage = languages[column];

        words.Clear();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(';');
            if (cells.Length > column)
            {
                words[cells[0]] = cells[column];
            }
        }
        isInited = true;
    }

    /// <summary>
    /// An unknown key comes back as it is.
    /// </summary>
    public static string GetWord(string key)
    {
        string word;
        return words.TryGetValue(key, out word) ? word : key;
    }

    /// <summary>
    /// Replaces every "[key]" in the text with the key's word, so "[Level] 3" gives "Level 3".
    /// Unknown keys stay with their brackets.
    /// </summary>
    public static string Localize(string text)
    {
        StringBuilder result = new StringBuilder();
        int index = 0;
        while (index < text.Length)
        {
            int open = text.IndexOf('[', index);
            int close = open < 0 ? -1 : text.IndexOf(']', open);
            if (close < 0)
            {
                result.Append(text, index, text.Length - index);
                break;
            }
            result.Append(text, index, open - index);
            string key = text.Substring(open + 1, close - open - 1);
            string word;
            result.Append(words.TryGetValue(key, out word) ? word : text.Substring(open, close - open + 1));
            index = close + 1;
        }
        return result.ToString();
    }
}
