/*
 * Reads XML text assets from Resources and looks up single values in them. LoadXmlTextAsset parses
 * xmlFile/<name> and returns an empty document if there is no such asset. LoadXmlSingleIndex scans
 * the root's children for a matching id attribute. It returns the inner text of that entry's first
 * child with the requested name, or "info miss" if nothing matches.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class LoadXml:MonoBehaviour
{
    public string LoadXmlSingleIndex(string fileName, string id, string node)
    {
        string value = "info miss";
        XmlDocument doc = new XmlDocument();
        // The asset must exist, because DocumentElement is read next without a check.
        doc = LoadXmlTextAsset(fileName);
        //nodeList对应着一个个独立的原型
        XmlNodeList nodes = doc.DocumentElement.ChildNodes;
        // Every child is cast to XmlElement, so the root and each entry may hold only element
        // children.
        foreach (XmlElement xe in nodes)
        {
            //获取节点名
            string entryId = xe.GetAttribute("id");
            if (entryId == id)
            {
                //获取单个表单的nodelist
                XmlNodeList childNodes = xe.ChildNodes;
                foreach (XmlElement child in childNodes)
                {
                    if (child.Name == node)
                    {
                        // The first match wins, so a later duplicate id or node is never read.
                        return child.InnerText;
                    }
                }
            }
        }
        return value;
    }
    public XmlDocument LoadXmlTextAsset(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset res = Resources.Load("xmlFile/" + fileName) as TextAsset;
        if (res)
        {
            //通过二进制文字加载xml读取流，再通过xmlreader加载
            MemoryStream stream = new MemoryStream(res.bytes);
            XmlReader reader = XmlReader.Create(stream);
            xmlDoc.Load(reader);
        }
        return xmlDoc;
    }
}
