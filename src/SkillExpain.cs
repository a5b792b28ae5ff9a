/*
 * Looks up a localized explanation string by its numeric index in the ExplainInfo XML resource for
 * the current language, reloading the resource on every call.
 */
using System.Xml;
using System.IO;
using UnityEngine;

public class SkillExpain : MonoBehaviour {

    public int index;

    public string GetExplain() {

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LoadXmlPathAsset("xmlFile/language/" + Data.language + "/ExplainInfo");   //加载xml文档
        XmlNodeList root = xmlDoc.DocumentElement.SelectSingleNode("explains").ChildNodes;

        // Returns the explain attribute of the first child whose type attribute matches index, or
        // "404" when none does.
        foreach (XmlElement node in root) {
            if (node.GetAttribute("type") == index.ToString()) {
                return node.GetAttribute("explain");
            }
        }
        return "404";
    }

    /// <summary>
    /// A missing resource yields an empty XmlDocument rather than null.
    /// </summary>
    XmlDocument LoadXmlPathAsset(string path) {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = Resources.Load(path) as TextAsset;
        if (textAsset) {
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            XmlReader xmlReader = XmlReader.Create(stream);
            xmlDoc.Load(xmlReader);
        }
        return xmlDoc;
    }
}
