/*
 * Loads localized text from an XML asset of lang elements, each holding object elements keyed by a
 * name attribute. Awake parses every language into a list of dictionaries, and
 * getCurrentLanguageText looks a key up in the dictionary at the language index stored in
 * DataConrol. GetCurrentLanguage separately picks the lang whose id matches the system language.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class LanguageControl : MonoBehaviour
    {
    public TextAsset GameAsset; // select the xml in inspector
    int index_Language;
    Dictionary<string, string> langTexts;
    List<Dictionary<string, string>> allLangList = new List<Dictionary<string, string>>();
    void Awake()
    {
      
       
       GetAllLanguage();
    }
    //Get All Language
    public void GetAllLanguage()
    {
        XmlDocument xmld = new XmlDocument();
        // No resolver is set, so the parser does not fetch external resources.
        xmld.XmlResolver = null;
        xmld.LoadXml(GameAsset.text);
        
        XmlNodeList nodelist = xmld.GetElementsByTagName("lang");
        for (int i = 0; i < nodelist.Count; i++)
        {
            XmlNodeList pList = nodelist[i].ChildNodes;
         
        langTexts = new Dictionary<string, string>();
        for (int j = 0; j < pList.Count; j++)
        {
            if (pList[j].Name == "object")
            {
                
                // A repeated name within one lang makes Add throw.
                langTexts.Add(pList[j].Attributes["name"].Value, pList[j].InnerText);
            }
        }
            // List position follows document order of lang elements, which is the index
            // DataConrol's language index selects.
            allLangList.Add(langTexts);

        }
       
       
    }
    //Get Current Language
    public void GetCurrentLanguage()
    {
        XmlDocument xmld = new XmlDocument();
        xmld.XmlResolver = null;
    
        xmld.LoadXml(GameAsset.text);

        XmlNodeList nodelist = xmld.GetElementsByTagName("lang");
        // Falls back to the first lang when no id matches the system language name.
        index_Language = 0;
        for (int i = 0; i < nodelist.Count; i++)
        {
            if (Application.systemLanguage.ToString() == nodelist[i].Attributes["id"].Value)
            {
                index_Language = i;

                break;
            }
        }
       
        XmlNodeList pList = nodelist[index_Language].ChildNodes;
        langTexts = new Dictionary<string, string>();
        for (int j = 0; j < pList.Count; j++)
        {
            if (pList[j].Name == "object")
            {
             
                langTexts.Add(pList[j].Attributes["name"].Value, pList[j].InnerText);
            }
        }


    }
    
    //Get selected Language Text
    public string getCurrentLanguageText(string _key)
    {

        langTexts = allLangList[DataConrol.Instance.GetLanguageIndex()];
        string _value = string.Empty;

        // A missing key leaves _value null, so callers get an empty string instead.
        langTexts.TryGetValue(_key, out _value);
        if (_value == null)
        {
            _value = string.Empty;
        }

       

        return _value;



    }

     public int GetLanguageIndex()
    {
        return index_Language;
    }
}
