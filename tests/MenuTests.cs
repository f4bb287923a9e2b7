/*
 * Covers the start menu windows, the saved-player list, choosing and removing a player, the speech
 * menu's buttons and the achievements screen. Players seeds Ana as player 1 and Ben as player 2,
 * giving Ben a row in every table so his removal can be checked table by table; AvatarTests reuses
 * these rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Player columns: id, name, gender, skin, then the outfit, hair and accessory that AvatarTests
    /// expects worn.
    /// </summary>
    public const string Players =
        "INSERT INTO Players VALUES (1, 'Ana', 'girl', 1, 'Item004', 'DefaultHair_1', 'None'), (2, 'Ben', 'boy', 3, 'Item005', 'Item016', 'Item028');" +
        "INSERT INTO Speech_Exercises(player_id, speech_name, total_stars) VALUES (1, 'Concepts and Vocabulary', 0), (1, 'Sequencing', 0), (1, 'Storytelling', 0), (1, 'Conversations', 0), (2, 'Sequencing', 0);" +
        "INSERT INTO Award_Items VALUES (2, 'Item006', 1);" +
        "INSERT INTO Exercise_Sets(player_id, speech_ex_id, difficulty, set_no) VALUES (2, 5, 'Easy', 1);" +
        "INSERT INTO Achievement_Report(player_id, speech_ex_id, set_id) VALUES (2, 5, 1);";

    [Fact]
    public void StartMenuWindowsOpenAndCloseStartGameGoesOnAndExitIsRefused()
    {
        Game.Start("Start Menu");
        // played collects each clip the button sound plays; the five clicks come from Info, Close
        // Info, Settings, Close Settings and Exit.
        var clicks = Object.FindObjectOfType<btnFx>().myFx.played;
        Assert.Contains("Canvas/Info Window/About", Game.Run("tap Info", "show"));
        Assert.DoesNotContain("Info Window", Game.Run("tap Close Info", "show"));
        Assert.Contains("Canvas/Settings Window/Sound", Game.Run("tap Settings", "show"));
        Assert.DoesNotContain("Settings Window", Game.Run("tap Close Settings", "show"));
        // Exit only logs: the quit is refused and the host keeps running.
        string log = Game.Logged(() => Game.Run("tap Exit"));
        Assert.Contains("You quit the game.", log);
        Assert.Contains("Player prevented from quitting", log);
        Assert.True(Host.Running);
        Assert.Equal(5, clicks.Count(c => c.name == "click"));
        Game.Run("tap Start Game");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PlayerListShowsAButtonPerSavedPlayer()
    {
        Game.Start("Start Menu", Players);
        string[] shown = Game.Run("tap Select Player", "wait 0.1", "show").Split('\n');
        Assert.Equal(new[] { "\"Ana\"", "\"Ben\"" }, shown.Where(l => l.EndsWith("/Name: \"Ana\"") || l.EndsWith("/Name: \"Ben\"")).Select(l => l.Split(": ")[1]));
        Assert.Equal(new[] { "image girl icon", "image boy icon" }, shown.Where(l => l.Contains("/Icon: ")).Select(l => l.Split(": ")[1]));
        Assert.Equal(2, shown.Count(l => l.EndsWith("/Select: button")));

        // Refresh must leave two Select buttons, not add a second set.
        Assert.Equal(2, Game.Run("tap Refresh", "show").Split('\n').Count(l => l.EndsWith("/Select: button")));
        var menu = Object.FindObjectOfType<MainMenu>();
        menu.readPlayers();
        // playerList is private, so it is read by reflection after readPlayers fills it.
        var read = (List<Player>)typeof(MainMenu).GetField("playerList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
        Assert.Equal(new[] { "Ana:girl:1", "Ben:boy:3" }, read.Select(p => p.Name + ":" + p.Gender + ":" + p.Skin));
    }

    [Fact]
    public void ChoosingAPlayerLoadsThemAndGreetsThemInTheSpeechMenu()
    {
        Game.Start("Start Menu", Players);
        // Selecting copies Ben's details into PlayerSelect's static fields and opens the loading
        // bar, whose internet check passes because Game.Start defaults to online.
        Game.Run("tap Select Player", "wait 0.1", "tap Ben/Select");
        Assert.Equal(("Ben", "boy", 3), (PlayerSelect.plName, PlayerSelect.plGender, PlayerSelect.plSkin));
        Assert.True(loading.ChangedPlayer && PlayerSelect.FromStartScene);
        Assert.Equal("Loading bar", SceneManager.GetActiveScene().name);

        // Seven seconds let the loading bar finish; the second clip follows two seconds later.
        string[] shown = Game.Run("wait 7", "show").Split('\n');
        Assert.Equal("Scene: Game Menu - Speech Selection", shown[0]);
        Assert.Contains("Canvas/Greeting: \"Hi, Ben\"", shown);
        Assert.Contains("Canvas/Voice: audio welcome playing", shown);
        Assert.Contains("Canvas/Voice: audio select an exercise playing", Game.Run("wait 2", "show"));
    }

    [Fact]
    public void RemovingAPlayerDeletesTheirRowsAndReloadsTheStartMenu()
    {
        Game.Start("Start Menu", Players);
        // No cancels Ana's removal, so only Ben's is pending when Yes is tapped.
        Game.Run("tap Select Player", "wait 0.1", "tap Ana/Remove", "tap No", "tap Ben/Remove");
        Assert.Contains("Canvas/Select Player Panel/Remove Alert/Question: \"Remove this player?\"", Game.Shown());
        // The panel is taken before Yes, to check it is hidden once the Start Menu reloads.
        var panel = Object.FindObjectOfType<MenuController>().gameObject;
        Game.Run("tap Yes");
        Assert.False(panel.activeSelf);
        Assert.Equal("Start Menu", SceneManager.GetActiveScene().name);
        foreach (string table in new[] { "Players", "Speech_Exercises", "Exercise_Sets", "Achievement_Report", "Award_Items" })
            Assert.Empty(Game.Query("SELECT * FROM " + table + " WHERE player_id = 2"));
        string[] shown = Game.Run("tap Select Player", "wait 0.1", "show").Split('\n');
        Assert.Contains(shown, l => l.EndsWith("/Name: \"Ana\""));
        Assert.DoesNotContain(shown, l => l.EndsWith("/Name: \"Ben\""));
    }

    [Fact]
    public void SpeechMenuButtonsReachTheirScenes()
    {
        var reached = new List<string>();
        // Each button is tapped from a freshly booted menu; each entry is build index and speech
        // type, e.g. "4:1".
        foreach (string button in new[] { "Concepts and Vocabulary", "Sequencing", "Storytelling", "Conversations", "Achievements", "Avatar", "Start Menu" })
        {
            Game.Start("Game Menu - Speech Selection");
            Game.Run("tap " + button);
            reached.Add(SceneManager.GetActiveScene().buildIndex + ":" + SpeechMenu.selected_speech_type);
        }
        Assert.Equal(new[] { "4:1", "7:2", "9:3", "8:4", "5:0", "6:0", "1:0" }, reached);
    }

    [Fact]
    public void AchievementsShowEachTypesShareOfStarsFromTheDatabase()
    {
        Game.Start("Start Menu", Players +
            "INSERT INTO Exercise_Sets(player_id, speech_ex_id, difficulty, set_no, topic_name, player_rating, set_status) VALUES" +
            " (1, 1, 'Easy', 1, 'A', 3, 'Unlocked Reward'), (1, 1, 'Easy', 2, 'B', 3, 'Unlocked Reward'), (1, 2, 'Easy', 1, 'C', 3, 'Unlocked Reward'), (1, 3, 'Easy', 1, 'D', 3, 'Unlocked Reward');");
        // The bar values are static, so they are zeroed to keep an earlier test's values out.
        RadialProgressBar.p1 = RadialProgressBar.p2 = RadialProgressBar.p3 = RadialProgressBar.p4 = 0;
        Game.Run("tap Select Player", "wait 0.1", "tap Ana/Select", "wait 7", "tap Achievements", "wait 6");
        string[] shown = Game.Shown();
        // Each share is stars over 3 per set of the type: 6 / 45 = 13% for 15 sets, 3 / 27 = 11%
        // for 9, 3 / 6 = 50% for 2 stories.
        Assert.Contains("Canvas/Concepts and Vocabulary/Percentage: \"13%\"", shown);
        Assert.Contains("Canvas/Sequencing/Percentage: \"11%\"", shown);
        Assert.Contains("Canvas/Storytelling/Percentage: \"50%\"", shown);
        Assert.Contains("Canvas/Storytelling/Bar: image radial bar fill 0.50", shown);
        Assert.Contains("Canvas/Conversations/Percentage: \"0%\"", shown);
        // The seeded total_stars of 0 are expected to read 6, 3, 3 and 0 by now.
        Assert.Equal(new object[] { 6L, 3L, 3L, 0L }, Game.Query("SELECT total_stars FROM Speech_Exercises WHERE player_id = 1"));
    }
}
