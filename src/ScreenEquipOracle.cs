/*
 * Holds the equipment oracle table and looks entries up by skill name. EquipOracleData rebuilds
 * equipOracle from xmlFile/EquipOracle, one entry per child of the root. EquipOracleIndex returns
 * the first entry whose skillName matches.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class ScreenEquipOracle : MonoBehaviour
{
    public UnitSpace.EquipOracle[] equipOracle;
	
	//--------structure
	//--------------------------------------
	void Awake () 
	{
		Data.equipOracle = this;
		
		// Checks the array as it stands when Awake runs.
		if(equipOracle.Length == 0)
		{
			Debug.LogError("the length of equipOracle is zero");
		}
	}//****
	
	public UnitSpace.EquipOracle EquipOracleIndex(string skillName, int level)
	{
		foreach(UnitSpace.EquipOracle item in equipOracle)
		{
			if(skillName == item.skillName)
			{
				return item;
			}
		}
		// With no match, a new default entry is returned, never null.
		return new UnitSpace.EquipOracle();
	}//***

	public void EquipOracleData()
	{   
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadXmlPathAsset("EquipOracle");
		
		XmlNodeList issueNodeList = xmlDoc.DocumentElement.ChildNodes;
		equipOracle = new UnitSpace.EquipOracle[issueNodeList.Count];
		int i = 0;
		
		//--
		foreach (XmlElement xe in issueNodeList) 
		{
			equipOracle[i] = new UnitSpace.EquipOracle();
			
			equipOracle[i].skillName = xe.GetAttribute("skillName");
			equipOracle[i].imageName = xe.GetAttribute("imageName");
			
			equipOracle[i].iconIndex = new int[xe.ChildNodes.Count];
			int j = 0;
			foreach(XmlElement pe in xe.ChildNodes)
			{
				// Each child's text becomes one icon index, in order: children 4, 7 and 9 give
				// iconIndex {4, 7, 9}.
				equipOracle[i].iconIndex[j] = int.Parse(pe.InnerText);
				j++;
			}
			
			i++;
		}
	}//****
	
	XmlDocument LoadXmlPathAsset(string fileName)
	{
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = Resources.Load("xmlFile/"+fileName) as TextAsset;
		if (textAsset)
		{
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlReader xmlReader = XmlReader.Create(stream);
			
			doc.Load(xmlReader);
		}
		return doc;
	}//***
}
