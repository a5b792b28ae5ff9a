using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// Units that come back, are called up or are given their ways, in a level started through the
/// example's scenes: a building summoned by a skill (SummonBuilding), summons that follow their caster (Action_Follow, Action_Gadabout), a
/// loop walk (Action_MoveLoop), a placed unit's orders (Order_EnableAgent, Order_MoveAtk), spawn
/// group 1 casting its skill set, and the search show going with the unit the player takes.
/// </summary>
[Collection("Host")]
public class UnitsTests : GameRun
{
    public UnitsTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // A unit of the type that carries a skill of the skillType prefabs, put on its grid as a spawn
    // group's FightSkill does.
    static State SpawnWithSkill(Vector3 point, string skill)
    {
        State unit = Spawn(0, 0, point);
        FightSkill fight = new FightSkill();
        fight.interval = 1;
        fight.assign = new FightAssign[] { new FightAssign() };
        fight.assign[0].skill = skill;
        unit.GetComponent<ScreenUnitFrame>().SkillBaseData(fight);
        Host.Run(12);
        return unit;
    }

    [Fact]
    public void SkillBuildsATowerAtItsPointThatFallsWhenItsTimeIsOut()
    {
        State caster = SpawnWithSkill(new Vector3(100, 0, 100), "SummonBuilding");
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];

        // What the targeting UI does once a point is picked.
        skill.spellPoint = new Vector3(102, 0, 100);
        caster.monoCtrl.SpellEffect(skill);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        SummonUnit summon = Assert.Single(UnityEngine.Object.FindObjectsOfType<SummonUnit>());
        State tower = summon.GetComponent<State>();
        Assert.Equal("炮塔", tower.name);
        Assert.Equal(new Vector3(102, 0, 100), tower.transform.position);
        Assert.Equal(caster.playerId, tower.playerId);
        Assert.Same(Data.levelBase, tower.transform.parent);
        // A building draws the enemies' attacks; level 0 sets 350 HP and 30 attack.
        Assert.Equal(3, tower.GetComponent<Action_Hatred>().hateLevel);
        Assert.Equal(350f, tower.HPBase);
        Assert.Equal(30f, tower.atk);

