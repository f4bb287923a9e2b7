// The host's part: a builder for each scene of the build list, making what the scene's scripts
// look up or use, with the fields that the Inspector would fill. Art and sound are blank
// placeholders, named for what they show. Scenes without a builder load empty, but for the camera.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Build(string scene)
    {
        Make("Main Camera").AddComponent<Camera>().gameObject.AddComponent<ControllingCameraAspectScript>();
        switch (scene)
        {
            case "Loading bar": LoadingBar(); break;
            case "Start Menu": StartMenu(); break;
            case "Game Menu - Speech Selection": SpeechMenuScene(); break;
            case "Achievements": Achievements(); break;
            case "Avatar Profile": AvatarProfile(); break;
            default: Exercises(scene); break;
        }
    }

    static void LoadingBar()
    {
        var canvas = Make("Canvas");
        var bar = Make("Loading", canvas).AddComponent<loading>();
        bar.LoadingBar = Picture(canvas, "Bar", "loading bar").transform;
        bar.action = Label(canvas, "Action", "");
        bar.TipDisplay = Label(canvas, "Tip", "");
        bar.internetAlert = Make("Internet Alert", canvas, false);
        Label(bar.internetAlert, "Message", "No internet connection. Please connect and try again.");
        Tap(bar.internetAlert, "Reset", bar.ResetApp);
        Set(bar, "speed", 0f);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(GameObject parent, string name, string sprite = null, bool active = true, string tag = "Untagged")
    {
        var image = Make(name, parent, active, tag).AddComponent<Image>();
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static Button Tap(GameObject parent, string name, params UnityAction[] handlers)
    {
        var button = Make(name, parent).AddComponent<Button>();
        foreach (var handler in handlers)
            button.onClick.AddListener(handler);
        return button;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static AudioClip Sound(string name, float length = 1)
    {
        return new AudioClip { name = name, length = length };
    }

    // A field as the Inspector fills it, [SerializeField] ones too.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // A handler chosen by name, as the Inspector wires a button to it.
    static UnityAction Handler(object target, string method)
    {
        return (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, method);
    }
}
