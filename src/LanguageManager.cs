/*
 * Holds the active table of localized strings. Init loads it lazily, trying the device language
 * and then English, and merges that language's XML from every LanguageSettings asset found in
 * Resources. GetStringForKey and HasStringForKey call Init first, so lookups work without explicit
 * setup. SetLanguage switches language and reloads at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LanguageManager
{
    static string _selectedLanguage;
    public static string SelectedLanguage
    {
        get
        {
            // A null or empty value falls back to DefaultLanguage's name, "English";
            // LanguageSettings.LoadLanguageXML uses this when no language is passed.
            if (string.IsNullOrEmpty(_selectedLanguage))
            {
                _selectedLanguage = DefaultLanguage.ToString();
            }
            return _selectedLanguage;
        }
        set
        {
            _selectedLanguage = value;
        }
    }

    static List<LanguageSettings> languageSettings;
    static List<LanguageSettings> LanguageSettings
    {
        get
        {
            if (languageSettings == null)
            {
                // Loaded once from all Resources folders, then cached.
                languageSettings = Resources.LoadAll<LanguageSettings>(string.Empty).ToList();
            }
            return languageSettings;
        }
    }

    public static SystemLanguage DefaultLanguage
    {
        get { return SystemLanguage.English; }
    }

    static Dictionary<string, string> _languageDictionary;

    public static void LoadLanguage()
    {
        Dictionary<string, string> dicoFull = new Dictionary<string, string>();
        for (int i = 0; i < LanguageSettings.Count; i++)
        {
            LanguageSettings langage = LanguageSettings[i];
            Dictionary<string, string> dicoLanguage = langage.LoadLanguageXML(currentSystemLanguage.ToString());
            if (dicoLanguage != null)
            {
                // Duplicate keys keep their first value, so an asset earlier in the list wins.
                dicoFull = dicoFull.Concat(dicoLanguage).GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);
            }
        }
        // An empty merge is stored as null, so Init tries the next language.
        if (dicoFull != null && dicoFull.Count > 0)
        {
            _languageDictionary = dicoFull;
        }
        else
        {
            _languageDictionary = null;
        }
    }

    /// <summary>
    /// Stays Unknown until Init or SetLanguage runs.
    /// </summary>
    static SystemLanguage currentSystemLanguage = SystemLanguage.Unknown;
    public static SystemLanguage CurrentLanguage
    {
        get
        {
            Init();
            return currentSystemLanguage;
        }
    }

    public static void SetLanguage(SystemLanguage language)
    {
        currentSystemLanguage = language;
        LoadLanguage();
    }

    public static void Init()
    {
        // If neither the device language nor English yields strings, the table stays null and
        // every later Init tries both again.
        if (_languageDictionary == null)
        {
            SetLanguage(Application.systemLanguage);
        }

        if (_languageDictionary == null)
        {
            SetLanguage(DefaultLanguage);
        }
    }

    public static bool HasStringForKey(string p_key)
    {
        Init();
        if (string.IsNullOrEmpty(p_key))
        {
            return false;
        }

        if (_languageDictionary != null && _languageDictionary.ContainsKey(p_key))
        {
            return true;
        }

        return false;
    }

    public static string GetStringForKey(string p_key)
    {
        Init();
        if (string.IsNullOrEmpty(p_key))
        {
            return string.Empty;
        }

        // With no table loaded the key itself is returned, as for a missing key; only a null or
        // empty key gives an empty string.
        if (_languageDictionary == null)
        {
            return p_key;
        }

        if (_languageDictionary.ContainsKey(p_key))
        {
            return _languageDictionary[p_key];
        }

        return p_key;
    }

}
