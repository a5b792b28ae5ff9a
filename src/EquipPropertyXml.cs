/*
 * Builds BuffInfo objects from the EquipProperty XML resource. Each child of the root element
 * becomes a new child GameObject of this one, named by its name attribute. Its property and data
 * types are parsed from attributes, its child values are copied into dataList, and the buff is
 * marked as subjoin.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using UnitSpace;
using UnityEngine;

public class EquipPropertyXml : MonoBehaviour
{
	public void EquipPropertyCreate()
	{
		XmlEquipProperty("EquipProperty");
	}

	private void XmlEquipProperty(string fileName)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument = LoadXmlPathAsset(fileName);
		XmlNodeList childNodes = xmlDocument.DocumentElement.ChildNodes;
		foreach (XmlElement item in childNodes)
		{
			GameObject gameObject = new GameObject(item.GetAttribute("name"));
			BuffInfo buffInfo = gameObject.AddComponent<BuffInfo>();
			// Enum.Parse matches the attribute against member names and throws ArgumentException
			// when none matches.
			buffInfo.propertyType = (PropertyType)(int)Enum.Parse(typeof(PropertyType), item.GetAttribute("property"));
			buffInfo.dataType = (DataType)(int)Enum.Parse(typeof(DataType), item.GetAttribute("dataType"));
			buffInfo.isSubjoin = true;
			// The array is sized to all child nodes, so each one must be an element with numeric
			// text.
			buffInfo.dataList = new float[item.ChildNodes.Count];
			gameObject.transform.parent = base.transform;
			int num = 0;
			foreach (XmlElement childNode in item.ChildNodes)
			{
				// Each child's text becomes one dataList entry in document order. float.Parse
				// uses the invariant culture.
				buffInfo.dataList[num] = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
				num++;
			}
			// The eight listed property types get the basis effect; any other type keeps
			// BuffInfo's default skillEffect.
			switch (buffInfo.propertyType)
			{
			case PropertyType.soul:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.force:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.agility:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.anger:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.command:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.intellect:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.politics:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			case PropertyType.strategy:
				buffInfo.skillEffect = SkillEffect.basis;
				break;
			}
		}
	}

	private XmlDocument LoadXmlPathAsset(string fileName)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// Loads the TextAsset from Resources/xmlFile, and when it is missing the returned document
		// stays empty.
		TextAsset textAsset = Resources.Load("xmlFile/" + fileName) as TextAsset;
		if (textAsset)
		{
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlReader reader = XmlReader.Create(stream);
			xmlDocument.Load(reader);
		}
		return xmlDocument;
	}
}
