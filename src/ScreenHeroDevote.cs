/*
 * Holds the devote requirement for each count, read from the heroDevote node of the XML at
 * filePath. HeroDevote fills heroDevote with each child's devote attribute in order, and
 * DevoteRequire looks one up.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class ScreenHeroDevote : MonoBehaviour
{
	public int [] heroDevote;
	public string filePath = "levelData/default/HeroDevote";
	
    //---------structuer
	//--------------------------------------
	void Awake () 
	{
		Data.heroDevote = this;
	}//***

    public int DevoteRequire(int count)
    {
        // count is a zero-based index: 0 returns the first child's value, and a count outside the
        // array throws IndexOutOfRangeException.
        return heroDevote[count];
    }
	
	public void HeroDevote()
	{
		XmlData(ref heroDevote, "heroDevote");	
	}//***
	
	//--------------------------------------
	void XmlData(ref int [] mono ,string node)
	{
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadXmlPathAsset(filePath);
		
		XmlNodeList issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(node).ChildNodes;
		mono = new int [issueNodeList.Count];
		int i = 0;
		
		foreach (XmlElement xe in issueNodeList) 
		{
			mono[i] = int.Parse(xe.GetAttribute("devote"));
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
