using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The program's start through the example's own scenes: the boot scene loads "load" and then the
/// level, whose scripts register, read the name tables, bake the unit templates and get GameStart;
/// a second run starts at the level the first one saved.
/// </summary>
[Collection("Host")]
public class StartTests : GameRun
{
    [Fact]
    public void BootLoadsTheLevelAndASecondRunContinuesThere()
    {
        Scenes.Start("level2");
        Host.Run(120);
        Assert.Empty(Host.Exceptions);
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.Equal(Data.ScreenBase, Data.screenInfo.gameObject);
        Assert.Equal("Rebel Soldier", Data.LevelUnitName("0"));
        Assert.Equal("archer", Data.unitType[1].name);
        // GameStart ran ScreenInfo's steps: the map is marked saved for this level.
        Assert.Equal(1, SaveKey.MapSaveGet());
        Assert.Equal("level2", PlayerPrefs.GetString(Data.levelSave));
        // The level's start took the "load" scene's loading bar away.
        Assert.False(Data.loadingUI);

        // A new run asked for another level starts where the save says.
        Host.Reset();
        Scenes.Start("level3");
        Host.Run(120);
        Assert.Equal("level2", Application.loadedLevelName);
    }

    [Fact]
    public void APinchOfTheInputFileBringsTheCameraNearerDownToItsLeastDistance()
    {
        string input = Path.GetTempFileName();
        File.WriteAllLines(input, new[] { "200 click heroCreate/choose/#1", "260 click heroCreate/choose/#1", "700 pinch 100 1200 10" });
        Program.Main(new[] { "level2", "720", input });
        File.Delete(input);
        Assert.Equal(Data.camMinHeight, Data.cameraCtrl.distance);
    }

}
