/*
 * Checks EquipLevel's mapping from parameter to level and back for each EquipType. The none type,
 * and a level missing from the active table, both give 0.
 */
using System;
using UnitSpace;
using Xunit;

public class UnitSpaceTests
{
    [Fact]
    public void EquipLevelMapsParamsThroughItsTables()
    {
        EquipLevel equipLevel = new EquipLevel();
        Assert.Equal(5, equipLevel.ParamToLevel(EquipType.property, 4));
        Assert.Equal(13, equipLevel.ParamToLevel(EquipType.active, 3));
        Assert.Equal(15, equipLevel.ParamToLevel(EquipType.passive, 4));
        Assert.Equal(0, equipLevel.ParamToLevel(EquipType.none, 4));
        Assert.Equal(4, equipLevel.LevelToParam(EquipType.property, 5));
        // A level missing from the table gives 0, like the first entry.
        Assert.Equal(0, equipLevel.LevelToParam(EquipType.active, 9));
    }
}
