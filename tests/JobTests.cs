using UnityEngine;
using Xunit;

/// One short test a job of shared/design.md, through the game as example/ builds it.
public class JobTests : GameTest
{
    [Fact]
    public void StartLoadsOptionsAndProgressAndEntersHome()
    {
        Assert.Equal("Home", Game.Scene);
        Assert.Equal("Home", AreaController.Main.currentArea.areaName);
        Assert.True(Crumb.Main.stats.health.min > 0);
    }
}
