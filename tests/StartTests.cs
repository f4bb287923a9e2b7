using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartSetsUpTheQuitGuardThenTheLoadingBar()
    {
        Game.Start(online: false);
        Assert.Equal("Loading bar", SceneManager.GetActiveScene().name);
        Assert.Contains("Player prevented from quitting", Game.Logged(Application.Quit));
        Assert.False(Application.hasQuit);
    }

    [Fact]
    public void OfflineTheAlertShowsAndTheBarStaysEmpty()
    {
        Game.Start(online: false);
        string shown = Game.Run("wait 2", "show");
        Assert.Contains("Internet Alert/Message", shown);
        Assert.Contains("image loading bar fill 0.00", shown);
        Assert.Contains("Player prevented from quitting", Game.Logged(() => Game.Run("tap Reset")));
        Assert.True(Host.Running);
    }

    [Fact]
    public void ConnectedTheBarFillsAndGoesOnToTheStartMenu()
    {
        Game.Start();
        string shown = Game.Run("wait 1", "show");
        Assert.Matches("fill 0\\.1[0-9]", shown);
        Assert.DoesNotContain("Internet Alert", shown);
        Assert.Contains(Game.Run("show").Split('\n'), line => line.StartsWith("Canvas/Tip: \"") && line.EndsWith("\""));
        Game.Run("wait 4.5");
        Assert.Equal("Start Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AfterAPlayerIsChosenTheBarGoesOnToTheSpeechMenu()
    {
        Game.Start();
        loading.ChangedPlayer = true;
        Assert.Contains("Loading your game data...", Game.Run("wait 1", "show"));
        Game.Run("wait 5");
        Assert.Equal("Game Menu - Speech Selection", SceneManager.GetActiveScene().name);
        Assert.False(loading.ChangedPlayer);
    }
}
