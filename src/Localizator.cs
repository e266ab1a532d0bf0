using System;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Localization: a header line of languages, then one line a key,
/// the cells split by tabs. English is the first language and stands in for a missing text.
/// </summary>
public static class Localizator
{
    public static string GetTextValue(string key)
    {
        string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
        int column = Math.Max(1, Array.IndexOf(lines[0].Trim().Split('\t'), Application.systemLanguage.ToString()));
        foreach (string line in lines)
        {
            string[] cells = line.Trim().Split('\t');
            if (cells[0] == key)
                return cells.Length > column && cells[column] != "" ? cells[column] : cells[1];
        }
        return key;
    }
}
