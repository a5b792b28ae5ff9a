/*
 * Weapon counterpart of the drop table. DorpList reads the weapon node of the XML at filePath into
 * dorpInfo. AssignDorpWeapon gives a target an enabled Action_DorpWeapon, copied from the
 * dorpWeapon resource named by each matching entry's type.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using UnitSpace;

public class ScreenDorpWeapon : MonoBehaviour 
{
	public UnitSpace.DorpInfo [] dorpInfo;
	public int odds = 33;
	public string filePath = "levelData/default/DropEquip";
	
	//---------structuer
	//--------------------------------------
	void Awake () 
	{
		Data.dorpWeapon = this;
	}//***
	
	public void DorpList()
	{
		XmlData(ref dorpInfo, "weapon");
	}//***
	
	//--------------------------------------
	public void AssignDorpWeapon(GameObject target, int index)
	{
		// Zero stands for no drop and returns at once.
		if(index == 0) return;
		
		foreach(UnitSpace.DorpInfo info in dorpInfo)
		{
			if(info.index == index)
			{
				Object obj = Resources.Load("dorpWeapon/" + info.type);
				if(obj)
				{
					Action_DorpWeapon comp = ((GameObject)obj).GetComponent<Action_DorpWeapon>();
					comp.odds = odds;
					
					Action_DorpWeapon action = Data.CopyComponent<Action_DorpWeapon>(target, comp);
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
		// The array is sized to the child count, so each child must be an element with a type and
		// a numeric index; int.Parse throws on a missing or non-numeric index.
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
		// A missing resource returns an empty document.
		if (textAsset)
		{
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlReader xmlReader = XmlReader.Create(stream);
			
			doc.Load(xmlReader);
		}
		return doc;
	}//***
}
