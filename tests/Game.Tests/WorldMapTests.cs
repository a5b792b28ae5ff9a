using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The world map from the game UI's minimap button: the level's global camera in the map's
/// rectangle, the hero's mark on it, a tap on the map that sends the hero there with its path line,
/// and a tap on the background that closes it.
/// </summary>
[Collection("Host")]
public class WorldMapTests : GameRun
{
    [Fact]
    public void TheMinimapButtonOpensTheWorldMapAndATapOnItSendsTheHero()
    {
        State hero = CreateHero(0, 0);
        Transform ui = Data.gameUI.transform;
        UIMeshGlobal global = Data.meshManage.meshGlobal;

        EventSystem.Click(ui.Find("miniMap").gameObject);
        Assert.True(global.IsOpen);
        Assert.True(Data.globalCam.enabled);
        Assert.True(hero.transform.Find("mark_global").gameObject.activeSelf);

        // The map's rectangle, (340, 60) to (940, 660) on the screen, shows the ground from (0, 0)
        // to (256, 256): its point (368, 74) is the ground's (12, 6).
        EventSystem.Click(ui.Find("global/map").gameObject, new Vector2(368, 74));
        Vector3 point = new Vector3(12, 0, 6);
        Host.Step();
        Assert.True(Data.levelBase.Find("agentPath").GetComponent<LineRenderer>());
        float nearest = float.MaxValue;
        for (int i = 0; i < 240; i++)
        {
            Host.Step();
            nearest = System.Math.Min(nearest, Vector3.Distance(hero.transform.position, point));
        }
        Assert.True(nearest < 0.2f, "the hero came within " + nearest + " of the point");

        // A tap on the background closes the map: its camera goes off, and the mark and the line
        // go with it.
        EventSystem.Click(ui.Find("back").gameObject, new Vector2(640, 600));
        Assert.False(global.IsOpen);
        Assert.False(Data.globalCam.enabled);
        Host.Run(31);
        Assert.False(hero.transform.Find("mark_global"));
        Assert.False(Data.levelBase.Find("agentPath"));
        Assert.Empty(Host.Exceptions);
    }
}
