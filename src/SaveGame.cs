using UnityEngine;
using System;
using System.IO;
using System.Xml;
using UnitSpace;

/// <summary>
/// The hero slots and the game-wide keys. One hero a career can be made, so there are as many
/// slots as careers the create screen offers; each slot is empty, stood in (off play, back at its
/// hero point) or stood on (the hero the player controls).
/// </summary>
public static class SaveGame
{
    public const int heroCount = 4;                        //英雄存档位数

    const int slotNull = 0;
    const int slotStandin = 1;
    const int slotStandon = 2;

    const string heroList = "heroList";                    //英雄存档位状态
    const string heroCareer = "heroCareer";                //存档位英雄职业
    const string devote = "devote";                        //玩家贡献

    #region hero list
    /// <summary>
    /// One state a slot; a game with no saved hero gives all empty.
    /// </summary>
    static int[] HeroListGet()
    {
        int[] list = PlayerPrefsA.GetIntArray(heroList);
        if (list.Length == heroCount) return list;
        int[] full = new int[heroCount];
        Array.Copy(list, full, Mathf.Min(list.Length, heroCount));
        return full;
    }

    static void HeroListSet(int index, int data)
    {
        int[] list = HeroListGet();
        list[index] = data;
        PlayerPrefsA.SetIntArray(heroList, list);
    }

    public static bool HeroListHasIndex()
    {
        return HeroListNullIndex() != -1;
    }

    /// <summary>
    /// The first empty slot, or -1 when every slot holds a hero.
    /// </summary>
    public static int HeroListNullIndex()
    {
        return Array.IndexOf(HeroListGet(), slotNull);
    }

    /// <summary>
    /// True where the slot holds a hero, stood in or on.
    /// </summary>
    public static bool HeroListHasHero(int index)
    {
        return HeroListGet()[index] != slotNull;
    }

    public static int HeroListUseCount()
    {
        int count = 0;
        foreach (int slot in HeroListGet())
        {
            if (slot != slotNull) count++;
        }
        return count;
    }

    public static void HeroListStandin(int index)
    {
        HeroListSet(index, slotStandin);
    }

