/*
 * Builds item objects from the ItemBase XML resource. Each child element of the root becomes an
 * instance of the itemType/0000 prefab placed under this object, with a child object that carries
 * a BuffInfo. LoadXmlPathAsset supplies the parsed document. XmlItemBase reads the id, property
 * and dataType attributes, plus the numeric inner text of each value element.
 */
using UnityEngine;
using UnitSpace;
using System.Xml;
using System.IO;
using System.Globalization;
public class ItemBaseXml : MonoBehaviour {

	public  void ItemBaseCreate() {
        XmlItemBase("ItemBase");
	}

	void XmlItemBase(string fileName) {
		XmlDocument XmlDoc = new XmlDocument();  
		XmlDoc = LoadXmlPathAsset(fileName);

		// The foreach casts every root child to XmlElement, so comments or text nodes between
		// items are not allowed.
		XmlNodeList nodeList = XmlDoc.DocumentElement.ChildNodes;   
		foreach (XmlElement itemNode in nodeList)  {
			string id = itemNode.GetAttribute("id");
            GameObject item = (GameObject)Instantiate(Resources.Load("itemType/0000"));
			item.transform.parent = this.transform; 
            item.name = id;
			GameObject childItem = new GameObject(itemNode.GetAttribute("property"));
			childItem.transform.parent = item.transform;

            BuffInfo buffInfo = childItem.AddComponent<BuffInfo>();
            // The child object is named after the property attribute, so that attribute must spell
            // a PropertyType member exactly, or Enum.Parse throws.
            buffInfo.propertyType = (PropertyType)System.Enum.Parse(typeof(PropertyType), childItem.name);
            buffInfo.dataType = (DataType)System.Enum.Parse(typeof(DataType), itemNode.GetAttribute("dataType"));
            buffInfo.dataList = new float[itemNode.ChildNodes.Count];
			
			int i = 0;
			foreach (XmlElement valueNode in itemNode.ChildNodes) {
                // Invariant culture makes "0.5" parse as one half whatever the device locale is.
                buffInfo.dataList[i] = float.Parse(valueNode.InnerText, CultureInfo.InvariantCulture);
                i++;
            }
            // Only these eight property types set skillEffect to basis; any other type leaves it
            // at its default.
            switch (buffInfo.propertyType) {
                case PropertyType.soul:buffInfo.skillEffect = SkillEffect.basis;break;
                case PropertyType.force: buffInfo.skillEffect = SkillEffect.basis; break;
                case PropertyType.agility: buffInfo.skillEffect = SkillEffect.basis; break;
                case PropertyType.anger: buffInfo.skillEffect = SkillEffect.basis; break;
                case PropertyType.command: buffInfo.skillEffect = SkillEffect.basis; break;
                case PropertyType.intellect: buffInfo.skillEffect = SkillEffect.basis; break;
                case PropertyType.politics: buffInfo.skillEffect = SkillEffect.basis; break;
                case PropertyType.strategy: buffInfo.skillEffect = SkillEffect.basis; break;
            }
        }
	}

	XmlDocument LoadXmlPathAsset(string fileName) {
		XmlDocument XmlDoc = new XmlDocument();  
		// If the asset is missing, the empty document created above is returned.
		TextAsset _xml = Resources.Load("xmlFile/"+fileName) as TextAsset;
		if(_xml) {
			MemoryStream _stream = new MemoryStream(_xml.bytes);
			XmlReader reader = XmlReader.Create(_stream);
			XmlDoc.Load(reader);  
		}
		return XmlDoc;
	}
}
