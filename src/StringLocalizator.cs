/*
 * Holds the source strings with their per-language translations and builds a lookup keyed by each
 * original, lower-cased with all whitespace removed. The dictionary is built lazily on first
 * access or rebuilt by UpdateDictionary. LocalizationJSON wraps the same list for serialization.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class StringLocalizator : ScriptableObject
{
    public enum Language
    {
        RU, EN
    }

    public List<LocalizedString> list;

    private Dictionary<string, LocalizedString> _dict;
    /// <summary>
    /// Built once from list, so later edits to list are not seen until UpdateDictionary runs. Two
    /// originals that normalize to the same key, such as "Hello World" and "helloworld", make Add
    /// throw.
    /// </summary>
    public Dictionary<string, LocalizedString> dict
    {
        get
        {
            if (_dict == null)
            {
                _dict = new Dictionary<string, LocalizedString>(list.Count);
                foreach (var str in list)
                {
                    dict.Add(Regex.Replace(str.original.ToLower(), @"\s+", string.Empty), str);
                }
            }
            return _dict;
        }
    }

    public void UpdateDictionary()
    {
        _dict = new Dictionary<string, LocalizedString>(list.Count);
        foreach (var str in list)
        {
            string key = Regex.Replace(str.original.ToLower(), @"\s+", string.Empty);
            if (key.Length > 100)
            {
                key.Remove(100, key.Length - 100);
            }
            _dict.Add(key, str);
        }
    }
}

[Serializable]
public class LocalizationJSON
{
    public List<LocalizedString> list;

    public LocalizationJSON(List<LocalizedString> list)
    {
        this.list = list;
    }
}

[Serializable]
public class LocalizedString
{
    public string original;
    public List<Translation> translations;
    public bool showTranslations;

    /// <summary>
    /// Fills only an empty list, adding one blank Translation per Language value (RU, EN) in enum
    /// order. A non-empty list is left as it is.
    /// </summary>
    public void SetDefaults()
    {
        if (translations.Count == 0)
        {
            var values = Enum.GetValues(typeof(StringLocalizator.Language));
            translations = new List<Translation>(values.Length);

            for (int i = 0; i < values.Length; i++)
            {
                translations.Add(new Translation { lang = (StringLocalizator.Language)values.GetValue(i) });
            }
        }
    }
}


[Serializable]
public class Translation
{
    public string text;
    public StringLocalizator.Language lang;
}