    /// <summary>
    /// Only one hero is controlled, so the one that stood on before stands in.
    /// </summary>
    public static void HeroListStandon(int index)
    {
        int[] list = HeroListGet();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == slotStandon) list[i] = slotStandin;
        }
        list[index] = slotStandon;
        PlayerPrefsA.SetIntArray(heroList, list);
    }
    #endregion

    #region hero create
    /// <summary>
    /// One flag a Career value, set where a saved hero already has that career.
    /// </summary>
    public static bool[] HeroCreateState()
    {
        bool[] useState = new bool[Enum.GetNames(typeof(Career)).Length];
        int[] list = HeroListGet();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != slotNull) useState[PlayerPrefs.GetInt(heroCareer + i.ToString())] = true;
        }
        return useState;
    }

    /// <summary>
    /// The id of the first hero of this career in xmlFile/HeroCore, or -1 when there is none.
    /// </summary>
    public static int HeroCreateGet(Career career)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = Resources.Load("xmlFile/HeroCore") as TextAsset;
        if (!textAsset) return -1;
        xmlDoc.Load(XmlReader.Create(new MemoryStream(textAsset.bytes)));

        foreach (XmlElement node in xmlDoc.DocumentElement.ChildNodes)
        {
            foreach (XmlElement descNode in node.ChildNodes)
            {
                if (descNode.Name == "career" && descNode.InnerText == career.ToString())
                {
                    return int.Parse(node.GetAttribute("id"));
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Saves a new hero into its slot (state.saveListId) at the start of its growth: no xp, level
    /// points or skill xp, one skill point for its first soul skill, nothing assigned, its bones
    /// from state.partsModel and every part slot empty. The slot stands on and becomes the last
    /// hero. HeroGridReset then adds what HeroCore holds.
    /// </summary>
    public static void HeroCreateSave(State state, Career career, int dataId, int heroId, int majorId)
    {
        string key = state.saveListId.ToString();
        PlayerPrefs.SetInt(heroCareer + key, (int)career);
        PlayerPrefs.SetInt(SaveKey.dataId + key, dataId);
        PlayerPrefs.SetInt(SaveKey.heroId + key, heroId);
        PlayerPrefs.SetInt(SaveKey.major + key, majorId);
        PlayerPrefs.SetInt(SaveKey.changeCool + key, 0);

        SaveKey.HeroxpSet(key, 0);
        SaveKey.LevelCountSet(key, 0);
        SaveKey.SkillXpSet(key, 0);
        SaveKey.SkillCountSet(key, 1);
        SaveKey.SkillSkilledSet(key, 0);
        // One point count a soul property, soul to strategy, as SoulCore indexes assign.
        SaveKey.AssignSet(key, new int[(int)PropertyType.strategy - (int)PropertyType.soul + 1]);

        // Fourteen bones, one a PartType, as SaveHero.LoadPlayerBones reads them.
        int[] bonesIndex = new int[14];
        string[] bonesAdds = new string[14];
        for (int i = 0; i < 14; i++)
        {
            bonesAdds[i] = string.Empty;
            if (state.partsModel != null && i < state.partsModel.Length && state.partsModel[i] != null)
            {
                bonesIndex[i] = state.partsModel[i].partId;
                bonesAdds[i] = state.partsModel[i].saveKey ?? string.Empty;
            }
        }
        PlayerPrefsA.SetIntArray(SaveKey.boneIndex + key, bonesIndex);
        PlayerPrefsA.SetStringArray(SaveKey.boneAdds + key, bonesAdds);

        int[] partType = new int[Data.partGrid];
        int[] partIndex = new int[Data.partGrid];
        string[] partAdds = new string[Data.partGrid];
        for (int i = 0; i < Data.partGrid; i++)
        {
            partType[i] = -1;
            partIndex[i] = -1;
            partAdds[i] = string.Empty;
        }
        PlayerPrefsA.SetIntArray(SaveKey.partType + key, partType);
        PlayerPrefsA.SetIntArray(SaveKey.partIndex + key, partIndex);
        PlayerPrefsA.SetStringArray(SaveKey.partAdds + key, partAdds);

        HeroListStandon(state.saveListId);
        SaveKey.HeroListLastSet(state.saveListId);
    }

    /// <summary>
    /// heroCore holds the child elements of the hero's HeroCore node. The level starts at minLevel;
    /// the skill grid takes gridsIndex, the item and weapon grids start empty, and the main skill and
    /// one soul skill a soulsName start shut and unlearned.
    /// </summary>
    public static void HeroGridReset(XmlNodeList heroCore, string key)
    {
        int[] gridsIndex = new int[0];
        int soulsCount = 0;
        int minLevel = 0;
        foreach (XmlNode descNode in heroCore)
        {
            switch (descNode.Name)
            {
                case SaveKey.gridsIndex:
                    gridsIndex = SaveHero.StringToInt(descNode.InnerText);
                    break;
                case "soulsName":
                    soulsCount = descNode.InnerText.Split('|').Length;
                    break;
                case "minLevel":
                    minLevel = int.Parse(descNode.InnerText);
                    break;
            }
        }
        SaveKey.LevelSet(key, minLevel);
        SaveKey.GridsIndexSet(key, gridsIndex);
        PlayerPrefs.SetInt(SaveKey.skillGrid + key, gridsIndex.Length);
        // Empty item and weapon grids, as many as the interface shows slots.
        PlayerPrefs.SetInt(SaveKey.itemGrid + key, 6);
        PlayerPrefs.SetInt(SaveKey.weaponGrid + key, 4);

        PlayerPrefs.SetInt(SaveKey.mainActive + key, 0);
        PlayerPrefs.SetInt(SaveKey.mainStudy + key, 0);
        PlayerPrefs.SetInt(SaveKey.mainParms + key, 0);
        PlayerPrefs.SetInt(SaveKey.mainRequire + key, 0);

        PlayerPrefsA.SetIntArray(SaveKey.soulsActive + key, new int[soulsCount]);
        PlayerPrefsA.SetIntArray(SaveKey.soulsStudy + key, new int[soulsCount]);
        PlayerPrefsA.SetIntArray(SaveKey.soulsParms + key, new int[soulsCount]);
        PlayerPrefsA.SetIntArray(SaveKey.soulsRequire + key, new int[soulsCount]);
    }

    public static void HeroMainSkillSave(string key, SoulCore soulCore)
    {
        PlayerPrefs.SetInt(SaveKey.mainActive + key, soulCore.mainActive);
        PlayerPrefs.SetInt(SaveKey.mainStudy + key, soulCore.mainStudy);
        PlayerPrefs.SetInt(SaveKey.mainParms + key, soulCore.mainParms);
        PlayerPrefs.SetInt(SaveKey.mainRequire + key, soulCore.mainRequire);
    }

    public static void HeroSoulSkillSave(string key, SoulCore soulCore)
    {
        PlayerPrefsA.SetIntArray(SaveKey.soulsActive + key, soulCore.soulsActive);
        PlayerPrefsA.SetIntArray(SaveKey.soulsStudy + key, soulCore.soulsStudy);
        PlayerPrefsA.SetIntArray(SaveKey.soulsParms + key, soulCore.soulsParms);
        PlayerPrefsA.SetIntArray(SaveKey.soulsRequire + key, soulCore.soulsRequire);
    }
    #endregion

    #region player
    /// <summary>
    /// Devote is kept for the whole game, not a level, so it is not prefixed like gold.
    /// </summary>
    public static void PlayerDevoteSave(int playerId, int data)
    {
        PlayerPrefs.SetInt(devote + playerId.ToString(), data);
    }

    public static int PlayerDevoteGet(int playerId)
    {
        return PlayerPrefs.GetInt(devote + playerId.ToString());
    }
    #endregion

    #region map
    /// <summary>
    /// Marks the map of this level as saved for this hero, so ScreenInfo.ScreenBegin loads it back
    /// while the same hero returns to the same level.
    /// </summary>
    public static void ScreenDataDone(int heroId, string levelName)
    {
        PlayerPrefs.SetInt(SaveKey.mapHero, heroId);
        PlayerPrefs.SetString(SaveKey.mapName, levelName);
        PlayerPrefs.SetInt(SaveKey.mapSave, 1);
    }

    /// <summary>
    /// True once a map has been saved (ScreenDataDone).
    /// </summary>
    public static bool SavingDone()
    {
        return SaveKey.MapSaveGet() == 1;
    }
    #endregion
}
