/*
 * Checks music switching, the settings links and the moving background.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    [Fact]
    public void Music()
    {
        AudioSource music = Get<AudioControl>().GetComponent<AudioSource>();
        // switchMusic alternates between playing and stopped.
        Do("call AudioControl.switchMusic");
        Assert.True(music.isPlaying);
        Do("call AudioControl.switchMusic");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void SettingsLinks()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to read the OpenURL lines the two settings calls produce, and
        // restored even if a call throws.
        Console.SetOut(output);
        try
        {
            Do("call settingsAction.giveMoneyDev", "call settingsAction.openGroup");
        }
        finally
        {
            Console.SetOut(console);
        }
        // The trailing empty entry is what Split returns after the final newline.
        Assert.Equal(new[] { "OpenURL: https://donate.example/to/wallet/50", "OpenURL: https://community.example/group", "" },
            output.ToString().Split(Environment.NewLine));
    }

    [Fact]
    public void MovingScenery()
    {
        Transform fan = Commands.Find("fan1").transform;
        Transform line = Get<OnLine>().transform;
        Transform ticker = Get<moveText>().transform;
        Assert.Equal(3, Children("Scroller"));

        bool lineWrapped = false, tickerWrapped = false;
        for (int frame = 0; frame < 300; frame++)
        {
            (float y, float x, float angle) = (line.localPosition.y, ticker.position.x, fan.rotation.eulerAngles.z);
            PlayerLoop.Run(PlayerLoop.Step);
            // Each frame turns the fan 5 degrees, wrapping at 360.
            Assert.Equal((angle + 5) % 360, fan.rotation.eulerAngles.z, 3);
            // A step back against the direction of travel at any point in 300 frames shows that
            // the line, and likewise the ticker, wrapped around.
            lineWrapped |= line.localPosition.y > y;
            tickerWrapped |= ticker.position.x > x;
        }
        Assert.True(lineWrapped);
        Assert.True(tickerWrapped);
    }
}
