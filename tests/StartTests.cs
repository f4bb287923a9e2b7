/*
 * Checks the loading scene that starts the game, both offline and connected. The tests use
 * scripted waits, shown text, logged quit attempts and the active scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartSetsUpTheQuitGuardThenTheLoadingBar()
    {
        // An offline start still lands in the loading scene, and a call to Application.Quit there
        // is logged as prevented instead of ending the app.
        Game.Start(online: false);
        Assert.Equal("Loading bar", SceneManager.GetActiveScene().name);
        Assert.Contains("Player prevented from quitting", Game.Logged(Application.Quit));
        Assert.False(Application.hasQuit);
    }

    [Fact]
    public void OfflineTheAlertShowsAndTheBarStaysEmpty()
    {
        Game.Start(online: false);
        // After two seconds offline, the alert is visible and the bar fill is still 0.00.
        string shown = Game.Run("wait 2", "show");
        Assert.Contains("Internet Alert/Message", shown);
        Assert.Contains("image loading bar fill 0.00", shown);
        // Tapping Reset also attempts to quit, but the guard blocks it, so the host keeps running.
        Assert.Contains("Player prevented from quitting", Game.Logged(() => Game.Run("tap Reset")));
        Assert.True(Host.Running);
    }

    [Fact]
    public void ConnectedTheBarFillsAndGoesOnToTheStartMenu()
    {
        Game.Start();
        var bar = Object.FindObjectOfType<loading>().LoadingBar.GetComponent<UnityEngine.UI.Image>();
        Game.Run("wait 1");
        float filled = bar.fillAmount;
        Game.Run("wait 1");
        // Between the first and second waited second the fill grows by 0.2, so one second of
        // loading adds a fifth of the bar.
        Assert.Equal(filled + 0.2f, bar.fillAmount, 3);
        Assert.DoesNotContain("Internet Alert", Game.Run("show"));
        string tip = Object.FindObjectOfType<loading>().TipDisplay.text;
        Assert.Contains(tip, new[]
        {
            "Make sure to speak in a clear and firm tone to hear your voice.",
            "Finish an exercise set to win an avatar item!",
            "Please make sure to have a stable internet connection to play the game.",
            "Try to play the app in a quiet place for it to hear your voice properly.",
            "There are four types of speech exercises to choose from!",
            "You can enable an alarm feature for monitoring purposes!",
            "Click your avatar to see what they can say to you!",
            "Need some help? Click the question mark found on the speech menu for further instructions."
        });
        // Five more seconds after the two already waited is enough for the bar to finish and load
        // the Start Menu.
        Game.Run("wait 5");
        Assert.Equal("Start Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AfterAPlayerIsChosenTheBarGoesOnToTheSpeechMenu()
    {
        Game.Start();
        // With this static flag set, the bar shows the game-data message and goes to the speech
        // menu instead of the Start Menu.
        loading.ChangedPlayer = true;
        Assert.Contains("Loading your game data...", Game.Run("wait 1", "show"));
        Game.Run("wait 5");
        Assert.Equal("Game Menu - Speech Selection", SceneManager.GetActiveScene().name);
        // The flag is cleared once it has been used, so the next load goes back to the Start Menu
        // path.
        Assert.False(loading.ChangedPlayer);
    }
}
