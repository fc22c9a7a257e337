using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Makes in code the objects and references that the scene holds, as the engine would load them,
/// and takes typed commands as clicks on its controls.
/// </summary>
public class Scene : IDisposable
{
    /// <summary>
    /// The options in the order that MyDBConnection.InsertInitialConfig seeds them, so texture n-1
    /// is named after option id n.
    /// </summary>
    static readonly string[] options =
    {
        "Trapper", "Wraith", "Hillbilly", "Nurse", "Shape", "Hag", "Doctor", "Huntress", "Cannibal",
        "Nightmare", "Pig", "Clown", "Spirit", "Legion", "Plague", "Ghost Face", "Demogorgon", "Oni",
        "Deathslinger", "Executioner", "Blight", "Twins", "Trickster", "Nemesis", "Cenobite", "Artist",
        "Onryō", "Dredge", "Mastermind", "Knight", "Skull Merchant"
    };

    /// <summary>
    /// The controls that show only after login, as TwitchConnect.DisableLoginPanel implies.
    /// </summary>
    static readonly string[] loggedInControls =
    {
        "startKillerVote", "resetVoteData", "multipleVoteTog", "twitchIcon", "discordIcon", "githubIcon", "cafeIcon"
    };

    /// <summary>
    /// The control that each command clicks.
    /// </summary>
    static readonly Dictionary<string, string> commandControls = new Dictionary<string, string>
    {
        ["login"] = "loginPanel", ["vote"] = "startKillerVote", ["multi"] = "multipleVoteTog", ["reset"] = "resetVoteData",
        ["twitch"] = "twitchIcon", ["discord"] = "discordIcon", ["github"] = "githubIcon", ["cafe"] = "cafeIcon"
    };

    public readonly GameObject canvas = new GameObject("Canvas");
    public readonly TwitchConnect twitchConnect;
    public readonly ChatKillerVote chatKillerVote;
    public readonly MyDBConnection myDBConnection;
    public readonly MyLinks myLinks;
    public readonly UISettings uiSettings;

    /// <summary>
    /// The scene's serialized references, by the names of the scripts' public fields.
    /// </summary>
    readonly Dictionary<string, object> references = new Dictionary<string, object>();

    /// <summary>
    /// Server is the chat server's address, or null for the one TwitchConnect names.
    /// </summary>
    public Scene(string server)
    {
        var manager = Child(canvas, "Manager");
        twitchConnect = manager.AddComponent<TwitchConnect>();
        chatKillerVote = manager.AddComponent<ChatKillerVote>();
        myDBConnection = manager.AddComponent<MyDBConnection>();
        myLinks = manager.AddComponent<MyLinks>();
        uiSettings = manager.AddComponent<UISettings>();

        for (int n = 1; n <= 31; n++)
        {
            Add<TMP_Text>("Value (" + n + ")").text = "0 %";
            Add<Image>("percentBar" + n).rectTransform.localScale = new Vector3(0, 1, 1);
        }
        for (int n = 1; n <= 3; n++)
        {
            Add<RawImage>("imageToChangeTop" + n).enabled = false;
            Add<Image>("votosBackground" + n).enabled = false;
            Add<TMP_Text>("votesKiller" + n).enabled = false;
        }
        Add<TMP_Text>("totalDeVotos").text = "Total: 0";
        var startButton = Add<Button>("startKillerVote");
        Child(startButton.gameObject, "Text").AddComponent<TMP_Text>().text = "START VOTING";
        references["resetVoteData"] = Add<Button>("resetVote");
        Add<Text>("connectionInfo").text = "Disconnected";
        Add<Image>("killerNameListBG").color = new Color32(36, 36, 36, 255);
        var loginPanel = Child(canvas, "loginPanel");
        references["loginPanel"] = loginPanel;
        foreach (var field in new[] { "botLoginField", "channelField", "oAuthField" })
        {
            references[field] = Child(loginPanel, field).AddComponent<TMP_InputField>();
        }
        foreach (var hidden in loggedInControls)
        {
            Control(hidden).SetActive(false);
        }
        references["killers"] = options.Select(option => new Texture { name = option }).ToArray();
        references["killerList"] = manager;

        foreach (var script in new object[] { twitchConnect, chatKillerVote, myDBConnection, uiSettings })
        {
            foreach (var field in script.GetType().GetFields())
            {
                if (references.TryGetValue(field.Name, out var value))
                {
                    field.SetValue(script, field.FieldType == typeof(GameObject) && value is Component component ? component.gameObject : value);
                }
            }
        }
        twitchConnect.OnChatMessage = new UnityEngine.Events.UnityEvent<string, string>();
        twitchConnect.OnChatMessage.AddListener(chatKillerVote.OnChatMessage);
        twitchConnect.URL = server ?? twitchConnect.URL;
    }

    GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Makes an object with one component and keeps it as the reference of that name.
    /// </summary>
    T Add<T>(string name) where T : Component, new()
    {
        var component = Child(canvas, name).AddComponent<T>();
        references[name] = component;
        return component;
    }

    /// <summary>
    /// The object of a reference, made empty where the scene has nothing else on it.
    /// </summary>
    public GameObject Control(string name)
    {
        if (!references.TryGetValue(name, out var value))
        {
            value = references[name] = Child(canvas, name);
        }
        return value as GameObject ?? ((Component)value).gameObject;
    }

    T Get<T>(string name) where T : Component
    {
        return (T)references[name];
    }

    /// <summary>
    /// Runs one typed command as a click; a hidden control can't be clicked. Returns false on quit.
    /// </summary>
    public bool Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
        if (commandControls.TryGetValue(words[0], out var control) && !Control(control).activeSelf)
        {
            Console.WriteLine(control + " is hidden");
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "login":
                    Get<TMP_InputField>("botLoginField").text = words[1];
                    Get<TMP_InputField>("channelField").text = words[2];
                    Get<TMP_InputField>("oAuthField").text = words[3];
                    twitchConnect.ConnectToTwitch();
                    break;
                case "seed": myDBConnection.InsertInitialConfig(); break;
                case "vote": chatKillerVote.CanVote(); break;
                case "multi": chatKillerVote.ToggleMultipleVote(words[1] == "on"); break;
                case "reset": myDBConnection.ResetData(); break;
                case "green": uiSettings.GreenKillerNameListBG(); break;
                case "grey": uiSettings.DefaultKillerNameListBG(); break;
                case "twitch": myLinks.TwitchURL(); break;
                case "discord": myLinks.DiscordURL(); break;
                case "github": myLinks.GithubURL(); break;
                case "cafe": myLinks.CafeURL(); break;
                case "show": Console.Write(Show()); break;
                case "quit": return false;
                case "": break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
        }
        return true;
    }

    /// <summary>
    /// The screen as text.
    /// </summary>
    public string Show()
    {
        var screen = "";
        foreach (var control in loggedInControls.Prepend("loginPanel"))
        {
            screen += control + ": " + (Control(control).activeSelf ? "shown" : "hidden") + "\n";
        }
        var connectionInfo = Get<Text>("connectionInfo");
        screen += "connectionInfo: " + connectionInfo.text + " (" + connectionInfo.color + ")\n";
        screen += "startKillerVote: " + Control("startKillerVote").GetComponentInChildren<TMP_Text>().text + "\n";
        for (int n = 1; n <= 3; n++)
        {
            var top = Get<RawImage>("imageToChangeTop" + n);
            screen += "top " + n + ": " + (top.enabled ? top.texture?.name + " " + Get<TMP_Text>("votesKiller" + n).text : "hidden") + "\n";
        }
        screen += Get<TMP_Text>("totalDeVotos").text + "\n";
        for (int n = 1; n <= 31; n++)
        {
            screen += "Value (" + n + "): " + Get<TMP_Text>("Value (" + n + ")").text + ", bar " + Get<Image>("percentBar" + n).rectTransform.localScale.x + "\n";
        }
        return screen + "killerNameListBG: " + Get<Image>("killerNameListBG").color + "\n";
    }

    /// <summary>
    /// Takes the scene's objects out, as the engine does when it unloads the scene.
    /// </summary>
    public void Dispose()
    {
        GameObject.Destroy(canvas);
    }
}
