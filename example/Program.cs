// The example host: does the engine's part for the game's scripts and no more. It makes the
// scene, an object with the start component named on the command line, runs frames at a fixed
// step and reads commands one a line from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame is 1/60 s. A wait is rounded to whole frames, so "wait 0.5" runs 0.5 / STEP = 30
    /// frames, while "wait 0.005" gives 0.3 and runs none.
    /// </summary>
    private const float STEP = 1f / 60f;

    public static void Main(string[] args)
    {
        // The start type is matched by simple name among the types of GameStart's assembly. First
        // throws when none matches, and args[0] must be given.
        Type start = typeof(GameStart).Assembly.GetTypes().First(t => t.Name == args[0]);
        GameObject host = new GameObject(args[0]);
        host.AddComponent(start);
        EngineHost.Step(STEP);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting at most once keeps any spaces in the argument. Commands that read words[1]
            // need one, or indexing throws.
            string[] words = line.Trim().Split(' ', 2);
            // Each command is echoed before its output, so printed lines follow the command that
            // caused them.
            Console.WriteLine("> " + line);
            // There is no default case, so an unknown command is only echoed.
            switch (words[0])
            {
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(words[1]) / STEP); i > 0; i--)
                    {
                        EngineHost.Step(STEP);
                    }
                    break;
                case "tap":
                    // One frame follows the press so that frame's updates can read it.
                    EngineHost.Press(null);
                    EngineHost.Step(STEP);
                    break;
                case "click":
                    // The result is null when no active object has that name or when it has no
                    // Button; the message below covers both cases.
                    Button button = GameObject.Find(words[1])?.GetComponents<Button>().FirstOrDefault();
                    if (button == null)
                    {
                        Console.WriteLine("no active button " + words[1]);
                        break;
                    }
                    button.onClick.Invoke();
                    EngineHost.Step(STEP);
                    break;
                case "send":
                    // The message goes only to the start object made above, naming the method in
                    // words[1].
                    host.SendMessage(words[1]);
                    EngineHost.Step(STEP);
                    break;
                case "show":
                    Show();
                    break;
            }
        }
    }

    // The active objects, with where they are and what they show.
    private static void Show()
    {
        // Each Transform stands for one object, and the objects are printed in the order the
        // search returns them.
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string text = Path(transform) + " at " + transform.position;
            foreach (Component component in transform.gameObject.GetComponents<Component>())
            {
                switch (component)
                {
                    case LineRenderer line:
                        text += ", " + line.sharedMaterial.name + " " + line.sharedMaterial.color + " from " + line.GetPosition(0) + " to " + line.GetPosition(line.positionCount - 1);
                        break;
                    case SpriteRenderer sprite:
                        text += ", colour " + sprite.color;
                        break;
                    case Text label:
                        text += ", text \"" + label.text + "\"";
                        break;
                    case Animator animator:
                        text += ", state " + animator.state;
                        break;
                    // For a camera the transform's rotation is printed, not any camera setting.
                    case Camera:
                        text += ", rotation " + transform.rotation;
                        break;
                }
            }
            Console.WriteLine("  " + text);
        }
    }

    /// <summary>
    /// Builds the path by recursing to the root, joining names with '/': an object "Panel" under
    /// "Canvas" gives "Canvas/Panel".
    /// </summary>
    private static string Path(Transform transform)
    {
        return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
    }
}
