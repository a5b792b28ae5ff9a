/*
 * Loads a table of hero XP values from an XML text asset in Resources and answers XP lookups by
 * level. HeroUpXp fills heroXP from the heroxp attribute of each child of the heroUp element, and
 * LevelXP reads whatever heroXP holds at that moment, so HeroUpXp runs first. Awake registers the
 * instance in Data.heroUp.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.XPath;

public class ScreenHeroUp : MonoBehaviour 
{
	public int[] heroXP;

	public string filePath = "levelData/default/HeroLevel";
	void Awake()
	{
		Data.heroUp = this;
	}

	/// <summary>
	/// Clamps the level into the table. For example, with four entries, level 0 or lower reads
	/// index 0, and level 9 reads index 3.
	/// </summary>
	public int LevelXP(int level)
	{
		int index = level - 1;
		if(index < 0) index = 0;
		if(index > heroXP.Length - 1) index = heroXP.Length - 1; 

		return heroXP[index];
	}

	public void HeroUpXp()
	{
		XmlData(ref heroXP , "heroUp");
	}

	void XmlData(ref int[] mono , string node)
	{
		XmlDocument heros_doc = new XmlDocument();
		heros_doc = LoadXmlPathAsset(filePath);

		// If the heroUp element is absent, SelectSingleNode returns null and reading ChildNodes
		// throws.
		XmlNodeList xmlNode = heros_doc.DocumentElement.SelectSingleNode(node).ChildNodes;  
		
		mono = new int[xmlNode.Count];
		
		int index = 0;
		foreach(XmlElement node_temp in xmlNode)
		{
			mono[index] = int.Parse(node_temp.GetAttribute("heroxp"));
			index++;
		}
	}

	XmlDocument LoadXmlPathAsset(string path)
	{
		XmlDocument xmlSet =  new XmlDocument();
		TextAsset text = Resources.Load (path) as TextAsset;
		// A missing asset yields an empty XmlDocument with no DocumentElement.
		if (text)
		{
			MemoryStream textStream = new  MemoryStream(text.bytes);
			XmlReader reader = XmlReader.Create(textStream);
			xmlSet.Load(reader);
		}
		return xmlSet;
	}
}
