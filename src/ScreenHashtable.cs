/*
 * Loads display-name tables from language XML resources into Hashtables keyed by id string. Read
 * fills unit names from the current level's NameInfo file and base names from UnitName. It also
 * fills four skill name tables (hero and unit, active and passive) from sections of SkillName.
 * Each table is replaced on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO; 
using UnityEngine.UI;

public class ScreenHashtable : MonoBehaviour 
{
	public Hashtable unitsName;
	public Hashtable basesName;
	public Hashtable heroActive;
	public Hashtable heroPassive;
	public Hashtable unitActive;
	public Hashtable unitPassive;
	
	
	//---------structuer
	//--------------------------------------
	public void Read()
	{
		// These three loaders can run in any order, since each reads its own file and fills its
		// own tables.
		UnitsNameXml();
		BasesNameXml();
		SkillNameXml();
	}//***
	
	//--------------------------------------
	static Dictionary<string, int> dq;
	void UnitsNameXml()
	{
		unitsName = new Hashtable();
		
		XmlDocument xmlDoc = new XmlDocument ();
		// The path depends on both the loaded scene name and Data.language, so each level needs
		// its own file per language.
		xmlDoc = LoadPathXml("levelData/" + Application.loadedLevelName + "/" + Data.language + "/NameInfo");
		
		XmlNodeList issueNodeList = xmlDoc.DocumentElement.ChildNodes;
		foreach (XmlElement xe in issueNodeList) 
		{
			// Hashtable.Add throws ArgumentException on a repeated id, so ids must be unique
			// within the file.
			unitsName.Add(xe.GetAttribute("id"), xe.GetAttribute("name"));
		}
	}//***
	
	//--------------------------------------
	void BasesNameXml()
	{
		basesName = new Hashtable();
		
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadPathXml("xmlFile/language/" + Data.language + "/UnitName");
		
		XmlNodeList issueNodeList = xmlDoc.DocumentElement.ChildNodes;
		foreach (XmlElement xe in issueNodeList) 
		{
			basesName.Add(xe.GetAttribute("id"), xe.GetAttribute("name"));
		}
	}//***
	
	//--------------------------------------
	void SkillNameXml()
	{
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadPathXml("xmlFile/language/" + Data.language + "/SkillName");

		// Each name is both the XML section that is read and the case that picks which table
		// receives it.
		string [] listName = {"HeroActive", "HeroPassive","UnitActive","UnitPassive"};
		foreach(string item in listName)
		{
			switch(item)
			{
				
				case "HeroActive":
					heroActive = new Hashtable();
					XmlNodeList issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(item).ChildNodes;
					foreach (XmlElement xe in issueNodeList) 
					{
						heroActive.Add(xe.GetAttribute("id"), xe.GetAttribute("name"));
					}
					break;
				
				case "HeroPassive":
					heroPassive = new Hashtable();
					// issueNodeList was declared in the first case; switch sections share one
					// scope, so later cases reuse that variable.
					issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(item).ChildNodes;
					foreach (XmlElement xe in issueNodeList) 
					{
						heroPassive.Add(xe.GetAttribute("id"), xe.GetAttribute("name"));
					}
					break;
				
				case "UnitActive":
					unitActive = new Hashtable();
					issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(item).ChildNodes;
					foreach (XmlElement xe in issueNodeList) 
					{
						unitActive.Add(xe.GetAttribute("id"), xe.GetAttribute("name"));
					}
					break;
				
				case "UnitPassive":
					unitPassive = new Hashtable();
					issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(item).ChildNodes;
					foreach (XmlElement xe in issueNodeList) 
					{
						unitPassive.Add(xe.GetAttribute("id"), xe.GetAttribute("name"));
					}
					break;	
			}
		}
	}//***
	
	//--------------------------------------
	XmlDocument LoadPathXml(string path)
	{
		// Returns the parsed document, or an empty one when the resource is not found.
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (textAsset)
		{
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlReader xmlReader = XmlReader.Create(stream);
			
			doc.Load(xmlReader);
		}
		return doc;
	}//***
}
