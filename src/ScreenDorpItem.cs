/*
 * Holds a level's item drop table and attaches drop behaviour to units. DorpList fills dorpInfo
 * from the item node of the XML at filePath. AssignDorpItem then copies the matching
 * Action_DorpItem from a resource prefab onto a target.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using UnitSpace;

public class ScreenDorpItem : MonoBehaviour 
{
	public UnitSpace.DorpInfo [] dorpInfo;
	public int odds = 33;
	public string filePath = "levelData/default/DropEquip";
	
	//---------structuer
	//--------------------------------------
	void Awake () 
	{
		// Registers itself as the shared instance that other code reaches through Data.dorpItem.
		Data.dorpItem = this;
	}//***
	
	public void DorpList()
	{
		XmlData(ref dorpInfo, "item");
	}//***
	
	//--------------------------------------
	public void AssignDorpItem(GameObject target, int index)
	{
		// Index 0 means no drop; every entry with a matching index is applied, not only the first.
		if(index == 0) return;
		
		foreach(UnitSpace.DorpInfo info in dorpInfo)
		{
			if(info.index == index)
			{
				Object obj = Resources.Load("dorpItem/" + info.type);
				if(obj)
				{
					Action_DorpItem comp = ((GameObject)obj).GetComponent<Action_DorpItem>();
					// Writes this screen's odds onto the loaded prefab's component before it is
					// handed to Data.CopyComponent.
					comp.odds = odds;
					
					Action_DorpItem action = Data.CopyComponent<Action_DorpItem>(target, comp);
					action.enabled = true;
				}
			}
		}
	}//***
	
	//-------Xml
	void XmlData(ref UnitSpace.DorpInfo[] mono ,string node)
	{
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadXmlPathAsset(filePath);
		
		XmlNodeList issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(node).ChildNodes;
		mono = new UnitSpace.DorpInfo[issueNodeList.Count];
		int i = 0;
		
		foreach (XmlElement xe in issueNodeList) 
		{
			mono[i] = new UnitSpace.DorpInfo();
			mono[i].type = xe.GetAttribute("type");
			mono[i].index = int.Parse(xe.GetAttribute("index"));
			
			i++;
		}
	}//***
	
	XmlDocument LoadXmlPathAsset(string path)
	{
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
