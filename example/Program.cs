using System;
using System.Globalization;
using UnityEngine;

GameScene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}

/// <summary>
/// Typed commands as the player's mouse and keyboard: wait SECONDS, move X Y, click X Y, key NAME,
/// type TEXT, press BUTTON, show. Each but wait and show runs one frame after its input.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                for (var i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
                {
                    Engine.Frame();
                }
                return;
            case "move" or "click" when Point(rest) is Vector3 point:
                Input.mousePosition = point;
                if (words[0] == "click")
                {
                    Input.Click();
                }
                break;
            case "key" when Enum.TryParse<KeyCode>(rest, out var key):
                Input.Release(key);
                break;
            case "type":
                Input.Type(words.Length > 1 ? words[1] : "");
                break;
            case "press" when GameObject.Find(rest)?.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button button:
                button.onClick.Invoke();
                break;
            case "show":
                foreach (var shown in Engine.Show())
                {
                    Console.WriteLine(shown);
                }
                return;
            case "":
                return;
            default:
                Console.WriteLine("unknown command, button, key or bad number: " + line);
                return;
        }
        Engine.Frame();
    }

    static Vector3? Point(string text)
    {
        var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return parts.Length == 2
            && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
            && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)
            ? new Vector3(x, y) : null;
    }
}
