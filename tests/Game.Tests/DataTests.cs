using Xunit;

// The text readers of Data, on the tables under Resources/xmlFile/language/English.
public class DataTests
{
    [Fact]
    public void LoadUITextGivesTheEntryAnd404ForAMissingOne()
    {
        Assert.Equal("Miss", Data.LoadUIText("tips", "miss"));
        Assert.Equal("Cannot cast: needs 30 MP.", string.Format(Data.LoadUIText("skillInfo", "info1"), 30));
        // UIMeshRole starts from "404" before it reads a node; a missing key or group gives the same.
        Assert.Equal("404", Data.LoadUIText("tips", "noSuchKey"));
        Assert.Equal("404", Data.LoadUIText("this", "info26"));
    }

    [Fact]
    public void LoadNodeInfoReadsAGroupOfUITextNode()
    {
        System.Xml.XmlNodeList career = Data.LoadUITextNode("career");
        Assert.StartsWith("Valiant", Data.LoadNodeInfo(career, "valiant"));
        Assert.Equal("404", Data.LoadNodeInfo(career, "noSuchCareer"));
        Assert.Equal("404", Data.LoadNodeInfo(Data.LoadUITextNode("noSuchGroup"), "valiant"));
    }

    [Fact]
    public void SkillNameAndDescribeFillTheSkillsValues()
    {
        Assert.Equal("Cannon Tower", Data.LoadSkillName("HeroActive", "27"));
        Assert.Equal("404", Data.LoadSkillName("HeroActive", "9999"));
        // CannonTower passes attack, hp, rate, stun and duration at keys 0..4.
        string describe = Data.CommonDescribe(null, null, new string[] { "20", "500", "15", "1.25", "45" }, "HeroActive", "27");
        Assert.Equal("Attack 20, HP 500, rate 15, stun 1.25, duration 45.|p", describe);
        Assert.Equal("404", Data.CommonDescribe(null, null, new string[0], "UnitPassive", "9999"));
    }
}
