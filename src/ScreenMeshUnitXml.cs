/*
 * Fills ScreenMeshUnit components from an XML text asset that is loaded through Resources at
 * fliePath. UnitFightFromXml walks the direct children of the given transform, takes an id from
 * each child's name, and passes the child, the root nodes and the id to MeshUnitData. MeshUnitData
 * finds every root element whose id attribute matches. It copies that element's attributes onto
 * the child's ScreenMeshUnit and looks up drop item and weapon components under equip by name. It
 * also turns the boss block and up to ten numbered dataN blocks into values and a UnitFight array.
 * equip must be assigned before the call, or nothing is filled.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnitSpace;

public class ScreenMeshUnitXml : MonoBehaviour {
	/// <summary>
	/// Resources path of the XML, relative to a Resources folder and without the file extension.
	/// </summary>
	public string fliePath = "levelData/level2/MeshUnit";
	public Transform xmlData;
	/// <summary>
	/// Parent of the drop components. Each is found by a fixed prefix plus an attribute value, so
	/// every referenced name must exist, or GetComponent on the null result of Find throws.
	/// </summary>
	public Transform equip;


	
	public void UnitFightFromXml (Transform data) {	
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc = LoadXmlPathAsset(fliePath);
		// If the asset isn't found, LoadXmlPathAsset returns an empty document, DocumentElement is
		// null, and this line throws.
		XmlNodeList rootNodes = xmlDoc.DocumentElement.ChildNodes;
		
		for (int i=0; i<data.childCount; i++){
			Transform child = data.GetChild(i);
			string id = child.name;
			// The id is the name up to the first underscore, so a child named "12_north" gives id
			// "12". A name with no underscore makes IndexOf return -1, and Substring then throws.
			id = id.Substring(0,id.IndexOf('_'));
			MeshUnitData(child,rootNodes,id);
		}
	}
	
	/// <summary>
	/// Applies every root element whose id attribute equals id to the ScreenMeshUnit on child; with
	/// no match, the component is left untouched.
	/// </summary>
	private void MeshUnitData(Transform child,XmlNodeList rootNodes,string id){
		if(!equip){
			Debug.LogError("some data is null");
			return;
		}
		// Created once per call, so when several root elements share the id, each later match's
		// array also holds the entries gathered for earlier matches.
		List<UnitFight>otherList=new List<UnitFight>();
		// Each root node is cast to XmlElement, so an XML comment or text node at that level
		// throws an invalid cast.
		foreach (XmlElement eSkill in rootNodes) {
			if(eSkill.GetAttribute("id") == id){
				// The child must carry a ScreenMeshUnit; without one, cs is null and the
				// assignments below throw.
				ScreenMeshUnit cs = child.GetComponent<ScreenMeshUnit>();
				
				cs.player = int.Parse(eSkill.GetAttribute("player"));
				cs.count = int.Parse(eSkill.GetAttribute("count"));
				
				// Boss and unit drops use the same two prefixes and differ only in the attribute
				// read, so bossItem="2" and unitItem="2" resolve to the same equip child.
				Transform item = equip.Find("物品掉落_"+eSkill.GetAttribute("bossItem"));
				cs.itemBoss = item.GetComponent<ScreenDorpItem>();
				
				item = equip.Find("武器掉落_"+eSkill.GetAttribute("bossWeapon"));
				cs.weaponBoss = item.GetComponent<ScreenDorpWeapon>();
				
				item = equip.Find("物品掉落_"+eSkill.GetAttribute("unitItem"));
				cs.itemMono = item.GetComponent<ScreenDorpItem>();
				
				item = equip.Find("武器掉落_"+eSkill.GetAttribute("unitWeapon"));
				cs.weaponMono = item.GetComponent<ScreenDorpWeapon>();
				
				XmlNodeList nodes = eSkill.ChildNodes;
				foreach (XmlElement childNode in nodes) {
					// A fresh UnitFight for each child element, so values from one block never
					// carry into the next.
					UnitFight unitFight = new UnitFight();
					switch (childNode.Name) {
					// The boss block writes type, level, item and weapon straight onto cs rather
					// than into the list. isHavBoss is set whenever the block has any child node,
					// even one whose name matches none of the cases.
					case "boss":
						foreach (XmlElement node in childNode) {
							switch (node.Name) {
							case "type":
								cs.bossType = int.Parse(node.InnerText);
								break;
							case "level":
								cs.bossLevel = int.Parse(node.InnerText);
								break;
							case "scale":
								unitFight.scale = int.Parse(node.InnerText); 
								break;
							case "item":
								cs.bossItem = int.Parse(node.InnerText);
								break;
							case "weapon":
								cs.bossWeapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							cs.isHavBoss = true;
						}
						break;
					// Each dataN block reads only the tags with its own digit (type0, level0 and
					// so on); a tag with another digit is ignored, and that field stays as a new
					// UnitFight has it. A block with at least one child node is appended, so the
					// array follows the document order of the blocks, not their digits. Element
					// names beyond data9 are skipped.
					case "data0":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type0":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level0":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale0":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item0":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon0":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data1":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type1":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level1":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale1":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item1":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon1":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data2":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type2":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level2":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale2":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item2":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon2":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data3":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type3":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level3":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale3":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item3":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon3":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data4":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type4":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level4":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale4":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item4":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon4":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data5":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type5":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level5":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale5":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item5":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon5":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data6":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type6":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level6":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale6":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item6":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon6":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data7":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type7":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level7":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale7":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item7":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon7":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data8":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type8":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level8":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale8":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item8":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon8":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					case "data9":
						foreach (XmlElement node in childNode.ChildNodes) {
							switch (node.Name) {
							case "type9":
								unitFight.type = int.Parse(node.InnerText);
								break;
							case "level9":
								unitFight.level = int.Parse(node.InnerText);
								break;
							case "scale9":
								unitFight.scale = int.Parse(node.InnerText);
								break;
							case "item9":
								unitFight.item = int.Parse(node.InnerText);
								break;
							case "weapon9":
								unitFight.weapon = int.Parse(node.InnerText);
								break;
							}
						}
						if (childNode.ChildNodes.Count != 0) {
							otherList.Add(unitFight);
						}
						break;
					}
				}
				
				// Copied into an exact-size array: two non-empty blocks give length 2, and none
				// gives length 0.
				cs.unitFight = new UnitFight[otherList.Count];
				otherList.CopyTo(cs.unitFight);
			}
		}
	}
	
	/// <summary>
	/// Reads the TextAsset's bytes through an XmlReader. If the path doesn't resolve to a
	/// TextAsset, the returned document is empty rather than null.
	/// </summary>
	private XmlDocument LoadXmlPathAsset (string filePath){
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset textAsset = Resources.Load(filePath) as TextAsset;
		if(textAsset){
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlReader reader=XmlReader.Create (stream);
			xmlDoc.Load(reader);
		}
		return xmlDoc;
	}
}
