using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 多语言: the player's texts by key, from the table Localization.json shipped beside the player,
/// in Chinese or English. A key the table lacks is shown as it is.
/// </summary>
public static class Localization
{
    private static Dictionary<string, Dictionary<string, string>> table;
    private static string language = "English";

    public static void ManualSetLanguage(SystemLanguage systemLanguage)
    {
        language = systemLanguage.ToString().StartsWith("Chinese") ? "Chinese" : "English";
    }

    public static string GetText(string key)
    {
        if (table == null)
        {
            var path = Path.Combine(System.AppContext.BaseDirectory, "Localization.json");
            table = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
        }
        string text;
        return table[language].TryGetValue(key, out text) ? text : key;
    }
}
