using UnityEngine;

/// <summary>
/// The names of the hero keys in PlayerPrefs, and get/set helpers for the values that change in
/// play. A hero's value sits under its name plus the save slot, e.g. level + "2" for the hero in
/// slot 2. The names are constants because SaveHero also uses gridsIndex as a HeroCore element name
/// and level as a unit XML attribute name.
/// </summary>
public class SaveKey
{
    #region hero keys
    public const string dataId = "dataId";                 //数据ID
    public const string heroId = "heroId";                 //英雄ID
    public const string major = "major";                   //专精
    public const string changeCool = "changeCool";         //转职冷却

    public const string level = "level";                   //等级
    public const string heroxp = "heroxp";                 //经验
    public const string levelCount = "levelCount";         //升级次数
    public const string assign = "assign";                 //属性分配
    public const string skillXp = "skillXp";               //熟练经验
    public const string skillCount = "skillCount";         //技能点数
    public const string skillSkilled = "skillSkilled";     //熟练次数

    public const string mainActive = "mainActive";         //主技能
    public const string mainStudy = "mainStudy";
    public const string mainParms = "mainParms";
    public const string mainRequire = "mainRequire";
    public const string gridsIndex = "gridsIndex";         //魂技格子
    public const string soulsActive = "soulsActive";       //魂技能
    public const string soulsStudy = "soulsStudy";
    public const string soulsParms = "soulsParms";
    public const string soulsRequire = "soulsRequire";

    public const string skillGrid = "skillGrid";           //技能格子
    public const string skillList = "skillList";
    public const string skillLevel = "skillLevel";

    // ItemOverlay updates the saved use counts of the items under "useTime" + slot.
    public const string itemGrid = "itemGrid";             //道具格子
    public const string itemList = "itemList";
    public const string itemParms = "itemParms";
    public const string itemTime = "useTime";
    public const string itemAdds = "itemAdds";

    public const string weaponGrid = "weaponGrid";         //武器格子
    public const string weaponList = "weaponList";
    public const string weaponParms = "weaponParms";
    public const string weaponTime = "weaponTime";
    public const string weaponAdds = "weaponAdds";

    public const string partType = "partType";             //武装配件
    public const string partIndex = "partIndex";
    public const string partAdds = "partAdds";

    public const string boneIndex = "boneIndex";           //骨骼部件
    public const string boneAdds = "boneAdds";
    #endregion

    #region game keys
    public const string heroListLast = "heroListLast";     //最后操作的英雄
    public const string mapHero = "mapHero";               //地图存档的英雄ID
    public const string mapName = "mapName";               //地图存档的关卡
    public const string mapSave = "mapSave";               //地图是否存档
    #endregion

    #region hero
    public static int HeroIdGet(string key)
    {
        return PlayerPrefs.GetInt(heroId + key);
    }

    /// <summary>
    /// The slot of the hero the player controlled last; 0 before any was saved.
    /// </summary>
    public static int HeroListLastGet()
    {
        return PlayerPrefs.GetInt(heroListLast);
    }

    public static void HeroListLastSet(int saveListId)
    {
        PlayerPrefs.SetInt(heroListLast, saveListId);
    }

    public static void LevelSet(string key, int data)
    {
        PlayerPrefs.SetInt(level + key, data);
    }

    public static int LevelCountGet(string key)
    {
        return PlayerPrefs.GetInt(levelCount + key);
    }

    public static void LevelCountSet(string key, int data)
    {
        PlayerPrefs.SetInt(levelCount + key, data);
    }

    public static void HeroxpSet(string key, int data)
    {
        PlayerPrefs.SetInt(heroxp + key, data);
    }

    public static void AssignSet(string key, int[] data)
    {
        PlayerPrefsA.SetIntArray(assign + key, data);
    }

    public static void GridsIndexSet(string key, int[] data)
    {
        PlayerPrefsA.SetIntArray(gridsIndex + key, data);
    }
    #endregion

    #region skill
    public static int SkillXpGet(string key)
    {
        return PlayerPrefs.GetInt(skillXp + key);
    }

    public static void SkillXpSet(string key, int data)
    {
        PlayerPrefs.SetInt(skillXp + key, data);
    }

    public static int SkillCountGet(string key)
    {
        return PlayerPrefs.GetInt(skillCount + key);
    }

    public static void SkillCountSet(string key, int data)
    {
        PlayerPrefs.SetInt(skillCount + key, data);
    }

    public static int SkillSkilledGet(string key)
    {
        return PlayerPrefs.GetInt(skillSkilled + key);
    }

    public static void SkillSkilledSet(string key, int data)
    {
        PlayerPrefs.SetInt(skillSkilled + key, data);
    }
    #endregion

    #region map
    /// <summary>
    /// 1 once SaveGame.ScreenDataDone has saved a map, else 0.
    /// </summary>
    public static int MapSaveGet()
    {
        return PlayerPrefs.GetInt(mapSave);
    }

    public static int MapHeroGet()
    {
        return PlayerPrefs.GetInt(mapHero);
    }

    public static string MapNameGet()
    {
        return PlayerPrefs.GetString(mapName);
    }
    #endregion
}
