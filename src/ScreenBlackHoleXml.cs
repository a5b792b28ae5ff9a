/*
 * Fills each child ScreenBlackHole from an XML text asset under Resources. A child's id is the
 * text of its name before the first '_', for example '3' from '3_left'. Each root element whose id
 * attribute equals it sets that hole's player and count, and adds one unitFight entry per
 * non-empty data0 to data9 element. This must run before ScreenBlackHole.BlackHoleBaseData, which
 * sizes the unit slots from count and indexes unitFight.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ScreenBlackHoleXml : MonoBehaviour
{
    public Transform xmlData;
    //路径
    public string fliePath = "levelData/level2/BlackHole";

    //读取XML数据[BlackHole.xml]
    public void UnitFightFromXml(Transform data)
    {
        XmlDocument doc = new XmlDocument();
        // The document comes from LoadXmlPathAsset and has no root element when fliePath names no
        // text asset.
        doc = LoadXmlPathAsset(fliePath);
        // Only the root's direct children are searched for id matches, so hole elements must sit
        // one level under the root.
        XmlNodeList rootNodes = doc.DocumentElement.ChildNodes;
            for (int i = 0; i < data.childCount; i++)
            {
                Transform trans = data.GetChild(i);
                string strtemp = trans.name;
                // Every child of data needs a '_' in its name, because the id is cut at its first
                // position.
                strtemp = strtemp.Substring(0, strtemp.IndexOf('_'));
                MeshUnitData(trans, rootNodes, strtemp);
            }
    }

    void MeshUnitData(Transform child, XmlNodeList rootNodes, string id)
    {
        // Collects entries across the whole scan of root elements. With two elements of the same
        // id, the array built for the second one also holds the first one's entries.
        List<UnitSpace.UnitFight> temps = new List<UnitSpace.UnitFight>();
        foreach (XmlElement rootNode in rootNodes)
        {
            if (rootNode.GetAttribute("id") == id)
            {
                ScreenBlackHole BlackHole = child.GetComponent<ScreenBlackHole>();
                // Both attributes go through int.Parse, so every matching element must hold
                // integers in player and count or parsing throws.
                BlackHole.player = int.Parse(rootNode.GetAttribute("player"));
                BlackHole.count = int.Parse(rootNode.GetAttribute("count"));
                XmlNodeList nodes = rootNode.ChildNodes;
                foreach (XmlElement node in nodes)
                {
                    UnitSpace.UnitFight temp;
                    // A fresh entry is made per child element, so field values never carry over
                    // from one data element to the next.
                    temp = new UnitSpace.UnitFight();
                    // Element names other than data0 to data9 fall through the switch and add
                    // nothing, so a single matching element yields at most ten entries.
                    switch (node.Name)
                    {
                        // Inside dataN only tags ending in the same digit N are read; for example,
                        // a level1 tag inside data0 is ignored.
                        case "data0":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type0":
                                        // type becomes the index into screenUnit.unitType when the
                                        // hole is not in range mode.
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level0":
                                        // level is passed to Unit.UnitCreate for each unit spawned
                                        // from this entry.
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale0":
                                        // scale 50 makes units spawned from this entry 1.5 times
                                        // their normal size.
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item0":
                                        // item and weapon are handed to
                                        // ScreenUnitFrame.DorpBaseData together with the hole's
                                        // drop components.
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon0":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            // ChildNodes counts every child, matching or not, so a dataN holding
                            // only mismatched tags still adds an entry whose fields are left as
                            // new UnitFight() set them.
                            if (node.ChildNodes.Count != 0)
                            {
                                // Entries are appended in document order, not by digit. With data0
                                // empty and data1 filled, data1 becomes unitFight[0], which is
                                // also the index ScreenBlackHoleSkill.fightSkill must use.
                                temps.Add(temp);
                            }
                            break;
                        // data1 mirrors data0 with suffix 1; for example, a data1 holding type1 2
                        // and level1 3 yields type 2 and level 3, leaving the other fields
                        // untouched.
                        case "data1":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type1":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level1":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale1":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item1":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon1":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        // A tag repeated inside one data element overwrites the earlier value, so
                        // of two level2 tags the last one wins.
                        case "data2":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type2":
                                        // InnerText includes any surrounding whitespace, which
                                        // int.Parse accepts around the digits.
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level2":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale2":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item2":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon2":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        case "data3":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type3":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level3":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale3":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item3":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon3":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        // Data elements may appear in any order, such as data4 before data1; the
                        // list still follows their position in the file.
                        case "data4":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type4":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level4":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale4":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item4":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon4":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        // Several elements with the same name, such as two data5 elements, each
                        // add their own entry.
                        case "data5":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type5":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level5":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale5":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item5":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon5":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        case "data6":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type6":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level6":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale6":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item6":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon6":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        case "data7":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type7":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level7":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale7":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item7":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon7":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        case "data8":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type8":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level8":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale8":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item8":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon8":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                        case "data9":
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                switch (item.Name)
                                {
                                    case "type9":
                                        temp.type = int.Parse(item.InnerText);
                                        break;
                                    case "level9":
                                        temp.level = int.Parse(item.InnerText);
                                        break;
                                    case "scale9":
                                        temp.scale = int.Parse(item.InnerText);
                                        break;
                                    case "item9":
                                        temp.item = int.Parse(item.InnerText);
                                        break;
                                    case "weapon9":
                                        temp.weapon = int.Parse(item.InnerText);
                                        break;
                                }
                            }
                            if (node.ChildNodes.Count != 0)
                            {
                                temps.Add(temp);
                            }
                            break;
                    }
                }

                // Replaces the hole's unitFight with a new array. Holes whose id matches no
                // element keep their previous array, player and count.
                BlackHole.unitFight = new UnitSpace.UnitFight[temps.Count];
                temps.CopyTo(BlackHole.unitFight);
            }
        }
    }

    /// <summary>
    /// Returns an XmlDocument with no content when the asset is missing.
    /// </summary>
    XmlDocument LoadXmlPathAsset(string filePath)
    {
        XmlDocument doc = new XmlDocument();
        // Resources.Load takes a path relative to a Resources folder and without a file extension,
        // which is the form fliePath holds.
        TextAsset textAsset = Resources.Load(filePath) as TextAsset;
        if (textAsset)
        {
            // Reads the asset's raw bytes, so XmlReader detects the encoding from the byte order
            // mark or the XML declaration.
            System.IO.MemoryStream stream = new System.IO.MemoryStream(textAsset.bytes);
            XmlReader reader = XmlReader.Create(stream);
            doc.Load(reader);
        }
        return doc;
    }
}
