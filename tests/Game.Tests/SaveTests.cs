/*
 * Each test writes through SaveGame, SaveKey, SaveMapUnit or PlayerPrefs and then calls NewRun, so
 * a value only passes if it survives being written to the PlayerPrefs file and read back fresh.
 * Hero keys are built from a key name plus the slot id "0", while map units are addressed by an
 * index, 25 here.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// The save layer through PlayerPrefs: what is saved is read back after the stand-in loads its
/// PlayerPrefs file again, as a new run does.
/// </summary>
[Collection("Host")]
public class SaveTests : GameRun
{
    // Host.Reset writes PlayerPrefs to its file and forgets them; the next use reads the file.
    static void NewRun()
    {
        Host.Reset();
    }

    [Fact]
    public void EmptySlotReadsAsEmpty()
    {
        NewRun();
        Assert.True(SaveGame.HeroListHasIndex());
        Assert.Equal(0, SaveGame.HeroListNullIndex());
        Assert.Equal(0, SaveGame.HeroListUseCount());
        Assert.DoesNotContain(true, SaveGame.HeroCreateState());
        Assert.Equal(0, SaveKey.HeroIdGet("0"));
        // An int array that was never saved must read as empty, not null, or Assert.Empty would
        // throw.
        Assert.Empty(PlayerPrefsA.GetIntArray(SaveKey.gridsIndex + "0"));
    }

    [Fact]
    public void HeroSavedIntoSlotLoadsBack()
    {
        // saveListId 0 places the save in slot 0, which every key below is read from.
        State state = new GameObject("hero").AddComponent<State>();
        state.saveListId = 0;
        // The reads below show 1001 coming back as the dataId, 7 as the hero id and 3 as the skill
        // grid.
        SaveGame.HeroCreateSave(state, Career.general, 1001, 7, 3);
        XmlDocument doc = new XmlDocument();
        // From this element, minLevel becomes the saved level 2, the '|'-separated gridsIndex
        // becomes the int array -1, 0, 1, and the two soul names give a soulsParms array of length
        // 2.
        doc.LoadXml("<X id=\"7\"><minLevel>2</minLevel><gridsIndex>-1|0|1</gridsIndex><soulsName>a|b</soulsName></X>");
        SaveGame.HeroGridReset(doc.DocumentElement.ChildNodes, "0");
        SaveKey.SkillCountSet("0", 4);
        SaveKey.AssignSet("0", new int[] { 1, 0, 2 });
        NewRun();

        Assert.Equal(1, SaveGame.HeroListUseCount());
        // With one slot in use, the first free index moves to 1.
        Assert.Equal(1, SaveGame.HeroListNullIndex());
        Assert.True(SaveGame.HeroCreateState()[(int)Career.general]);
        Assert.Equal(0, SaveKey.HeroListLastGet());
        Assert.Equal(7, SaveKey.HeroIdGet("0"));
        Assert.Equal(1001, PlayerPrefs.GetInt(SaveKey.dataId + "0"));
        Assert.Equal(2, PlayerPrefs.GetInt(SaveKey.level + "0"));
        Assert.Equal(3, PlayerPrefs.GetInt(SaveKey.skillGrid + "0"));
        Assert.Equal(new int[] { -1, 0, 1 }, PlayerPrefsA.GetIntArray(SaveKey.gridsIndex + "0"));
        Assert.Equal(2, PlayerPrefsA.GetIntArray(SaveKey.soulsParms + "0").Length);
        Assert.Equal(4, SaveKey.SkillCountGet("0"));
        Assert.Equal(new int[] { 1, 0, 2 }, PlayerPrefsA.GetIntArray(SaveKey.assign + "0"));
        Assert.Equal(14, PlayerPrefsA.GetStringArray(SaveKey.boneAdds + "0").Length);
    }

    [Fact]
    public void MapUnitPartsLoadBack()
    {
        ExtraSave save = new ExtraSave();
        save.typeId = 4; save.level = 5; save.playerId = 2; save.walkMask = 9;
        save.birthx = 1; save.birthy = 2; save.birthz = 3;
        save.pointx = 4; save.pointy = 5; save.pointz = 6; save.angle = 90;
        save.hp = 50; save.mp = 10; save.ap = 11;
        // As ScreenMeshUnitSave does: one part a frame, from a negative start, until the last.
        int run = -3;
        while (!SaveMapUnit.SaveUnitPart(save, 25, run)) run++;
        NewRun();

        ExtraSave back = new ExtraSave();
        // Parts 0 to 2 are enough to fill level, player, walk mask, birth point and angle. The
        // type, point and HP are read by index through their own loaders.
        SaveMapUnit.LoadUnitPart(ref back, 25, 0);
        SaveMapUnit.LoadUnitPart(ref back, 25, 1);
        SaveMapUnit.LoadUnitPart(ref back, 25, 2);
        Assert.Equal(13, run);
        Assert.Equal(4, SaveMapUnit.LoadUnitType(25));
        Assert.Equal(new int[] { 5, 2, 9 }, new int[] { back.level, back.playerId, back.walkMask });
        Assert.Equal(new Vector3(1, 2, 3), new Vector3(back.birthx, back.birthy, back.birthz));
        Assert.Equal(new Vector3(4, 5, 6), SaveMapUnit.LoadUnitPoint(25));
        Assert.Equal(90f, back.angle);
        Assert.Equal(50f, SaveMapUnit.LoadUnitHP(25));
        // Index 26 was never saved, so its HP reads as 0.
        Assert.Equal(0f, SaveMapUnit.LoadUnitHP(26));
    }
}
