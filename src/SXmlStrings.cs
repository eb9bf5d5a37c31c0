/*
 * Reader of the strings files: one plain XML file per language, a root element holding
 * <string key="...">text</string> entries.
 */
using System.Collections.Generic;
using System.Xml;

namespace xml
{
    public class SXmlStrings
    {
        private Dictionary<string, string> m_Strings;

        public SXmlStrings(string text)
        {
            m_Strings = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.LoadXml(text);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.HasAttribute("key"))
                    m_Strings[element.GetAttribute("key")] = element.InnerText;
            }
        }

        /// <summary>
        /// The key's text, or null for an unknown key.
        /// </summary>
        public string getString(string key)
        {
            string value;
            m_Strings.TryGetValue(key, out value);
            return value;
        }
    }
}
