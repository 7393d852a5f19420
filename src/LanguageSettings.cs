/*
 * Asset that names a folder under Resources holding one XML string file per language, each file
 * named after its language. LoadLanguageXML parses that file into key and text pairs for
 * LanguageManager. The private key list is not serialized by Unity, so it exists only in memory.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class LanguageSettings : ScriptableObject
{
    [HideInInspector]
    public string m_selectedLanguage;
    List<string> _keys = new List<string>();
    public List<string> Keys
    {
        get
        {
            return _keys;
        }
    }

    public void AddKey(string p_key)
    {
        if(!_keys.Contains(p_key))
        {
            _keys.Add(p_key);
        }
    }

    public Dictionary<string, string> LoadLanguageXML(string p_language = null)
    {
        if (string.IsNullOrEmpty(p_language))
        {
            p_language = LanguageManager.SelectedLanguage;
        }
        Dictionary<string, string> languageDico = null;
        // The path is the asset name, a slash and the language; for example an asset "Menu" and
        // "French" load Menu/French. Null is returned when no such file exists.
        TextAsset xmlFile = Resources.Load<TextAsset>(this.name + "/" + p_language);
        if (xmlFile != null)
        {
            languageDico = new Dictionary<string, string>();
            XmlDocument xmlDoc = new XmlDocument();
            // External entity resolution is turned off before parsing.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlFile.text);
            XmlElement root = xmlDoc.DocumentElement;

            // Each child of the root needs a Key attribute, and a repeated key makes Add throw.
            foreach (XmlElement node in root.ChildNodes)
            {
                string key = node.Attributes["Key"].Value;
                languageDico.Add(key, node.InnerText);
            }
        }
        return languageDico;
    }
}