        // It stands for 30 seconds, then dies and is removed.
        Host.Run(30 * 28);
        Assert.False(tower.IsDead);
        Host.Run(30 * 4);
        Assert.True(tower == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SummonsWanderAroundTheirCasterAndComeBackWhenItGoesFar()
    {
        State hero = Spawn(0, 0, new Vector3(100, 0, 100));
        Host.Run(5);
        // Conscription learnt at level 1 on the hero's grid, cast: two soldiers that follow it.
        GameObject holder = new GameObject("skill");
        holder.SetActive(false);
        holder.transform.parent = hero.transform.Find("grid");
        SkillInfo info = holder.AddComponent<SkillInfo>();
        info.isFinish = true;
        info.owner = hero.gameObject;
        info.parms = 1;
        GameObject skill = new GameObject("Conscription");
        skill.transform.parent = holder.transform;
        skill.AddComponent<Conscription>();
        holder.SetActive(true);
        skill.SendMessage("SpellSpecialSkillEffect", hero.gameObject);
        Host.Run(2);
        SummonUnit[] summons = UnityEngine.Object.FindObjectsOfType<SummonUnit>();
        Assert.Equal(2, summons.Length);

        // Beside the hero they wander within 5 of it (500 yards) after each 1 s stand.
        Vector3[] start = new Vector3[summons.Length];
        for (int i = 0; i < summons.Length; i++)
        {
            summons[i].GetComponent<Action_Gadabout>().BaseData(500, 1, 100);
            start[i] = summons[i].transform.position;
        }
        Host.Run(30 * 8);
        foreach (SummonUnit summon in summons)
        {
            Assert.True(summon.GetComponent<Action_Gadabout>().enabled);
            Assert.True(Vector3.Distance(summon.transform.position, hero.transform.position) < 5.5f);
        }
        Assert.Contains(summons, s => s.transform.position != start[Array.IndexOf(summons, s)]);

        // The hero is far off at once: they are put beside it again.
        hero.transform.position = new Vector3(140, 0, 100);
        Host.Run(30 * 4);
        Assert.Empty(Host.Exceptions);
        foreach (SummonUnit summon in summons)
        {
            Assert.True(Vector3.Distance(summon.transform.position, hero.transform.position) < 9f);
        }
    }

    [Fact]
    public void UnitWalksItsLoopFromTheNearestPoint()
    {
        // A placed unit with its loop, as a scene holds it; the loop starts at GameStart.
        State unit = Spawn(0, 2, new Vector3(101, 0, 100));
        Action_MoveLoop loop = unit.gameObject.AddComponent<Action_MoveLoop>();
        loop.isCircle = true;
        loop.standTime = 1;
        loop.waypoints = new Vector3[] { new Vector3(100, 0, 100), new Vector3(104, 0, 100), new Vector3(104, 0, 104) };
        Host.Run(5);
        Assert.True(unit.IsOutcast);

        // From the nearest point (0) it goes on to 1, 2, and round to 0 again.
        foreach (int next in new[] { 1, 2, 0 })
        {
            for (int i = 0; i < 30 * 8 && Vector3.Distance(unit.transform.position, loop.waypoints[next]) > 0.2f; i++)
            {
                Host.Step();
            }
            Assert.True(Vector3.Distance(unit.transform.position, loop.waypoints[next]) <= 0.2f);
            Assert.Equal(loop.waypoints[next], unit.returnLoc);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FirstGroupsUnitsCastTheirFireBallInAFight()
    {
        // The camera comes to the groups: group 1 spawns its units with the skill set of its
        // ScreenMeshUnitSkill.
        ScreenMeshUnit group = Data.meshStart.meshUnit[0];
        GameObject look = new GameObject("look");
        look.transform.position = group.transform.position;
        Data.cameraCtrl.CameraToUnitAtOnce(look);
        Data.cameraCtrl.LaunchCamera(true);
        Host.Run(30);
        Assert.Equal(4, group.units.Length);
        foreach (GameObject unit in group.units)
        {
            State state = unit.GetComponent<State>();
            Assert.Equal("FireBall", state.skillOnGrid.skillInfos[0].name);
            Assert.True(unit.GetComponent<Action_AISkill>().enabled);
            // The mana of its data, for its skills' costs.
            Assert.Equal(50, state.MP);
        }

        // An enemy comes among them: within 20 seconds of fighting one casts its fire ball.
        State enemy = Spawn(0, 0, group.transform.position + new Vector3(0, 0, 3));
        enemy.IsNoAtk = true;
        enemy.IsUnrivaled = true;
        bool cast = false;
        for (int i = 0; i < 30 * 20 && !cast; i++)
        {
            Host.Step();
            cast = Array.Exists(group.units, u => u && u.GetComponent<State>().spellTime > 0);
        }
        Assert.Empty(Host.Exceptions);
        Assert.True(cast);
    }

    [Fact]
    public void SearchShowGoesWithTheUnitThePlayerTakes()
    {
        // The player takes a unit, as hero creation and the saved heroes' start do.
        State hero = Spawn(0, 0, new Vector3(100, 0, 100));
        Data.playerCtrl.PlayerTargetAtOnce(hero.gameObject);
        Assert.Same(hero.transform, Data.searchShow.transform.parent);
        Assert.Equal(new Vector3(100, 1, 100), Data.searchShow.transform.position);
        Assert.True(Data.searchShow.showCamera.activeSelf);
        Assert.True(Data.searchShow.showCollider.activeSelf);

        // Once the unit's AI runs, its agent is on again and the search show rests.
        Host.Run(5);
        Assert.True(hero.agent.enabled);
        Assert.False(Data.searchShow.enabled);

        // Another unit taken: the search show moves to it.
        State other = Spawn(0, 0, new Vector3(110, 0, 100));
        Host.Run(5);
        Data.playerCtrl.PlayerTargetAtOnce(other.gameObject);
        Assert.Same(other.transform, Data.searchShow.transform.parent);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlacedUnitWithItsOrdersWalksToItsPointOnceItsAIRuns()
    {
        // Orders a scene may put on a placed unit: its agent on once its AI runs, and a walk to a
        // point, attacking on the way.
        State unit = Spawn(0, 2, new Vector3(100, 0, 100));
        unit.gameObject.AddComponent<Order_EnableAgent>();
        unit.gameObject.AddComponent<Order_MoveAtk>().targetPos = new Vector3(106, 0, 100);
        Host.Run(5);
        Assert.True(unit.agent.enabled);
        Assert.False(unit.GetComponent<Order_EnableAgent>());

        Host.Run(30 * 6);
        Assert.Empty(Host.Exceptions);
        Assert.True(Vector3.Distance(unit.transform.position, new Vector3(106, 0, 100)) <= 0.5f);
        Assert.False(unit.GetComponent<Order_MoveAtk>());
    }
}
