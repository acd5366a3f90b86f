using UnityEngine;
using Xunit;

/// The start, through the game as example/ builds it: Loader, then Home.
public class StartTests : GameTest
{
    [Fact]
    public void StartLoadsOptionsAndProgressAndEntersHome()
    {
        Assert.Equal("Home", Game.Scene);
        Assert.Equal("Home", AreaController.Main.currentArea.areaName);
        Assert.True(Crumb.Main.stats.health.min > 0);
    }
}
