using UnityEngine;
using UnitSpace;

/// <summary>
/// The saved state of each unit of the map, one PlayerPrefs key a value, named by the level index
/// (as ScreenInfo prefixes its keys), the unit's prefabId and the value, e.g. "3unit25hp". The
/// parts written one a frame and the whole ExtraSave use the same keys as the single values, so a
/// later SaveUnitPoint or SaveUnitHP is what LoadExtraData reads back.
/// </summary>
public static class SaveMapUnit
{
    const string typeId = "type";
    const string level = "level";
    const string playerId = "player";
    const string walkMask = "walk";
    const string birthx = "birthx";
    const string birthy = "birthy";
    const string birthz = "birthz";
    const string pointx = "pointx";
    const string pointy = "pointy";
    const string pointz = "pointz";
    const string angle = "angle";
    const string hp = "hp";
    const string mp = "mp";
    const string ap = "ap";
    const string cooldown = "cool";
    const string extraAI = "ai";

    static string UnitKey(int prefabId, string data)
    {
        return Application.loadedLevel.ToString() + "unit" + prefabId.ToString() + data;
    }

    /// <summary>
    /// A hero is no unit of the level's lists (they count from 0 up), so its values go under a
    /// prefabId below 0 of its own: -1 for save slot 0, -2 for slot 1...
    /// </summary>
    public static int HeroPrefabId(int saveListId)
    {
        return -1 - saveListId;
    }

    #region unit values
    public static void SaveUnitPoint(int prefabId, Vector3 point)
    {
        PlayerPrefs.SetFloat(UnitKey(prefabId, pointx), point.x);
        PlayerPrefs.SetFloat(UnitKey(prefabId, pointy), point.y);
        PlayerPrefs.SetFloat(UnitKey(prefabId, pointz), point.z);
    }

    public static bool HasUnitPoint(int prefabId)
    {
        return PlayerPrefs.HasKey(UnitKey(prefabId, pointx));
    }

    public static Vector3 LoadUnitPoint(int prefabId)
    {
        return new Vector3(PlayerPrefs.GetFloat(UnitKey(prefabId, pointx)),
            PlayerPrefs.GetFloat(UnitKey(prefabId, pointy)),
            PlayerPrefs.GetFloat(UnitKey(prefabId, pointz)));
    }

    /// <summary>
    /// The facing is the angle around y.
    /// </summary>
    public static void SaveUnitAngle(int prefabId, float data)
    {
        PlayerPrefs.SetFloat(UnitKey(prefabId, angle), data);
    }

    public static float LoadUnitAngle(int prefabId)
    {
        return PlayerPrefs.GetFloat(UnitKey(prefabId, angle));
    }

    public static void SaveUnitPlayer(int prefabId, int data)
    {
        PlayerPrefs.SetInt(UnitKey(prefabId, playerId), data);
    }

    public static int LoadUnitPlayer(int prefabId)
    {
        return PlayerPrefs.GetInt(UnitKey(prefabId, playerId));
    }

    public static int LoadUnitType(int prefabId)
    {
        return PlayerPrefs.GetInt(UnitKey(prefabId, typeId));
    }

    /// <summary>
    /// A unit never saved reads 0, the same as a dead one.
    /// </summary>
    public static void SaveUnitHP(int prefabId, float data)
    {
        PlayerPrefs.SetFloat(UnitKey(prefabId, hp), data);
    }

    public static float LoadUnitHP(int prefabId)
    {
        return PlayerPrefs.GetFloat(UnitKey(prefabId, hp));
    }

    public static void SaveUnitMP(int prefabId, float data)
    {
        PlayerPrefs.SetFloat(UnitKey(prefabId, mp), data);
    }

    public static void SaveUnitAP(int prefabId, float data)
    {
        PlayerPrefs.SetFloat(UnitKey(prefabId, ap), data);
    }

    public static void SaveCooldown(int prefabId, string data)
    {
        PlayerPrefs.SetString(UnitKey(prefabId, cooldown), data);
    }

    /// <summary>
    /// HP, MP and AP of the unit.
    /// </summary>
    public static void SaveState(State state)
    {
        SaveUnitHP(state.prefabId, state.HP);
        SaveUnitMP(state.prefabId, state.MP);
        SaveUnitAP(state.prefabId, state.AP);
    }

    public static void LoadState(State state)
    {
        state.HP = LoadUnitHP(state.prefabId);
        state.MP = PlayerPrefs.GetFloat(UnitKey(state.prefabId, mp));
        state.AP = PlayerPrefs.GetFloat(UnitKey(state.prefabId, ap));
    }
    #endregion

