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

    [Fact]
    public void PropertyTypeEndsWithTheSoulBlock()
    {
        // Data.soulStart is the index of soul, and SoulCore.assign is indexed from it in the
        // role panel's common order.
        string[] names = Enum.GetNames(typeof(PropertyType));
        int soulStart = Array.IndexOf(names, "soul");
        string[] common = { "soul", "force", "agility", "anger", "command", "intellect", "politics", "strategy" };
        Assert.Equal(common, names[soulStart..]);
        Assert.Equal(soulStart, (int)PropertyType.soul);
    }

    [Fact]
    public void CareerAndMajorKeepTheNumbersTheCreateScreenSaves()
    {
        // SoulCore gives force and agility stats to career 0, which is valiant; the create screen
        // offers the first four names and saves the index.
        Assert.Equal(0, (int)Career.valiant);
        Assert.Equal(new[] { "valiant", "general", "ideaMan", "adviser" }, Enum.GetNames(typeof(Career))[..4]);
        // UIHeroCreate saves majorId 0 to 6; SoulCore reads the major back by name.
        Assert.Equal("force", ((Major)0).ToString());
        Assert.Equal("intellect", ((Major)4).ToString());
        Assert.Equal("politics", ((Major)5).ToString());
        Assert.Equal("strategy", ((Major)6).ToString());
    }

    [Fact]
    public void TargetFiltersIndexTypesAndRelations()
    {
        // UnitBuff.AllowTarget lets only unit types below 2 through, read from bool[2] filters,
        // and skills flag {false,false,true,false,false} for enemies only.
        Assert.True((int)UnitType.unit < 2 && (int)UnitType.building < 2);
        Assert.True((int)UnitType.destruct >= 2);
        Assert.Equal(2, (int)RelaType.enemy);
        Assert.Equal(5, Enum.GetNames(typeof(RelaType)).Length);
    }
}
