/*
 * Localizes UI text from a JSON dictionary and keeps track of the chosen language. Init snapshots
 * every active non-numeric Text with its current string, caches the active DUIPanels, stores
 * itself in the static main and builds a StringLocalizator from jsonData once. The __ overloads
 * turn a string into a key by lowercasing it and stripping whitespace, look that key up for a
 * language, and fall back to the input. SwitchLang steps currentLang, re-translates the snapshots,
 * asks each cached panel to update and saves the choice. Init must run before any other static
 * member is used, because they read main, allTexts and panels.
 */
using DUI;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class Local : MonoBehaviour
{
    /// <summary>
    /// Set in Init; __ reads main.local and main.debug, so a lookup before Init throws a
    /// NullReferenceException.
    /// </summary>
    static Local main;

    public TextAsset jsonData;
    StringLocalizator local;

    /// <summary>
    /// Built once per Init call; Text components created or activated afterwards are not in this
    /// list and are never re-translated by LocalizeAll.
    /// </summary>
    static List<StringBinding> allTexts;
    static DUIPanel[] panels;

    /// <summary>
    /// When set, missing keys and missing translations are logged as warnings instead of passing
    /// silently.
    /// </summary>
    public bool debug;

    #region Initialization

    /// <summary>
    /// Read by __ and LocalizedTime and changed by SwitchLang; GetSystemLanguage only reads it.
    /// </summary>
    public static StringLocalizator.Language currentLang { get; set; }

    /// <summary>
    /// Maps Application.systemLanguage to a language. English, Unknown and any language not named
    /// in the switch give EN, and Russian gives RU. Every other named case keeps currentLang, so
    /// German returns RU if currentLang is RU. The caller must assign the result to currentLang
    /// itself.
    /// </summary>
    public static StringLocalizator.Language GetSystemLanguage()
    {
        StringLocalizator.Language lang = currentLang;

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                break;
            case SystemLanguage.Arabic:
                break;
            case SystemLanguage.Basque:
                break;
            case SystemLanguage.Belarusian:
                break;
            case SystemLanguage.Bulgarian:
                break;
            case SystemLanguage.Catalan:
                break;
            case SystemLanguage.Chinese:
                break;
            case SystemLanguage.Czech:
                break;
            case SystemLanguage.Danish:
                break;
            case SystemLanguage.Dutch:
                break;
            case SystemLanguage.English:
                lang = StringLocalizator.Language.EN;
                break;
            case SystemLanguage.Estonian:
                break;
            case SystemLanguage.Faroese:
                break;
            case SystemLanguage.Finnish:
                break;
            case SystemLanguage.French:
                break;
            case SystemLanguage.German:
                break;
            case SystemLanguage.Greek:
                break;
            case SystemLanguage.Hebrew:
                break;
            case SystemLanguage.Icelandic:
                break;
            case SystemLanguage.Indonesian:
                break;
            case SystemLanguage.Italian:
                break;
            case SystemLanguage.Japanese:
                break;
            case SystemLanguage.Korean:
                break;
            case SystemLanguage.Latvian:
                break;
            case SystemLanguage.Lithuanian:
                break;
            case SystemLanguage.Norwegian:
                break;
            case SystemLanguage.Polish:
                break;
            case SystemLanguage.Portuguese:
                break;
            case SystemLanguage.Romanian:
                break;
            case SystemLanguage.Russian:
                lang = StringLocalizator.Language.RU;
                break;
            case SystemLanguage.SerboCroatian:
                break;
            case SystemLanguage.Slovak:
                break;
            case SystemLanguage.Slovenian:
                break;
            case SystemLanguage.Spanish:
                break;
            case SystemLanguage.Swedish:
                break;
            case SystemLanguage.Thai:
                break;
            case SystemLanguage.Turkish:
                break;
            case SystemLanguage.Ukrainian:
                break;
            case SystemLanguage.Vietnamese:
                break;
            case SystemLanguage.ChineseSimplified:
                break;
            case SystemLanguage.ChineseTraditional:
                break;
            case SystemLanguage.Unknown:
                lang = StringLocalizator.Language.EN;
                break;
            default:
                lang = StringLocalizator.Language.EN;
                break;
        }

        return lang;
    }

    public void Init()
    {
        // FindObjectsOfType returns only active objects, so panels and texts that are inactive at
        // this moment are neither updated nor localized later.
        panels = FindObjectsOfType<DUIPanel>();
        Text[] texts = FindObjectsOfType<Text>();

        allTexts = new List<StringBinding>(texts.Length);

        for(int i = 0; i < texts.Length; ++i)
        {
            float val = 0;
            // Labels whose text parses as a float, such as "250" or "1.5", are skipped so that
            // counters and prices are never run through the dictionary.
            if(!float.TryParse(texts[i].text, out val))
            { 
                // The Init-time string is kept as the source for every later translation, so
                // switching languages repeatedly always translates from this string, never from
                // already translated text.
                allTexts.Add(new StringBinding() { original = texts[i].text, text = texts[i] });
            }
        }

        main = this;

        // The dictionary is loaded only once per component; a repeated Init reuses it but rebuilds
        // the text and panel lists.
        if (local == null)
        {
            LocalizationJSON localData = Serializator.DeserializeJSON<LocalizationJSON>(jsonData);
            if (local == null)
            {
                local = ScriptableObject.CreateInstance<StringLocalizator>();
            }

            // __ looks words up in local.dict, not in list, so the dictionary is refreshed right
            // after the list is replaced.
            local.list = localData.list;
            local.UpdateDictionary();
        }
    }

    /// <summary>
    /// Splits seconds into whole hours, minutes modulo 60 and seconds modulo 60, and shows only the
    /// units from the largest reached one: 3725 gives "1 H 2 M 5 S", 125 gives "2 M 5 S" and 45
    /// gives "45 S.". RU uses Russian unit words; every other language uses the English format.
    /// Negative input falls to the seconds-only branch.
    /// </summary>
    public static string LocalizedTime(int seconds)
    {
        switch(currentLang)
        {
            case StringLocalizator.Language.RU:

                if (seconds >= 3600)
                {
                    return string.Format("{0:0} ЧAС {1:0} MИН {2:0} СЕК", new object[] { seconds / 3600, (seconds / 60) % 60, seconds % 60 });
                }
                else if (seconds >= 60)
                {
                    return string.Format("{0:0} MИН {1:0} СЕК", new object[] { (seconds / 60) % 60, seconds % 60 });
                }
                else
                {
                    return string.Format("{0} СЕК.", seconds);
                }

            case StringLocalizator.Language.EN:

                if (seconds >= 3600)
                {
                    return string.Format("{0:0} H {1:0} M {2:0} S", new object[] { seconds / 3600, (seconds / 60) % 60, seconds % 60 });
                }
                else if (seconds >= 60)
                {
                    return string.Format("{0:0} M {1:0} S", new object[] { (seconds / 60) % 60, seconds % 60 });
                }
                else
                {
                    return string.Format("{0} S.", seconds);
                }

            default:

                if (seconds >= 3600)
                {
                    return string.Format("{0:0} H {1:0} M {2:0} S", new object[] { seconds / 3600, (seconds / 60) % 60, seconds % 60 });
                }
                else if (seconds >= 60)
                {
                    return string.Format("{0:0} M {1:0} S", new object[] { (seconds / 60) % 60, seconds % 60 });
                }
                else
                {
                    return string.Format("{0} S.", seconds);
                }
        }
    }

    #endregion

    /// <summary>
    /// Advances currentLang by its integer value and wraps to the first enum value after the last,
    /// so it relies on the language values running 0 to n-1. With two languages, value 0 becomes 1
    /// and 1 wraps back to 0.
    /// </summary>
    public static void SwitchLang()
    {
        var values = Enum.GetValues(typeof(StringLocalizator.Language));
        if ((int)currentLang < values.Length - 1)
            currentLang = (StringLocalizator.Language)((int)currentLang + 1);
        else
            currentLang = (StringLocalizator.Language)values.GetValue(0);

        // Bound texts are re-translated first, then each cached panel refreshes its own content,
        // then the choice is stored in Game.data and saved, so it outlasts the session.
        LocalizeAll();

        Debug.Log(string.Format("{0}", panels.Length));
        foreach (DUIPanel dp in panels)
        {
            dp.UpdateLang();
        }

        Game.data.lang = currentLang;
        Game.SaveProgress();
    }

    /// <summary>
    /// Pairs a UI Text with the string it showed at Init.
    /// </summary>
    class StringBinding
    {
        public Text text;
        public string original;

        public void Translate(StringLocalizator.Language lang)
        {
            // Goes through __(original), so the result uses currentLang and is uppercased.
            text.text = Local.__(original);
        }
    }

    public static string __(string original)
    {
        return __(original, currentLang, true);
    }

    public static string __(string original, bool uppercase)
    {
        return __(original, currentLang, uppercase);
    }

    /// <summary>
    /// Requires Init to have filled allTexts; otherwise the loop runs over null and throws.
    /// </summary>
    public static void LocalizeAll()
    {
        foreach (StringBinding txt in allTexts)
        {
            txt.Translate(currentLang);
        }
    }

    /// <summary>
    /// Normalizes the input into a key, so "Game Over" becomes "gameover", and strings that differ
    /// only in case or spacing share one entry. Returns the first translation for the language,
    /// uppercased by default. On a missing key or a missing translation it returns the original
    /// input, not the key, under the same uppercase rule.
    /// </summary>
    public static string __(string original, StringLocalizator.Language lang, bool uppercase = true)
    {
        var dict = main.local.dict;
        string key = Regex.Replace(original.ToLower(), @"\s+", string.Empty);
        
        if (dict.ContainsKey(key))
        {
            // Find yields null when no entry matches the language, which leads to the fallback
            // below.
            Translation tr = dict[key].translations.Find(t => t.lang == lang);
            if (tr != null)
            {
                return uppercase ? tr.text.ToUpper() : tr.text;
            }
            else
            {
                if (main.debug)
                    Debug.LogWarning(string.Format("String \"{0}\" does not have translation for language: {1}. Check localizator.", dict[key].original, lang));
            }
        }
        else
        {
            if (main.debug)
                Debug.LogWarning(string.Format("String \"{0}\" is not specified. Check localizator.", key));
        }
        
        return uppercase ? original.ToUpper() : original;
    }
}
