/*
 * Loads and saves one hero's state for a save slot. Saved values live in PlayerPrefs under keys
 * built by appending the slot key string to the inherited SaveKey prefixes. Static unit and hero
 * definitions come from XML TextAssets in Resources. LoadPlayerData runs the loaders in a fixed
 * order: slot and level ids, the unit XML entry, soul core, bones, parts, skills, items and
 * weapons, most of which attach a component to the grid object held by State. Each Save method
 * mirrors its loader, writing a grid count and parallel arrays that the loader reads back under
 * the same keys, with placeholder values for empty slots so array positions stay aligned.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using UnitSpace;

/// <summary>
/// Holds only static helpers. Deriving from SaveKey lets prefix constants such as weaponGrid or
/// gridsIndex be used unqualified, and every stored key is that prefix followed by the slot key.
/// </summary>
public class SaveHero : SaveKey {

    #region 载入Hero角色数据
    /// <summary>
    /// The key must be an integer string, because int.Parse throws a FormatException otherwise.
    /// Order matters: dataId must be read before LoadUnitDataXml, which picks the XML entry by that
    /// id. LoadPlayerSoulCore must run before LoadUnitSkills, which checks state.soulCore to decide
    /// how to build the skill grid. The caller must set state.filePath beforehand.
    /// </summary>
    public static void LoadPlayerData(State state, string key)                          //加载存储角色数据
    {
        state.saveListId = int.Parse(key);                                                        //将读档选择的key转换为保存数据的ID
        // PlayerPrefs.GetInt returns 0 when the key is absent, so a slot with no stored level id
        // looks up the XML entry whose id is "0".
        state.dataId = PlayerPrefs.GetInt(SaveKey.dataId + key);                                        //关卡ID
        // The boolean result is ignored, so an unmatched id leaves the unit fields as they were.
        LoadUnitDataXml(state, state.filePath);                                                         //读取角色相关数据
        // This always adds a SoulCore, so on this path the soulCore test in LoadUnitSkills is true
        // and skills are rebuilt from the core's grids rather than from saved names.
        LoadPlayerSoulCore(state, key);                                                                 //读取战魂基石数据
        LoadPlayerBones(state, key);                                                                    //读取骨骼数据
        // LoadPlayerParts passes state.saveListId, set at the top of this method, on to
        // InitPrefabList.
        LoadPlayerParts(state, key);                                                                    //读取部件[medal]数据
        LoadUnitSkills(state, key);                                                                     //读取技能数据
        LoadUnitItems(state, key);                                                                      //读取道具数据
        LoadUnitWeapons(state, key);                                                                    //读取武器数据
        LoadPlayerOthers(state, key);
    }
    #endregion

    public static void LoadPlayerOthers(State state, string key)                                         //载入非必要数据
    {
    }

    /// <summary>
    /// A stored count of 0, or no count at all, returns before any component is added and leaves
    /// state.weaponOnGrid untouched. Otherwise a WeaponOnGrid is attached and given the four
    /// parallel arrays written by SaveUnitWeapon.
    /// </summary>
    public static void LoadUnitWeapons(State state, string key) {
        int weaponGridNum = PlayerPrefs.GetInt(weaponGrid + key);
        if (weaponGridNum == 0) { return; }

        state.weaponOnGrid = state.gridScript.gameObject.AddComponent<WeaponOnGrid>();
        int[] time = PlayerPrefsA.GetIntArray(weaponTime + key);//读取技能使用时间部分
        int[] parms = PlayerPrefsA.GetIntArray(weaponParms + key);
        string[] weaponName = PlayerPrefsA.GetStringArray(weaponList + key);
        string[] weaponAdds = PlayerPrefsA.GetStringArray(SaveKey.weaponAdds + key);

        // The argument order here is count, times, parms, names, adds. ItemSkillInfos takes names
        // before parms and time, so the two call shapes are not interchangeable.
        state.weaponOnGrid.WeaponSkillInfos(weaponGridNum, time, parms, weaponName, weaponAdds);
    }

    /// <summary>
    /// Writes the weapon grid as arrays indexed by slot. An occupied slot stores its object name,
    /// use time and parms. An empty slot stores "null" as name and adds and leaves time and parms
    /// at 0. Without a WeaponOnGrid nothing is written, so earlier values under these keys remain.
    /// </summary>
    public static void SaveUnitWeapon(State state, string key) {
        if (!state.weaponOnGrid) return;
        int weaponGridNum = state.weaponOnGrid.skillInfos.Length;
        // The count goes out first. The loader reads it to decide whether to read the arrays at
        // all, so a count of 0 makes the arrays irrelevant.
        PlayerPrefs.SetInt(weaponGrid + key, weaponGridNum);

        SkillInfo info;
        int[] time = new int[weaponGridNum];
        int[] parms = new int[weaponGridNum];
        string[] weaponName = new string[weaponGridNum];
        string[] weaponAdds = new string[weaponGridNum];
        for (int i = 0; i < weaponGridNum; i++) {
            // This uses Unity's object truthiness, so a destroyed SkillInfo is treated like an
            // empty slot.
            if (state.weaponOnGrid.skillInfos[i]) {
                info = state.weaponOnGrid.skillInfos[i];
                parms[i] = info.parms;
                time[i] = info.useTime;
                weaponName[i] = info.gameObject.name;
                // Adds strings of four characters or fewer are not stored and the entry stays
                // null. For example, "abcde" (length 5) is kept and "abcd" is dropped.
                if (info.adds.Length > 4) {
                    weaponAdds[i] = info.adds;
                }
            } else {
                // The literal text "null" marks an empty slot, so array positions still line up
                // with grid positions on load.
                weaponName[i] = "null";
                weaponAdds[i] = "null";
            }
        }
        PlayerPrefsA.SetIntArray(weaponTime + key, time);
        PlayerPrefsA.SetIntArray(weaponParms + key, parms);
        PlayerPrefsA.SetStringArray(weaponList + key, weaponName);
        PlayerPrefsA.SetStringArray(SaveKey.weaponAdds + key, weaponAdds);
    }

    /// <summary>
    /// Follows the weapon loader's pattern: a 0 or absent count skips everything; otherwise an
    /// ItemOnGrid is attached and given the arrays saved by SaveUnitItems.
    /// </summary>
    public static void LoadUnitItems(State state, string key) {
        int itemGridNum = PlayerPrefs.GetInt(itemGrid + key);
        if (itemGridNum == 0) { return; }

        state.itemOnGrid = state.gridScript.gameObject.AddComponent<ItemOnGrid>();
        int[] time = PlayerPrefsA.GetIntArray(itemTime + key);                        //读取技能使用时间部分
        int[] parms = PlayerPrefsA.GetIntArray(itemParms + key);
        string[] itemName = PlayerPrefsA.GetStringArray(itemList + key);
        string[] itemAdds = PlayerPrefsA.GetStringArray(SaveKey.itemAdds + key);

        state.itemOnGrid.ItemSkillInfos(itemGridNum, itemName, parms, time, itemAdds);
    }

    #region 保存道具数据
    /// <summary>
    /// Mirrors SaveUnitWeapon for the item grid, writing name, parms, use time and adds per slot.
    /// Empty slots get "null" for name and adds and 0 for the numbers.
    /// </summary>
    public static void SaveUnitItems(State state, string key) {
        if (!state.itemOnGrid) return;
        int itemGridNum = state.itemOnGrid.skillInfos.Length;                        //技能格子个数
        PlayerPrefs.SetInt(itemGrid + key, itemGridNum);                              //保存格子技能个数

        SkillInfo info;
        string[] itemName = new string[itemGridNum];                                //保存道具函数名数组
        int[] parms = new int[itemGridNum];
        int[] time = new int[itemGridNum];
        string[] itemAdds = new string[itemGridNum];
        for (int i = 0; i < itemGridNum; i++) {
            if (state.itemOnGrid.skillInfos[i]) {
                info = state.itemOnGrid.skillInfos[i];
                time[i] = info.useTime;
                parms[i] = info.parms;
                itemName[i] = info.gameObject.name;
                // As with weapons, adds of length 4 or less leave this entry null.
                if (info.adds.Length > 4) {
                    itemAdds[i] = info.adds;
                }
            } else {
                itemName[i] = "null";
                itemAdds[i] = "null";
            }
        }
        PlayerPrefsA.SetStringArray(itemList + key, itemName);
        PlayerPrefsA.SetIntArray(itemParms + key, parms);
        PlayerPrefsA.SetIntArray(itemTime + key, time);
        PlayerPrefsA.SetStringArray(SaveKey.itemAdds + key, itemAdds);
    }
    #endregion

    /// <summary>
    /// Skills come from one of two sources. With no SoulCore, the saved names and levels are passed
    /// straight in. With a SoulCore, the grid is built from the count and the core's gridsIndex,
    /// and the saved name and level arrays are not read.
    /// </summary>
    public static void LoadUnitSkills(State state, string key) {
        int skillGridNum = PlayerPrefs.GetInt(skillGrid + key);
        if (skillGridNum == 0) return;

        state.skillOnGrid = state.gridScript.gameObject.AddComponent<SkillOnGrid>();
        if (!state.soulCore) {
            string[] name = PlayerPrefsA.GetStringArray(skillList + key);
            int[] parms = PlayerPrefsA.GetIntArray(skillLevel + key);
            state.skillOnGrid.SkillSkillInfos(name, parms);
        }
        else {
            state.skillOnGrid.SoulSkillInfos(skillGridNum, state.soulCore.gridsIndex);
        }
    }

    #region 保存技能数据
    /// <summary>
    /// Writes one name and one parms value per skill slot; an empty slot gets the name "null" and
    /// level 0. Only names and levels are stored, whereas items and weapons also keep use time and
    /// adds.
    /// </summary>
    public static void SaveUnitSkills(State state, string key) {
        if (!state.skillOnGrid) return;
        int skillGridNum = state.skillOnGrid.skillInfos.Length;                        //技能格子个数
        PlayerPrefs.SetInt(skillGrid + key, skillGridNum);                              //保存格子技能个数

        SkillInfo info;
        int[] levelPos = new int[skillGridNum];                                     //保存技能等级数组
        string[] skillName = new string[skillGridNum];                                 //保存技能函数名数组
        for (int i = 0; i < skillGridNum; i++) {
            if (state.skillOnGrid.skillInfos[i]) {
                info = state.skillOnGrid.skillInfos[i];
                skillName[i] = info.gameObject.name;
                // The skill's parms value is saved under the skillLevel key and read back as the
                // level array.
                levelPos[i] = info.parms;
            } else {
                skillName[i] = "null";
            }
        }
        PlayerPrefsA.SetStringArray(skillList + key, skillName);
        PlayerPrefsA.SetIntArray(skillLevel + key, levelPos);
    }
    #endregion

    #region 保存战魂基石数据
    /// <summary>
    /// Writes each SoulCore field under its own key. The keys match those LoadPlayerSoulCore reads,
    /// so a field added here must also be read there. Nothing is written when there is no SoulCore.
    /// </summary>
    public static void SavePlayerSoulCore(State state, string key)                      //保存战魂基石数据
    {
        if (!state.soulCore) return;
        PlayerPrefs.SetInt(heroId + key, state.soulCore.heroId);
        // The Major enum is stored as its int value and cast back on load.
        PlayerPrefs.SetInt(major + key, (int)state.soulCore.major);
        PlayerPrefs.SetInt(changeCool + key, state.soulCore.changeCool);

        PlayerPrefs.SetInt(mainActive + key, state.soulCore.mainActive);
        PlayerPrefs.SetInt(mainStudy + key, state.soulCore.mainStudy);
        PlayerPrefs.SetInt(mainParms + key, state.soulCore.mainParms);
        PlayerPrefs.SetInt(mainRequire + key, state.soulCore.mainRequire);

        PlayerPrefsA.SetIntArray(gridsIndex + key, state.soulCore.gridsIndex);
        PlayerPrefsA.SetIntArray(soulsActive + key, state.soulCore.soulsActive);
        PlayerPrefsA.SetIntArray(soulsStudy + key, state.soulCore.soulsStudy);
        PlayerPrefsA.SetIntArray(soulsParms + key, state.soulCore.soulsParms);
        PlayerPrefsA.SetIntArray(soulsRequire + key, state.soulCore.soulsRequire);

        PlayerPrefsA.SetIntArray(assign + key, state.soulCore.assign);

        PlayerPrefs.SetInt(level + key, state.soulCore.level);

        PlayerPrefs.SetInt(heroxp + key, state.soulCore.XP);
        PlayerPrefs.SetInt(levelCount + key, state.soulCore.levelCount);

        PlayerPrefs.SetInt(skillXp + key, state.soulCore.skillXp);
        PlayerPrefs.SetInt(skillCount + key, state.soulCore.skillCount);
        PlayerPrefs.SetInt(skillSkilled + key, state.soulCore.skillSkilled);
    }

    #endregion

    #region 载入战魂基石数据
    /// <summary>
    /// Attaches a new SoulCore and sets heroId first, because LoadHeroDataXml matches the hero
    /// entry by it. It then fills the static definition from XML and overwrites it with saved
    /// fields. The three SoulCore calls at the end run only after every saved field is in place.
    /// </summary>
    public static void LoadPlayerSoulCore(State state, string key)                      //载入战魂基石数据
    {
        state.soulCore = state.gridScript.AddComponent<SoulCore>();
        state.soulCore.heroId = PlayerPrefs.GetInt(heroId + key);
        // The XML fill includes gridsIndex, but the saved gridsIndex read on the next line
        // replaces it. The boolean result is ignored, so an unknown heroId leaves the XML-derived
        // fields unchanged.
        LoadHeroDataXml(state.soulCore);
        //读取战核数据
        state.soulCore.gridsIndex = PlayerPrefsA.GetIntArray(gridsIndex + key);
        //读取核心主灵数据
        state.soulCore.mainActive = PlayerPrefs.GetInt(mainActive + key);
        state.soulCore.mainStudy = PlayerPrefs.GetInt(mainStudy + key);
        state.soulCore.mainParms = PlayerPrefs.GetInt(mainParms + key);
        state.soulCore.mainRequire = PlayerPrefs.GetInt(mainRequire + key);
        //读取副灵数据
        state.soulCore.soulsActive = PlayerPrefsA.GetIntArray(soulsActive + key);
        state.soulCore.soulsStudy = PlayerPrefsA.GetIntArray(soulsStudy + key);
        state.soulCore.soulsParms = PlayerPrefsA.GetIntArray(soulsParms + key);
        state.soulCore.soulsRequire = PlayerPrefsA.GetIntArray(soulsRequire + key);
        //读取已分配的属性点数据
        state.soulCore.major = (Major)PlayerPrefs.GetInt(major + key);
        state.soulCore.changeCool = PlayerPrefs.GetInt(changeCool + key);
        state.soulCore.level = PlayerPrefs.GetInt(level + key);
        state.soulCore.assign = PlayerPrefsA.GetIntArray(assign + key);

        state.soulCore.XP = PlayerPrefs.GetInt(heroxp + key);
        state.soulCore.levelCount = PlayerPrefs.GetInt(levelCount + key);
        state.soulCore.skillXp = PlayerPrefs.GetInt(skillXp + key);
        state.soulCore.skillCount = PlayerPrefs.GetInt(skillCount + key);
        state.soulCore.skillSkilled = PlayerPrefs.GetInt(skillSkilled + key);

        // These run after all reads so they see the restored values; SoulPropertyAll also receives
        // the State.
        state.soulCore.SoulCoreBase();
        state.soulCore.SoulCoreSkill();
        state.soulCore.SoulPropertyAll(state);

    }
    #endregion

    #region 载入武装配件数据
    /// <summary>
    /// Any existing PartsOnGrid is destroyed before a fresh one is added. Unity defers Destroy to
    /// the end of the frame, so both components exist briefly. The three arrays come from
    /// SavePlayerParts, where -1 type and index mark empty slots.
    /// </summary>
    public static void LoadPlayerParts(State state, string key)                         //载入武装配件
    {
        if (state.partsOnGrid)
           GameObject.Destroy(state.partsOnGrid);

        state.partsOnGrid = state.gridScript.AddComponent<PartsOnGrid>();
        state.partsOnGrid.partType = PlayerPrefsA.GetIntArray(partType + key);
        state.partsOnGrid.partIndex = PlayerPrefsA.GetIntArray(partIndex + key);
        state.partsOnGrid.partAdds = PlayerPrefsA.GetStringArray(partAdds + key);
        state.partsOnGrid.InitPrefabList(state.saveListId);
    }
    #endregion
    #region 保存武装配件数据
    /// <summary>
    /// Arrays are sized by Data.partGrid and filled by walking partsList. An occupied slot writes
    /// its SkillInfo part type, id and adds; an empty slot writes -1, -1 and an empty string.
    /// </summary>
    public static void SavePlayerParts(State state, string key)                         //保存武装配件
    {
        if (!state.partsOnGrid) return;
        int partNum = Data.partGrid;                                                        //读取单位拥有的部件数量
        int[] partType = new int[partNum];                                                  //读取单位部件的类型数组
        int[] partIndex = new int[partNum];                                                  //读取单位部件的编号数组
        string[] partAdds = new string[partNum];                                            //读取单位自己编辑的文本的数组

        //部件数据保存
        for (int i = 0; i < state.partsOnGrid.partsList.Length; i++) {
            if (state.partsOnGrid.partsList[i]) {
                SkillInfo info = state.partsOnGrid.partsList[i].GetComponent<SkillInfo>();
                // PartType is stored as its int value.
                partType[i] = (int)info.partType;
                partIndex[i] = info.partId;
                partAdds[i] = info.adds;
            } else {
                partType[i] = -1;
                partIndex[i] = -1;
                partAdds[i] = string.Empty;
            }
        }
        PlayerPrefsA.SetIntArray(SaveKey.partType + key, partType);
        PlayerPrefsA.SetIntArray(SaveKey.partIndex + key, partIndex);
        PlayerPrefsA.SetStringArray(SaveKey.partAdds + key, partAdds);
    }
    #endregion

    #region 保存骨骼部件数据
    /// <summary>
    /// Bone slots are fixed at 14. Bones are written in the order of state.bonesOnGrid.bones, so
    /// position c is the bone's index, which LoadPlayerBones turns into its PartType. Adds of four
    /// characters or fewer become an empty string here rather than null.
    /// </summary>
    public static void SavePlayerBones(State state, string key)                         //保存骨骼部件数据
    {
        if (state.bonesOnGrid) {
            int[] bonesIndex = new int[14];
            string[] bonesAdds = new string[14];
            int c = 0;
            foreach (GameObject bone in state.bonesOnGrid.bones) {
                SkillInfo info = bone.GetComponent<SkillInfo>();
                bonesIndex[c] = info.partId;
                if (info.adds.Length > 4) {
                    bonesAdds[c] = info.adds;
                } else {
                    bonesAdds[c] = string.Empty;
                }
                c++;
            }
            PlayerPrefsA.SetIntArray(SaveKey.boneIndex + key, bonesIndex);
            PlayerPrefsA.SetStringArray(SaveKey.boneAdds + key, bonesAdds);
        }
    }
    #endregion
    #region 读取骨骼部件数据
    /// <summary>
    /// Rebuilds all 14 bones from saved data. Slot i gets PartType i, the saved id and adds, and a
    /// new instance of the prefab part/partItem placed at the grid position and parented to the
    /// grid. The saved arrays are read at indexes 0 to 13, so they must hold at least 14 entries.
    /// The PartsModel array built alongside ends up in state.partsModel.
    /// </summary>
    public static void LoadPlayerBones(State state, string key)                          //读取骨骼部件数据
    {
        PartsModel[] boneData = new PartsModel[14];

        int[] bonesIndex = PlayerPrefsA.GetIntArray(SaveKey.boneIndex + key);                           //bone装备
        string[] bonesAdds = PlayerPrefsA.GetStringArray(SaveKey.boneAdds + key);

        state.bonesOnGrid = state.gridScript.AddComponent<BonesOnGrid>();
        // The prefab is loaded once and instantiated 14 times in the loop.
        UnityEngine.Object obj = Resources.Load("part/partItem");
        state.bonesOnGrid.bones = new GameObject[14];
        Vector3 gridPos = state.gridScript.transform.position;
        for (int i = 0; i < 14; i++) {
            boneData[i] = new PartsModel();
            boneData[i].boneType = (PartType)i;
            boneData[i].partId = bonesIndex[i];
            boneData[i].saveKey = bonesAdds[i];

            GameObject bone = (GameObject)UnityEngine.Object.Instantiate(obj, gridPos, Quaternion.identity);
            state.bonesOnGrid.bones[i] = bone;
            // Names run bone0 to bone13, matching the slot index.
            bone.name = "bone" + i.ToString();
            bone.transform.parent = state.gridScript.transform;

            SkillInfo boneInfo = bone.GetComponent<SkillInfo>();
            // isNoModel is set to true on every rebuilt bone.
            boneInfo.isNoModel = true;
            boneInfo.adds = boneData[i].saveKey;
            boneInfo.partType = boneData[i].boneType;
            boneInfo.partId = boneData[i].partId;
            // Only bones whose adds are longer than four characters get an AddBoneToGrid, pointed
            // at the unit's GameObject. A bone saved with empty adds by SavePlayerBones gets none.
            if (boneInfo.adds.Length > 4)
            {
                AddBoneToGrid addBone = bone.AddComponent<AddBoneToGrid>();
                addBone.unit = state.gameObject;
            }
        }
        state.partsModel = boneData;
    }

    #endregion

    #region  读取Hero数据
    /// <summary>
    /// Opens Resources xmlFile/HeroCore, finds the first root child whose id attribute equals
    /// heroId as text, and copies each recognised child element into the SoulCore. It returns true
    /// on a match and false when no entry has that id; unknown child names are ignored. foreach
    /// casts every root child and every child of the match to XmlElement, so an XML comment node
    /// there throws InvalidCastException.
    /// </summary>
    public static bool LoadHeroDataXml(SoulCore soulCore) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LoadXmlTextAsset("HeroCore");

        // If the asset is missing, LoadXmlTextAsset returns an empty document, DocumentElement is
        // null, and this line throws NullReferenceException.
        XmlNodeList btn1NodeList = xmlDoc.DocumentElement.ChildNodes;
        foreach (XmlElement node in btn1NodeList) {
            string name = node.GetAttribute("id");
            // Ids are compared as strings, so an attribute of "007" does not match heroId 7.
            if (name == soulCore.heroId.ToString()) {
                XmlNodeList itemNode = node.ChildNodes;
                foreach (XmlElement descNode in itemNode) {
                    switch (descNode.Name) {
                        case "career":
                            // Enum.Parse with this overload is case sensitive, so the text must
                            // match a Career member name exactly.
                            soulCore.career = (Career)Enum.Parse(typeof(Career), descNode.InnerText);
                            break;
                        case "model":
                            soulCore.model = int.Parse(descNode.InnerText);
                            break;
                        case "weapon":
                            // Pipe-separated text such as "a|b" becomes a string array; pieces are
                            // not trimmed.
                            soulCore.weapon = descNode.InnerText.Split('|');
                            break;
                        case "minLevel":
                            soulCore.minLevel = int.Parse(descNode.InnerText);
                            break;
                        case "maxLevel":
                            soulCore.maxLevel = int.Parse(descNode.InnerText);
                            break;
                        case "mainName":
                            soulCore.mainName = descNode.InnerText;
                            break;
                        // This label is the inherited SaveKey constant, so the element name must
                        // equal that constant's value. Its text is a pipe-separated int list
                        // parsed by StringToInt.
                        case gridsIndex:
                            soulCore.gridsIndex = StringToInt(descNode.InnerText);
                            break;
                        case "soulsName":
                            soulCore.soulsName = descNode.InnerText.Split('|');
                            break;
                        case "minSoulEnergy":
                            // float.Parse uses the invariant culture, so the XML values use a dot
                            // as the decimal separator.
                            soulCore.minSoulEnergy = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxSoulEnergy":
                            soulCore.maxSoulEnergy = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minForce":
                            soulCore.minForce = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxForce":
                            soulCore.maxForce = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minAgility":
                            soulCore.minAgility = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxAgility":
                            soulCore.maxAgility = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minAnger":
                            soulCore.minAnger = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxAnger":
                            soulCore.maxAnger = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minCommand":
                            soulCore.minCommand = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxCommand":
                            soulCore.maxCommand = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minIntellect":
                            soulCore.minIntellect = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxIntellect":
                            soulCore.maxIntellect = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minPolitics":
                            soulCore.minPolitics = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxPolitics":
                            soulCore.maxPolitics = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        // The ActiveMind elements fill the Strategy fields.
                        case "minActiveMind":
                            soulCore.minStrategy = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxActiveMind":
                            soulCore.maxStrategy = float.Parse(descNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        default:
                            break;
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Splits on '|' and parses each piece, so "3|0|12" gives {3, 0, 12}. An empty string splits
    /// into one empty piece, and int.Parse throws FormatException. int.Parse here uses the current
    /// culture.
    /// </summary>
    public static int[] StringToInt(string str) {
        string[] numStr = str.Split('|');
        int[] strParma = new int[numStr.Length];
        int i = 0;
        foreach (string item in numStr) {
            strParma[i] = int.Parse(item);
            i++;
        }
        return strParma;
    }

    /// <summary>
    /// Uses the same split as StringToInt but parses floats with the invariant culture, so
    /// "1.5|0.25" gives {1.5f, 0.25f}. A dot is expected as the decimal separator.
    /// </summary>
    public static float[] SoulCoreGrow(string str) {
        string[] strs = str.Split('|');
        float[] grows = new float[strs.Length];
        int i = 0;
        foreach (string item in strs) {
            grows[i] = float.Parse(item, CultureInfo.InvariantCulture);
            i++;
        }
        return grows;
    }
    #endregion

    #region  读取UnitXML数据的方法
    /// <summary>
    /// Loads the XML at Resources path filePath, finds the first root child whose id equals
    /// state.dataId as text, and fills State from its children. isAuto chooses the reduced parser,
    /// which skips the state, fight and special elements. Returns false when no entry matches,
    /// leaving State unchanged.
    /// </summary>
    public static bool LoadUnitDataXml(State state, string filePath) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LoadXmlPathAsset(filePath);                                    //获取xmlDoc文档
        XmlNodeList btn1NodeList = xmlDoc.DocumentElement.ChildNodes;    //xmlDoc的主元素的子元素数组

        foreach (XmlElement node in btn1NodeList)                                   //获取子元素数组中的每个元素
        {
            string name = node.GetAttribute("id");                              //判断 节点名
            // Ids are compared as strings, so an attribute of "007" does not match dataId 7.
            if (name == state.dataId.ToString()) {
                // isAuto is tested before parsing. The base element sets isAuto again, but the
                // parser for this entry is already chosen.
                if (!state.isAuto) {
                    FightDataIsXML(state, node.ChildNodes);
                } else {
                    FightDataIsAuto(state, node.ChildNodes);
                }
                return true;
            }
        }
        return false;
    }
    #endregion
    /// <summary>
    /// Handles base, model, player, damage, attack and weapon children; other element names are
    /// ignored, so HP, AP, MP and combat stats are not set from XML on this path. GetAttribute
    /// returns an empty string for a missing attribute, and int.Parse, float.Parse, bool.Parse and
    /// Enum.Parse then throw.
    /// </summary>
    private static void FightDataIsAuto(State state, XmlNodeList eNodes) {

        foreach (XmlElement descNode in eNodes) {                            //获取节点名下的子节点
            switch (descNode.Name) {
                case "base":                                                //基本属性
                    state.level = int.Parse(descNode.GetAttribute(level));
                    state.action = descNode.GetAttribute("action");
                    state.isAuto = bool.Parse(descNode.GetAttribute("isAuto"));
                    state.raceType = (RaceType)Enum.Parse(typeof(RaceType), descNode.GetAttribute("raceType"));
                    state.unitType = (UnitType)Enum.Parse(typeof(UnitType), descNode.GetAttribute("unitType"));
                    break;

                case "model":                                               //模型
                    // modelSize is scaled by 0.1: a modelSize of 10 gives a uniform scale of 1,
                    // and 15 gives 1.5.
                    state.transform.localScale = Vector3.one* float.Parse(descNode.GetAttribute("modelSize"), CultureInfo.InvariantCulture) *0.1f;
                    state.modelType = (ModelType)Enum.Parse(typeof(ModelType), descNode.GetAttribute("modelType"));

                    // Humanoid models read a numeric partId, generic and unaction read a
                    // modelName, and any other ModelType reads neither.
                    switch (state.modelType) {
                        case ModelType.humanoid:
                            state.partId = int.Parse(descNode.GetAttribute("partId"));
                            break;
                        case ModelType.generic:
                            state.modelName = descNode.GetAttribute("modelName");
                            break;
                        case ModelType.unaction:
                            state.modelName = descNode.GetAttribute("modelName");
                            break;
                    }
                    break;

                case "player":                                              //为可操作玩家时获取值
                    state.ctrlType = (CtrlType)Enum.Parse(typeof(CtrlType), descNode.GetAttribute("ctrlType"));
                    state.IsActive = bool.Parse(descNode.GetAttribute("IsActive"));
                    state.xp = int.Parse(descNode.GetAttribute("xpValue"));
                    state.gold = int.Parse(descNode.GetAttribute("reward"));
                    break;

                case "damage":                                          //伤害类型
                    state.IsNoAtk = bool.Parse(descNode.GetAttribute("noAtk"));
                    state.isRemote = bool.Parse(descNode.GetAttribute("isRemote"));
                    // The missile object is created only once per State. If it already exists, the
                    // missile, misSpd and misRate attributes are not read, so state.misSpd and
                    // state.misRate keep their earlier values.
                    if (!state.missileDefault)                            //弹药文件是否创建
                    {
                        state.missileDefault = new GameObject("missileDefault", typeof(Missile));
                        Missile misT = state.missileDefault.GetComponent<Missile>();
                        misT.misName = descNode.GetAttribute("missile");
                        state.misSpd = float.Parse(descNode.GetAttribute("misSpd"), CultureInfo.InvariantCulture);
                        state.misRate = float.Parse(descNode.GetAttribute("misRate"), CultureInfo.InvariantCulture);
                        misT.misSpd = state.misSpd;
                        misT.misRate = state.misRate;
                        state.missileDefault.transform.parent = state.transform;
                    }
                    break;

                case "attack":                                              //攻击范围类型
                    state.atkRange = float.Parse(descNode.GetAttribute("atkRange"), CultureInfo.InvariantCulture);
                    // damRange goes through UnitBase.DamageRangeBase rather than a direct field
                    // write.
                    UnitBase.DamageRangeBase(state, float.Parse(descNode.GetAttribute("damRange"), CultureInfo.InvariantCulture));
                    state.buffer = float.Parse(descNode.GetAttribute("buffer"), CultureInfo.InvariantCulture);
                    state.damPoint = float.Parse(descNode.GetAttribute("damPoint"), CultureInfo.InvariantCulture);
                    state.diceNum = int.Parse(descNode.GetAttribute("diceNum"));
                    // The attribute is named diceSide while the field is diceSides.
                    state.diceSides = int.Parse(descNode.GetAttribute("diceSide"));
                    break;

                case "weapon":                                             //是否携带武器
                    // Always builds three WeaponBone entries. An absent bone or model attribute
                    // becomes an empty string rather than null.
                    state.weaponBone = new WeaponBone[3];
                    state.weaponBone[0] = new WeaponBone();
                    state.weaponBone[0].bone = descNode.GetAttribute("bone1");
                    state.weaponBone[0].model = descNode.GetAttribute("model1");

                    state.weaponBone[1] = new WeaponBone();
                    state.weaponBone[1].bone = descNode.GetAttribute("bone2");
                    state.weaponBone[1].model = descNode.GetAttribute("model2");

                    state.weaponBone[2] = new WeaponBone();
                    state.weaponBone[2].bone = descNode.GetAttribute("bone3");
                    state.weaponBone[2].model = descNode.GetAttribute("model3");
                    break;

            }
        }
    }

    /// <summary>
    /// Handles the shared element names the same way as FightDataIsAuto, plus state, fight and
    /// special, whose values pass through UnitBase setters. A change to a shared case has to be
    /// made in both methods.
    /// </summary>
    private static void FightDataIsXML(State state, XmlNodeList eNodes) {
        foreach (XmlElement descNode in eNodes)                            //获取节点名下的子节点
        {
            switch (descNode.Name) {
                case "base":                                                //基本属性
                    state.level = int.Parse(descNode.GetAttribute(level));
                    state.action = descNode.GetAttribute("action");
                    state.isAuto = bool.Parse(descNode.GetAttribute("isAuto"));
                    state.raceType = (RaceType)Enum.Parse(typeof(RaceType), descNode.GetAttribute("raceType"));
                    state.unitType = (UnitType)Enum.Parse(typeof(UnitType), descNode.GetAttribute("unitType"));
                    break;

                case "model":                                               //模型
                    state.transform.localScale = Vector3.one * float.Parse(descNode.GetAttribute("modelSize"), CultureInfo.InvariantCulture) * 0.1f;
                    state.modelType = (ModelType)Enum.Parse(typeof(ModelType), descNode.GetAttribute("modelType"));

                    switch (state.modelType) {
                        case ModelType.humanoid:
                            state.partId = int.Parse(descNode.GetAttribute("partId"));
                            break;
                        case ModelType.generic:
                            state.modelName = descNode.GetAttribute("modelName");
                            break;
                        case ModelType.unaction:
                            state.modelName = descNode.GetAttribute("modelName");
                            break;
                    }
                    break;

                case "player":                                              //为可操作玩家时获取值
                    state.ctrlType = (CtrlType)Enum.Parse(typeof(CtrlType), descNode.GetAttribute("ctrlType"));
                    state.IsActive = bool.Parse(descNode.GetAttribute("IsActive"));
                    state.xp = int.Parse(descNode.GetAttribute("xpValue"));
                    state.gold = int.Parse(descNode.GetAttribute("reward"));
                    break;

                case "damage":                                          //伤害类型
                    state.IsNoAtk = bool.Parse(descNode.GetAttribute("noAtk"));
                    state.isRemote = bool.Parse(descNode.GetAttribute("isRemote"));
                    if (!state.missileDefault)                            //弹药文件是否创建
                    {
                        state.missileDefault = new GameObject("missileDefault", typeof(Missile));
                        Missile misT = state.missileDefault.GetComponent<Missile>();
                        misT.misName = descNode.GetAttribute("missile");
                        state.misSpd = float.Parse(descNode.GetAttribute("misSpd"), CultureInfo.InvariantCulture);
                        state.misRate = float.Parse(descNode.GetAttribute("misRate"), CultureInfo.InvariantCulture);
                        misT.misSpd = state.misSpd;
                        misT.misRate = state.misRate;
                        state.missileDefault.transform.parent = state.transform;
                    }
                    break;

                case "attack":                                              //攻击范围类型
                    state.atkRange = float.Parse(descNode.GetAttribute("atkRange"), CultureInfo.InvariantCulture);
                    UnitBase.DamageRangeBase(state, float.Parse(descNode.GetAttribute("damRange"), CultureInfo.InvariantCulture));
                    state.buffer = float.Parse(descNode.GetAttribute("buffer"), CultureInfo.InvariantCulture);
                    state.damPoint = float.Parse(descNode.GetAttribute("damPoint"), CultureInfo.InvariantCulture);
                    state.diceNum = int.Parse(descNode.GetAttribute("diceNum"));
                    state.diceSides = int.Parse(descNode.GetAttribute("diceSide"));
                    break;

                case "weapon":                                             //是否携带武器
                    state.weaponBone = new WeaponBone[3];
                    state.weaponBone[0] = new WeaponBone();
                    state.weaponBone[0].bone = descNode.GetAttribute("bone1");
                    state.weaponBone[0].model = descNode.GetAttribute("model1");

                    state.weaponBone[1] = new WeaponBone();
                    state.weaponBone[1].bone = descNode.GetAttribute("bone2");
                    state.weaponBone[1].model = descNode.GetAttribute("model2");

                    state.weaponBone[2] = new WeaponBone();
                    state.weaponBone[2].bone = descNode.GetAttribute("bone3");
                    state.weaponBone[2].model = descNode.GetAttribute("model3");
                    break;
                case "state":                                              //角色生命状态
                    // Each value is parsed with the invariant culture and handed to a UnitBase
                    // base-value setter; for example, Hp="120.5" becomes 120.5f.
                    UnitBase.HPMaxBase(state, float.Parse(descNode.GetAttribute("Hp"), CultureInfo.InvariantCulture));
                    UnitBase.HPRestoreBase(state, float.Parse(descNode.GetAttribute("HpRestore"), CultureInfo.InvariantCulture));
                    UnitBase.APMaxBase(state, float.Parse(descNode.GetAttribute("Ap"), CultureInfo.InvariantCulture));
                    UnitBase.APRestoreBase(state, float.Parse(descNode.GetAttribute("ApRestore"), CultureInfo.InvariantCulture));
                    UnitBase.MPMaxBase(state, float.Parse(descNode.GetAttribute("Mp"), CultureInfo.InvariantCulture));
                    UnitBase.MPRestoreBase(state, float.Parse(descNode.GetAttribute("MpRestore"), CultureInfo.InvariantCulture));
                    break;
                case "fight":                                               //角色战斗状态
                    // atkType must name a DamageType member exactly, with matching case.
                    state.attackType = (DamageType)Enum.Parse(typeof(DamageType), descNode.GetAttribute("atkType"));
                    UnitBase.AttackBase(state, float.Parse(descNode.GetAttribute("atk"), CultureInfo.InvariantCulture));
                    UnitBase.AttackSpeedBase(state, float.Parse(descNode.GetAttribute("atkSpd"), CultureInfo.InvariantCulture));
                    UnitBase.DefenseBase(state, float.Parse(descNode.GetAttribute("def"), CultureInfo.InvariantCulture));
                    UnitBase.MoveSpeedBase(state, float.Parse(descNode.GetAttribute("movSpd"), CultureInfo.InvariantCulture));
                    UnitBase.MagicDefenseBase(state, float.Parse(descNode.GetAttribute("magicDef"), CultureInfo.InvariantCulture));
                    break;
                case "special":                                             //角色特殊状态
                    UnitBase.KnockBase(state, float.Parse(descNode.GetAttribute("knock"), CultureInfo.InvariantCulture));
                    UnitBase.KnockPowerBase(state, float.Parse(descNode.GetAttribute("knockPower"), CultureInfo.InvariantCulture));
                    UnitBase.MissBase(state, float.Parse(descNode.GetAttribute("miss"), CultureInfo.InvariantCulture));
                    UnitBase.SuckBloodBase(state, float.Parse(descNode.GetAttribute("suckBlood"), CultureInfo.InvariantCulture));
                    break;
            }
        }
    }

    #region 加载模型预设文件

    /// <summary>
    /// Scans HeroCore for an entry with this heroId and returns the integer text of its first model
    /// element. It returns 0 when no entry matches or the matching entries lack a model element, so
    /// that 0 cannot be told apart from a real model value of 0. The whole file is loaded and
    /// parsed on each call.
    /// </summary>
    public static int LoadHeroModel(int heroId)                                                    //获取Hero角色模型模板
    {

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LoadXmlTextAsset("HeroCore");
        XmlNodeList btn1NodeList = xmlDoc.DocumentElement.ChildNodes;
        foreach (XmlElement node in btn1NodeList) {
            string name = node.GetAttribute("id");
            if (name == heroId.ToString()) {
                XmlNodeList itemNode = node.ChildNodes;
                foreach (XmlElement descNode in itemNode) {
                    switch (descNode.Name) {
                        case "model":
                            return int.Parse(descNode.InnerText);
                    }
                }
            }
        }
        return 0;
    }
    #endregion

    #region 加载XML文件类
    #region 加载XML的TextAsset方法
    /// <summary>
    /// Loads Resources/xmlFile/fileName as a TextAsset and parses its bytes through an XmlReader.
    /// If the asset is missing or not a TextAsset, the as cast yields null and an empty XmlDocument
    /// comes back, whose DocumentElement is null.
    /// </summary>
    private static XmlDocument LoadXmlTextAsset(string fileName)                    //获取XML TextAsset文件
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = Resources.Load("xmlFile/" + fileName) as TextAsset;

        if (textAsset) {
            MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
            XmlReader xmlReader = XmlReader.Create(memoryStream);
            xmlDoc.Load(xmlReader);
        }
        return xmlDoc;
    }
    #endregion

    #region 加载XML的Path方法
    /// <summary>
    /// Works like LoadXmlTextAsset but takes the full Resources path with no folder prefix;
    /// LoadUnitDataXml passes state.filePath here.
    /// </summary>
    private static XmlDocument LoadXmlPathAsset(string filePath)                    //获取XML Path文件
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = Resources.Load(filePath) as TextAsset;

        if (textAsset) {
            MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
            XmlReader xmlReader = XmlReader.Create(memoryStream);
            xmlDoc.Load(xmlReader);
        }
        return xmlDoc;
    }
    #endregion
    #endregion
}
