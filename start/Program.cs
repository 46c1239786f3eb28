// The start: does Unity's part and no more. It creates the scene's objects and wires them as the scene would,
// hands in the server setting and the logged-in user, plays, makes the button calls and prints the screen.
// Usage: [--server URL] [--user ID] [--data DIR] PATTERN [METHOD[:ARG,ARG…]]…
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Cydafen_Android_ClassDLL;
using UnityEngine;
using UnityEngine.UI;

List<string> words = args.ToList();
string Option(string name, string fallback)
{
    int at = words.IndexOf(name);
    if (at < 0) return fallback;
    string value = words[at + 1];
    words.RemoveRange(at, 2);
    return value;
}
string server = Option("--server", "http://127.0.0.1:8080");
string user = Option("--user", string.Empty);
Application.persistentDataPath = Option("--data", Application.persistentDataPath);
Scene scene = Scene.Load(server, user, (AssetLoadEnum)Enum.Parse(typeof(AssetLoadEnum), words[0]));
foreach (string call in words.Skip(1))
{
    scene.Click(call);
}
Console.Write(scene.Screen());

public class Scene
{
    public JsonAnalysis json;

    // Sets what the Android side hands in, builds the scene and plays until every coroutine is done.
    public static Scene Load(string server, string userID, AssetLoadEnum pattern)
    {
        JsonAnalysis.server = server;
        PublicVariableStorage.userID = userID;
        JsonAnalysis.Pattern = pattern;
        Scene scene = new Scene();
        Player.Play();
        return scene;
    }

    Scene()
    {
        json = new JsonAnalysis
        {
            MessageText = new Text(),
            pagin = new Pagin { items = Slots(4) },
            follow_paging = new FollowPaging { items = Slots(4) },
            pageNumber = new PageNumberPaging { numbers = Slots(5) },
            switchPatt = new SwitchPattern
            {
                firstLevelMenu = new Text(), twoLevelMenu = new Text(), threeLevelMenu = new Text { text = "1" },
                leftMenu = new Text(), rightMenu = new Text()
            }
        };
        //页码条从1开始
        json.pageNumber.Initialization();
    }

    static Text[] Slots(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Text()).ToArray();
    }

    // A button's OnClick: a public method of JsonAnalysis with its arguments, e.g. byWiki:3,true; then play.
    public void Click(string call)
    {
        string[] parts = call.Split(':');
        string[] values = parts.Length > 1 ? parts[1].Split(',') : new string[0];
        MethodInfo method = typeof(JsonAnalysis).GetMethods().First(m => m.Name == parts[0] && m.GetParameters().Length == values.Length);
        object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(values[i], p.ParameterType)).ToArray();
        method.Invoke(json, arguments);
        Player.Play();
    }

    public string[] Items { get { return json.pagin.items.Select(t => t.text).ToArray(); } }
    public string[] Channels { get { return json.follow_paging.items.Select(t => t.text).ToArray(); } }

    public string Screen()
    {
        SwitchPattern menus = json.switchPatt;
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("message: " + json.MessageText.text);
        screen.AppendLine("menus: first=" + menus.firstLevelMenu.text + " second=" + menus.twoLevelMenu.text + " page=" + menus.threeLevelMenu.text
            + " (item selector: " + menus.selectItemPage + ") left=" + menus.leftMenu.text + " right=" + menus.rightMenu.text);
        screen.AppendLine("channels: " + string.Join(" / ", Channels));
        screen.AppendLine("page numbers: " + string.Join(" ", json.pageNumber.numbers.Select(t => t.text)));
        screen.AppendLine("items:");
        foreach (string item in Items)
        {
            screen.AppendLine("  - " + item);
        }
        return screen.ToString();
    }
}
