// The engine's part at run time: runs frames at 60 a second, delivers typed input and native events,
// and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using QuadaTix.Framework;
using Renrebex.Sdk;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed commands. Each command sets input or native state and usually steps
/// frames so the game reacts; Screen reads back what is visible.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every tap and hold presses this same fixed screen point.
    /// </summary>
    static readonly Vector3 TapPosition = new Vector3(540, 300, 0);

    /// <summary>
    /// Calls EngineHost.Frame count times; a count of zero or less runs no frame.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineHost.Frame();
    }

    // Runs one typed command; false for quit.
    public static bool Run(string line)
    {
        // Splits into at most two parts, the command word and the rest as its argument, so "config
        // a b" gives the argument "a b". A blank line yields no parts and keeps the loop running.
        var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return true;
        var arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        var native = NativeInterface.Current;
        switch (parts[0])
        {
            case "quit":
                return false;
            case "frames":
                // Parsed with the invariant culture; a missing or non-numeric argument throws a
                // FormatException.
                Frames(int.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "tap":
                // A tap is a one-frame hold, so it runs two frames in all.
                Hold(1);
                break;
            case "hold":
                Hold(int.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(arg);
                break;
            case "key":
                // Escape is the only key accepted; any other name throws.
                if (arg != "escape")
                    throw new ArgumentException("unknown key " + arg);
                EngineHost.PressKey(KeyCode.Escape);
                Frames(1);
                break;
            case "pause":
            case "resume":
                // pause sends true and resume sends false to every object; one frame then runs so
                // the message is handled.
                EngineHost.SendMessageToAll("OnApplicationPause", parts[0] == "pause");
                Frames(1);
                break;
            case "config":
                // The handed-in text is followed by one frame so the game can react to it.
                native.Application.HandInConfiguration(arg);
                Frames(1);
                break;
            case "news":
                native.News.HandInImage(arg);
                Frames(1);
                break;
            case "video":
                // These four flags change without stepping a frame; any argument other than "on"
                // sets them to false.
                native.Video.Loaded = arg == "on";
                break;
            case "reward":
                native.Video.Reward = arg == "on";
                break;
            case "music":
                native.Application.MusicEnabled = arg == "on";
                break;
            case "sfx":
                native.Application.SfxEnabled = arg == "on";
                break;
            default:
                // An unknown command is printed and does not end the loop.
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Holds the button down for the given frames, then releases it and runs one more frame so the
    /// release is seen. For example, "hold 5" runs 6 frames.
    /// </summary>
    static void Hold(int frames)
    {
        EngineHost.MousePosition = TapPosition;
        EngineHost.MouseButton = true;
        Frames(frames);
        EngineHost.MouseButton = false;
        Frames(1);
    }

    // Presses the visible button of that name, as a touch on it would; the native settings have their own close button.
    public static void Click(string name)
    {
        var native = NativeInterface.Current;
        // This name takes the native path only while the native settings are open; otherwise it is
        // looked up like any other button.
        if (name == "CloseNativeSettings" && native && native.Application.SettingsOpen)
            native.Application.CloseSettings();
        else
        {
            // Takes the first visible button with exactly this name; a button that is not
            // interactable counts as missing.
            var button = Find<Button>(b => b.name == name && b.interactable);
            if (button == null)
                throw new ArgumentException("no visible button " + name);
            // Invoking onClick calls the listeners directly, with no pointer events involved.
            button.onClick.Invoke();
        }
        // One frame runs after either path so the game handles the press.
        Frames(1);
    }

    /// <summary>
    /// Returns the first match in the order Visible lists components, or null when none matches.
    /// </summary>
    public static T Find<T>(Predicate<T> match) where T : Component
    {
        foreach (var component in Visible<T>())
            if (match(component))
                return component;
        return null;
    }

    /// <summary>
    /// Collects components root by root, keeping only those whose object is active in the
    /// hierarchy; the list is rebuilt on every call.
    /// </summary>
    static List<T> Visible<T>() where T : Component
    {
        var found = new List<T>();
        foreach (var root in EngineHost.Roots)
            foreach (var component in root.GetComponentsInChildren<T>(false))
                if (component.gameObject.activeInHierarchy)
                    found.Add(component);
        return found;
    }

    public static string Screen()
    {
        var text = new StringBuilder();
        var native = NativeInterface.Current;
        // Until GameManager and its MainView exist, the screen reads only "loading". The lines
        // below dereference both, so this guard must come first.
        if (!MonoSingleton<GameManager>.Instance || !MonoSingleton<GameManager>.Instance.MainView)
        {
            text.AppendLine("loading");
            return text.ToString();
        }
        var layers = new List<string>();
        // A layer counts as shown when its "Container" child is active, which matches how
        // Scenes.Layer builds each layer root.
        foreach (var layer in MonoSingleton<UIManager>.Instance.Layers)
            if (layer.Root.transform.Find("Container").gameObject.activeInHierarchy)
                layers.Add(layer.Layer.ToString());
        text.AppendLine("layers: " + string.Join(", ", layers));
        var texts = new List<string>();
        // Text labels are listed first, then TextMeshPro labels.
        foreach (var label in Visible<Text>())
            texts.Add(label.name + " \"" + label.text + "\"");
        foreach (var label in Visible<TextMeshProUGUI>())
            texts.Add(label.name + " \"" + label.text + "\"");
        text.AppendLine("texts: " + string.Join(" | ", texts));
        var buttons = new List<string>();
        foreach (var button in Visible<Button>())
            buttons.Add(button.interactable ? button.name : button.name + " (off)");
        // CloseNativeSettings is listed so the printed names match what Click accepts.
        if (native && native.Application.SettingsOpen)
            buttons.Add("CloseNativeSettings");
        text.AppendLine("buttons: " + string.Join(", ", buttons));
        var game = MonoSingleton<GameManager>.Instance;
        // Formatted with the invariant culture; the selected slot shows "-" when nothing is
        // selected.
        text.AppendLine(string.Format(CultureInfo.InvariantCulture,
            "round: status {0} | score {1} | height {2} | high score {3} | coins {4} | round coins {5} | ammo {6} | character {7} | selected {8} | background {9} | banner {10} | segments {11}",
            Singleton<Events>.Instance.GameplayStatus, game.CurrentScore, game.CurrentHeight, game.HighScore, game.CurrentCoins,
            game.CurrentRoundCoins, game.FartBehaviour.currentAmmoCount, game.FartBehaviour.SelectedFartConfig.FartName,
            game.MainView.CurrentSelectedFart ? game.MainView.CurrentSelectedFart.FartName : "-",
            MonoSingleton<BackgroundSpawner>.Instance.CurrentBackground.name, native && native.Banner.IsShown ? "up" : "down", MapSpawner.CurrentMapSegmentActiveSpawned));
        return text.ToString();
    }
}
