/*
 * Loads the shop's goods lists from the XML at filePath, one GoodInfo array per node, with each
 * entry carrying type, file, level and price. SellItemsXml fills every category. It then builds
 * items from the normals and propertys lists, and weapons from the fourteen weapon categories,
 * through Data.ArrayMerge.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using UnitSpace;

public class ScreenGoods : MonoBehaviour 
{
	public UnitSpace.GoodInfo [] items;
	public UnitSpace.GoodInfo [] weapons;
	
	public UnitSpace.GoodInfo [] normals;
	public UnitSpace.GoodInfo [] propertys;
	
	public UnitSpace.GoodInfo [] axehand;
	public UnitSpace.GoodInfo [] bow;
	public UnitSpace.GoodInfo [] cane;
	public UnitSpace.GoodInfo [] fan;
	public UnitSpace.GoodInfo [] hammer;
	public UnitSpace.GoodInfo [] knife;
	public UnitSpace.GoodInfo [] knifehand;
	public UnitSpace.GoodInfo [] knifestick;
	public UnitSpace.GoodInfo [] lance;
	public UnitSpace.GoodInfo [] spear;
	public UnitSpace.GoodInfo [] stick;
	public UnitSpace.GoodInfo [] twoaxe;
	//----
	public UnitSpace.GoodInfo [] sword;
	public UnitSpace.GoodInfo [] twosword;
	
	public string filePath = "levelData/default/ShopGoods";
	
	//---------structuer
	//--------------------------------------
	void Awake () 
	{
		// Registers this instance as Data.goods so other code can read the lists.
		Data.goods = this;
	}//***
	
	public void SellItemsXml()
	{
		items = new UnitSpace.GoodInfo [0];
		XmlData(ref normals, "normals");
		XmlData(ref propertys, "propertys");
		// items holds only general goods; weapons are kept in their own merged list.
		items = Data.ArrayMerge<UnitSpace.GoodInfo>(normals, propertys);
		
		//---
		XmlData(ref axehand, "axehand");
		XmlData(ref bow, "bow");
		XmlData(ref cane, "cane");
		XmlData(ref fan, "fan");
		XmlData(ref hammer, "hammer");
		XmlData(ref knife, "knife");
		XmlData(ref knifehand, "knifehand");
		XmlData(ref knifestick, "knifestick");
		XmlData(ref lance, "lance");
		XmlData(ref spear, "spear");
		XmlData(ref stick, "stick");
		XmlData(ref twoaxe, "twoaxe");
		XmlData(ref sword, "sword");
		XmlData(ref twosword, "twosword");
		
		// Starts from an empty array so each merge below adds one category; the sequence of calls
		// fixes the category order in weapons.
		weapons = new UnitSpace.GoodInfo [0];
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, axehand);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, bow);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, cane);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, fan);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, hammer);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, knife);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, knifehand);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, knifestick);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, lance);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, spear);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, stick);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, twoaxe);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, sword);
		weapons = Data.ArrayMerge<UnitSpace.GoodInfo>(weapons, twosword);
		
		XmlData(ref propertys, "propertys");
	}//***
	
	/// <summary>
	/// Rebuilds the given array from the children of the named node, replacing whatever it held;
	/// each call loads and parses filePath again.
	/// </summary>
	void XmlData(ref UnitSpace.GoodInfo[] mono ,string node)
	{
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadXmlPathAsset(filePath);
		
		XmlNodeList issueNodeList = xmlDoc.DocumentElement.SelectSingleNode(node).ChildNodes;
		// Sized to the child count, so a node with three children gives a three-entry array.
		mono = new UnitSpace.GoodInfo[issueNodeList.Count];
		int i = 0;
		
		foreach (XmlElement xe in issueNodeList) 
		{
			mono[i] = new UnitSpace.GoodInfo();
			mono[i].type = xe.GetAttribute("type");
			mono[i].file = xe.GetAttribute("file");
			// GetAttribute returns an empty string for a missing attribute and int.Parse throws on
			// it, so level and price must be present and numeric.
			mono[i].level = int.Parse(xe.GetAttribute("level"));
			mono[i].price = int.Parse(xe.GetAttribute("price"));
			
			i++;
		}
	}//***
	
	XmlDocument LoadXmlPathAsset(string path)
	{
		XmlDocument doc = new XmlDocument();
		// A missing resource yields an empty document with no root element.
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
