/*
 * Puts localized text into the attached UI Text by finding, under every Label element of an XML
 * document, a child element whose name equals key. Start settles the language from PlayerPrefs and
 * the system language, then ReadXML starts the LoadXML coroutine and scans the static xmlDoc. That
 * document is filled from a Resources text asset, or downloaded when online is set. Every
 * Localization shares the static xmlDoc and language, and Update rereads whenever the saved
 * language changes. In the editor, OnDrawGizmos can write key and value into each listed
 * language's XML file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Current language code, used as the Resources asset name and download file name in LoadXML.
    /// </summary>
    public static string language = "en";
    public static string defaultlanguage = "en";
    /// <summary>
    /// Index 0 is the primary file written by OnDrawGizmos; CreateOnAllXML updates entries from
    /// index 1 on, so with only "en" it updates nothing.
    /// </summary>
    List<string> languages = new List<string>() { "en" };
    public bool makeUpper = false;
    /// <summary>
    /// Element name looked up under each Label element.
    /// </summary>
    public string key;
    /// <summary>
    /// Inspector toggle; OnDrawGizmos clears it, so one save happens per toggle.
    /// </summary>
    public bool createOrSave;
    public string value;

    /// <summary>
    /// Last saved language Update has seen; it starts null, so the first Update always rereads.
    /// </summary>
    string curlanguage;
    public static string pastLanguage;

    public static XmlDocument xmlDoc = new XmlDocument();
    /// <summary>
    /// When true, LoadXML downloads the file instead of reading it from Resources.
    /// </summary>
    public static bool online = false;

    public void Start()
    {
        // On first run this seeds the preference with the current static language.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("language")))
        {
            PlayerPrefs.SetString("language", language);
        }

        // The saved preference becomes the default, which a Serbian system language overrides.
        if (language != PlayerPrefs.GetString("language"))
        {
            language = PlayerPrefs.GetString("language");
        }

        defaultlanguage = language;
        // An enum name containing "Serb", such as SerboCroatian, switches to "rs".
        if (Application.systemLanguage.ToString().Contains("Serb"))
        {
            defaultlanguage = "rs";
        }

        language = defaultlanguage;

        Debug.Log(Application.systemLanguage);
        ReadXML();
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so this first read uses whatever the static language holds
        // at that moment; Start reads again after settling it.
        ReadXML();
    }

    //only executed in editor to create XML files for specific key
    public void OnDrawGizmos()
    {
        if (createOrSave)
        {
            createOrSave = false;
            //case: value is not defined. Make value same as key text.
            if (string.IsNullOrEmpty(value))
            {
                // With no Text component or empty text, nothing is saved.
                if (!GetComponent<Text>() || string.IsNullOrEmpty(GetComponent<Text>().text))
                {
                    return;
                }
                value = GetComponent<Text>().text;
            }
            //case: key is not defined. Make key same as text but capital letters and remove whitespaces etc.
            if (string.IsNullOrEmpty(key) || key == "key")
            {
                if (!GetComponent<Text>() || string.IsNullOrEmpty(GetComponent<Text>().text))
                {
                    return;
                }
                // Example: text "Play now!" becomes "PLAYNOW!", and then "PLAYNOW" once the listed
                // symbols are removed.
                key = GetComponent<Text>().text.ToUpper();
                key = key.Replace(" ", string.Empty);
                key = key.Replace(".", string.Empty);
                key = key.Replace("?", string.Empty);
                key = key.Replace("!", string.Empty);
                key = key.Replace("$", string.Empty);

                // Keys are cut to at most 20 characters.
                if (key.Length > 20)
                {
                    key = key.Substring(0, 20);
                }
            }
            // Writes into the project's Resources folder, which LoadXML reads from offline.
            CreateOrChangeXML(Application.dataPath + "/Resources/" + languages[0] + ".xml", true);
        }
    }

    /// <summary>
    /// Edits/Reads XML
    /// </summary>
    void ReadXML()
    {
        // The offline branch of LoadXML has no yield, so it finishes before the scan below.
        // Online, the scan uses the previously loaded document, and the download replaces it
        // later.
        StartCoroutine("LoadXML");
        XmlNodeList nameNode = xmlDoc.GetElementsByTagName("Label");
        foreach (XmlNode nameList in nameNode)
        {
            XmlNodeList name = nameList.ChildNodes;
            foreach (XmlNode strName in name)
            {
                // Every match is applied, so with duplicate keys the last one wins.
                if (strName.Name == key)
                {
                    string l_Name = strName.InnerText;
                    if (makeUpper)
                    {
                        l_Name = strName.InnerText.ToUpper();
                    }
                    // The literal word "newline" becomes a line break, for example "Hi newline
                    // there" becomes "Hi \n there".
                    l_Name = l_Name.Replace("newline", "\n");
                    GetComponent<Text>().text = l_Name;
                    if (language == "rs")
                    {
                        // Serbian text gets the font stored in Resources as "rsfont".
                        GetComponent<Text>().font = Resources.Load("rsfont") as Font;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates and change key and value for each language XML file
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="isPrimal"></param>
    void CreateOrChangeXML(string filename, bool isPrimal)
    {
        bool changed = false;
        XmlDocument xmlDoc2 = new XmlDocument();
        xmlDoc2.Load(filename);
        XmlNodeList nameNode = xmlDoc2.GetElementsByTagName("Label");
        foreach (XmlNode nameList in nameNode)
        {
            XmlNodeList name = nameList.ChildNodes;
            foreach (XmlNode strName in name)
            {
                // Overwrites every existing element with this key.
                if (strName.Name == key)
                {
                    strName.InnerText = value;
                    changed = true;
                }
            }
        }
        if (!changed)
        {
            // ToList takes a snapshot, because GetElementsByTagName returns a live list and the
            // appends below move nodes.
            foreach (XmlNode strName in nameNode.Cast<XmlNode>().ToList())
            {
                XmlNode smt = xmlDoc2.CreateElement(key);
                smt.InnerText = value;
                strName.AppendChild(smt);
                // Appending a Label that is already in the tree moves it to the end of the root
                // element.
                xmlDoc2.DocumentElement.AppendChild(strName);
            }
            //update other languages
            if (isPrimal)  //english version
            {
                CreateOnAllXML();
            }
        }
        // The file is saved even when nothing changed.
        xmlDoc2.Save(filename);
    }

    /// <summary>
    /// Creates for all other languages key if doesnt exsists
    /// </summary>
    void CreateOnAllXML()
    {
        for (int i = 1; i < languages.Count; i++)
        {
            CreateOrChangeXML(Application.dataPath + "/Resources/" + languages[i] + ".xml", false);
        }
    }

    /// <summary>
    /// Returns the first match with "newline" replaced, without upper-casing or changing the font.
    /// It returns null when no element has that name.
    /// </summary>
    public static string ReadXML(string key)
    {
        XmlNodeList nameNode = xmlDoc.GetElementsByTagName("Label");
        foreach (XmlNode nameList in nameNode)
        {
            XmlNodeList name = nameList.ChildNodes;
            foreach (XmlNode strName in name)
            {
                if (strName.Name == key)
                {
                    string l_Name = strName.InnerText;
                    l_Name = l_Name.Replace("newline", "\n");
                    return l_Name;
                }
            }
        }

        return null;
    }

    IEnumerator LoadXML()
    {
        if (!online)
        {
            TextAsset xmlAsset = (TextAsset)Resources.Load(language);
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlAsset.text);
        }
        else
        {
            // Records which language the download was started for.
            pastLanguage = language;
            string url = "http://localization.example/" + language + ".xml";
            WWW www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                string xmlString = www.text;
                xmlDoc = new XmlDocument();
                // A null resolver means the downloaded text loads no external resources while
                // parsing.
                xmlDoc.XmlResolver = null;
                StringReader strReader = new StringReader(xmlString);
                strReader.Read(); // skip first "?" (found at begin of string). You shouldn't use XmlTextReader.Read(), but for this purpose will be adequate
                xmlDoc.LoadXml(strReader.ReadToEnd());
                Debug.Log(www.text);
            }
            else
            {
                // On failure, xmlDoc keeps its previous content.
                Debug.Log("ERROR: " + www.error);
            }

            www.Dispose();
            www = null;
        }
    }

    void Update()
    {
        // Polls the saved language each frame, so any component changing the preference
        // retranslates every Localization.
        if (curlanguage != PlayerPrefs.GetString("language"))
        {
            curlanguage = PlayerPrefs.GetString("language");
            ReadXML();
        }
    }

    public void Click()
    {
        // Stores "rs" in both the preference and defaultlanguage; Start then picks it up after the
        // reload.
        PlayerPrefs.SetString("language", defaultlanguage = "rs");

        // Saved, so the reloaded scene's Localizations load it in Start.
        Application.LoadLevel(Application.loadedLevel);
    }
}
