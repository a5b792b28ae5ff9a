using System.Collections.Generic;
using System.Reflection;
using netDumbster.smtp;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot scene's objects kept across loads: MailManager sends its test mail on Space to the mail
/// server on this machine, and the log viewer holds the log lines through the level loads.
/// </summary>
[Collection("Host")]
public class MailReporterTests : GameRun
{
    [Fact]
    public void SpaceInTheLevelSendsTheTestMail()
    {
        using SimpleSmtpServer server = SimpleSmtpServer.Start();
        Scenes.Start("level2");
        GameObject.Find("MailManager").GetComponent<MailManager>().port = server.Configuration.Port;
        Host.Run(150);
        Input.PressKey(KeyCode.Space);
        Host.Step();
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.Equal("Test message from Unity", Assert.Single(server.ReceivedEmail).Subject);
    }

    [Fact]
    public void TheLogViewerFromTheBootSceneKeepsItsLinesIntoTheLevel()
    {
        Scenes.Start("level2");
        Reporter reporter = GameObject.Find("Reporter").GetComponent<Reporter>();
        Host.Run(150);
        // Drawn each frame through ReporterGUI, which finds the Reporter beside it.
        Assert.Empty(Host.Exceptions);
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.True(reporter);
        // The boot scene's line, logged as it starts loading the level.
        List<string> lines = (List<string>)typeof(Reporter).GetField("lines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reporter);
        Assert.Contains("Log: isOnLoadingTrue", lines);
    }
}