    #region parts
    /// <summary>
    /// Writes one part of a unit's ExtraSave: 0 type, 1 level, 2 player, 3 walkMask, 4-6 birth,
    /// 7-9 point, 10 angle, 11 MP, 12 AP and 13 HP, the last, which returns true. A part below 0
    /// writes nothing.
    /// </summary>
    public static bool SaveUnitPart(ExtraSave save, int prefabId, int part)
    {
        switch (part)
        {
            case 0: PlayerPrefs.SetInt(UnitKey(prefabId, typeId), save.typeId); break;
            case 1: PlayerPrefs.SetInt(UnitKey(prefabId, level), save.level); break;
            case 2: SaveUnitPlayer(prefabId, save.playerId); break;
            case 3: PlayerPrefs.SetInt(UnitKey(prefabId, walkMask), save.walkMask); break;
            case 4: PlayerPrefs.SetFloat(UnitKey(prefabId, birthx), save.birthx); break;
            case 5: PlayerPrefs.SetFloat(UnitKey(prefabId, birthy), save.birthy); break;
            case 6: PlayerPrefs.SetFloat(UnitKey(prefabId, birthz), save.birthz); break;
            case 7: PlayerPrefs.SetFloat(UnitKey(prefabId, pointx), save.pointx); break;
            case 8: PlayerPrefs.SetFloat(UnitKey(prefabId, pointy), save.pointy); break;
            case 9: PlayerPrefs.SetFloat(UnitKey(prefabId, pointz), save.pointz); break;
            case 10: SaveUnitAngle(prefabId, save.angle); break;
            case 11: SaveUnitMP(prefabId, save.mp); break;
            case 12: SaveUnitAP(prefabId, save.ap); break;
            case 13: SaveUnitHP(prefabId, save.hp); return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the parts ScreenMeshUnitLoad asks for, a frame each: 0 type, level, player and
    /// walkMask; 1 the birth point; 2 the point and angle.
    /// </summary>
    public static void LoadUnitPart(ref ExtraSave save, int prefabId, int part)
    {
        switch (part)
        {
            case 0:
                save.typeId = LoadUnitType(prefabId);
                save.level = PlayerPrefs.GetInt(UnitKey(prefabId, level));
                save.playerId = LoadUnitPlayer(prefabId);
                save.walkMask = PlayerPrefs.GetInt(UnitKey(prefabId, walkMask));
                break;
            case 1:
                save.birthx = PlayerPrefs.GetFloat(UnitKey(prefabId, birthx));
                save.birthy = PlayerPrefs.GetFloat(UnitKey(prefabId, birthy));
                save.birthz = PlayerPrefs.GetFloat(UnitKey(prefabId, birthz));
                break;
            case 2:
                save.pointx = PlayerPrefs.GetFloat(UnitKey(prefabId, pointx));
                save.pointy = PlayerPrefs.GetFloat(UnitKey(prefabId, pointy));
                save.pointz = PlayerPrefs.GetFloat(UnitKey(prefabId, pointz));
                save.angle = LoadUnitAngle(prefabId);
                break;
        }
    }

    /// <summary>
    /// A destruct (it stands at its birth point) keeps four parts: 0 type, 1 player, 2 walkMask
    /// and 3 HP, the last, which returns true.
    /// </summary>
    public static bool SaveDestructPart(ExtraSave save, int prefabId, int part)
    {
        switch (part)
        {
            case 0: PlayerPrefs.SetInt(UnitKey(prefabId, typeId), save.typeId); break;
            case 1: SaveUnitPlayer(prefabId, save.playerId); break;
            case 2: PlayerPrefs.SetInt(UnitKey(prefabId, walkMask), save.walkMask); break;
            case 3: SaveUnitHP(prefabId, save.hp); return true;
        }
        return false;
    }

    /// <summary>
    /// 0 the player, 1 the walkMask.
    /// </summary>
    public static void LoadDestructPart(ref ExtraSave save, int prefabId, int part)
    {
        switch (part)
        {
            case 0:
                save.playerId = LoadUnitPlayer(prefabId);
                break;
            case 1:
                save.walkMask = PlayerPrefs.GetInt(UnitKey(prefabId, walkMask));
                break;
        }
    }
    #endregion

    #region extra units
    /// <summary>
    /// Writes every part of the ExtraSave at once.
    /// </summary>
    public static void SaveExtraData(int prefabId, ExtraSave save)
    {
        int part = 0;
        while (!SaveUnitPart(save, prefabId, part)) part++;
    }

    public static ExtraSave LoadExtraData(int prefabId)
    {
        ExtraSave save = new ExtraSave();
        LoadUnitPart(ref save, prefabId, 0);
        LoadUnitPart(ref save, prefabId, 1);
        LoadUnitPart(ref save, prefabId, 2);
        save.hp = LoadUnitHP(prefabId);
        save.mp = PlayerPrefs.GetFloat(UnitKey(prefabId, mp));
        save.ap = PlayerPrefs.GetFloat(UnitKey(prefabId, ap));
        return save;
    }

    /// <summary>
    /// The AI data of an extra unit as "ability|item|weapon" ids, 0 for none, as
    /// ScreenInfo.LoadExtraAIData reads it.
    /// </summary>
    public static void SaveExtraAIData(int prefabId, int ability, int dorpItem, int dorpWeapon)
    {
        PlayerPrefs.SetString(UnitKey(prefabId, extraAI), ability.ToString() + "|" + dorpItem.ToString() + "|" + dorpWeapon.ToString());
    }

    /// <summary>
    /// Empty when none was saved.
    /// </summary>
    public static string LoadExtraAIData(int prefabId)
    {
        return PlayerPrefs.GetString(UnitKey(prefabId, extraAI));
    }
    #endregion
}
