// The host's part: the Start Menu with its player list, the speech menu and the achievements.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the start menu. On each menu button, the click sound is listed before the menu's own
    /// action.
    /// </summary>
    static void StartMenu()
    {
        var canvas = Make("Canvas");
        var menu = Make("Menu", canvas).AddComponent<MainMenu>();
        var fx = menu.gameObject.AddComponent<btnFx>();
        fx.myFx = menu.gameObject.AddComponent<AudioSource>();
        fx.hoverFx = Sound("hover");
        fx.clickFx = Sound("click");

        Tap(canvas, "Start Game", fx.ClickSound, menu.StartGame);
        Tap(canvas, "Exit", fx.ClickSound, menu.ExitGame);
        Tap(canvas, "Info", fx.ClickSound, menu.ShowInfoWindow);
        Tap(canvas, "Settings", fx.ClickSound, menu.ShowSettingWindow);
        // The info and settings windows each hold a close button of their own.
        menu.infoWindow = Make("Info Window", canvas, false);
        Label(menu.infoWindow, "About", "Practise speaking with four kinds of exercises and dress your avatar.");
        Tap(menu.infoWindow, "Close Info", fx.ClickSound, menu.closeInfoWindow);
        menu.settingWindow = Make("Settings Window", canvas, false);
        Label(menu.settingWindow, "Sound", "Sound: on");
        Tap(menu.settingWindow, "Close Settings", fx.ClickSound, menu.closeSettingWindow);

        // The player panel is its own MenuController's selectPlayerPanel, and Select Player opens
        // it directly rather than through that controller.
        var panel = Make("Select Player Panel", canvas, false);
        panel.AddComponent<MenuController>().selectPlayerPanel = panel;
        Tap(canvas, "Select Player", fx.ClickSound, () => panel.SetActive(true));
        var list = Make("Players", panel).AddComponent<PlayerListControl>();
        Tap(panel, "Refresh", list.refreshPlayerList);
        var alert = Make("Remove Alert", panel, false);
        Label(alert, "Question", "Remove this player?");

        // The player row made under the list is the template the PlayerListControl gets as its
        // buttonTemplate.
        var template = Make("Player", list.gameObject, false);
        var player = template.AddComponent<PlayerSelect>();
        player.playerWindow = panel;
        player.removeAlert = alert;
        // Yes, Select and Remove get no handler here; PlayerSelect holds the Buttons. No only
        // hides the alert.
        player.yesbtn = Tap(alert, "Yes");
        Tap(alert, "No", () => alert.SetActive(false));
        player.selectbtn = Tap(template, "Select");
        player.removebtn = Tap(template, "Remove");
        player.girlImg = Art("girl icon");
        player.boyImg = Art("boy icon");
        Set(player, "myText", Label(template, "Name", ""));
        Set(player, "icon", Picture(template, "Icon"));
        Set(list, "buttonTemplate", template);
    }

    /// <summary>
    /// The speech menu: one button per exercise type's menu, plus Achievements, Avatar and Start
    /// Menu. The menu keeps only the first button.
    /// </summary>
    static void SpeechMenuScene()
    {
        var canvas = Make("Canvas");
        var menu = Make("Menu", canvas).AddComponent<SpeechMenu>();
        menu.nameTextObj = Label(canvas, "Greeting", "").transform;
        menu.ConceptMenuBtn = Tap(canvas, "Concepts and Vocabulary", menu.Exercise1_Menu);
        Tap(canvas, "Sequencing", menu.Exercise2_Menu);
        Tap(canvas, "Storytelling", menu.Exercise3_Menu);
        Tap(canvas, "Conversations", menu.Exercise4_Menu);
        Tap(canvas, "Achievements", menu.LoadAchievementScene);
        Tap(canvas, "Avatar", menu.LoadAvatarProfileScene);
        Tap(canvas, "Start Menu", menu.StartMenu);

        // The voice object carries both the AudioSource and the AudioScript with its welcome and
        // select clips.
        var voice = Make("Voice", canvas);
        voice.AddComponent<AudioSource>();
        var audio = voice.AddComponent<AudioScript>();
        audio.WelcomeAudio = Sound("welcome", 2);
        audio.SelectAudio = Sound("select an exercise", 3);
    }

    static void Achievements()
    {
        var canvas = Make("Canvas");
        foreach (string speech in new[] { "Concepts and Vocabulary", "Sequencing", "Storytelling", "Conversations" })
        {
            // One radial bar per exercise type. The object is named with the same string the bar
            // gets as its speechname.
            var bar = Make(speech, canvas).AddComponent<RadialProgressBar>();
            bar.speechname = speech;
            // The percentage starts at 0%, and the bar's speed is set by name to 10.
            bar.PercentageIndicator = Label(bar.gameObject, "Percentage", "0%").transform;
            bar.LoadingBar = Picture(bar.gameObject, "Bar", "radial bar").transform;
            Set(bar, "speed", 10f);
        }
        // Uses the same back handler as the avatar scene, on a component made for this button.
        Tap(canvas, "Back", Make("Back to menu", canvas).AddComponent<AvatarCustomization>().BacktoSpeechMenu);
    }
}
