/*
 * Helpers shared by the scenes: the profile's language code, the translated strings of that
 * language (Resources/Strings/<code>, read by xml.SXmlStrings), re-translating a canvas, and a
 * weighted random pick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using xml;

public class SUtils : MonoBehaviour
{
    private const string m_StringsPath = "Strings/";

    private Dictionary<string, SXmlStrings> m_Strings;

    private static SUtils instance = null;

    public static SUtils GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SUtils");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SUtils>();
            instance.startClass();
        }
        return instance;
    }

    private void startClass()
    {
        m_Strings = new Dictionary<string, SXmlStrings>();
    }

    /// <summary>
    /// Language index 0 of the profile is "es"; any other is "en".
    /// </summary>
    public string getSystemLanguage()
    {
        if (SGamePackageSave.GetInstance().language == 0)
            return "es";
        return "en";
    }

    /// <summary>
    /// The key's text in the profile's language; an unknown key gives an empty string.
    /// </summary>
    public string getStringFromXml(string key)
    {
        string lang = getSystemLanguage();
        SXmlStrings strings;
        if (!m_Strings.TryGetValue(lang, out strings))
        {
            strings = new SXmlStrings(Resources.Load<TextAsset>(m_StringsPath + lang).text);
            m_Strings[lang] = strings;
        }
        string value = strings.getString(key);
        return value == null ? string.Empty : value;
    }

    /// <summary>
    /// An empty or unknown key leaves the Text as it is.
    /// </summary>
    public void getStringFromXml(Text text, string key)
    {
        string value = getStringFromXml(key);
        if (value != string.Empty)
            text.text = value;
    }

    /// <summary>
    /// Re-translates every STranslation under the object, inactive ones included.
    /// </summary>
    public void resetLanguage(GameObject root)
    {
        foreach (STranslation translation in root.GetComponentsInChildren<STranslation>(true))
            translation.resetTranslate();
    }

    /// <summary>
    /// Index i with probability weights[i] / sum of weights.
    /// </summary>
    public int getRandomIndex(int[] weights)
    {
        int total = 0;
        foreach (int weight in weights)
            total += weight;
        int pick = Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            pick -= weights[i];
            if (pick < 0)
                return i;
        }
        return 0;
    }
}
