using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It loads the Loading scene, then reads one command a line from
/// standard input and prints the screen after each. Every command but "frames" runs one frame
/// after its action, as the phone would.
/// </summary>
public static class Program
{
    const string Help = "commands: frames N | click Type.Method [arg] | key Escape | swipe left|right | pause | resume | quit";

    public static void Main()
    {
        Scenes.Register();
        PlayerLoop.Start("Loading");
        Console.WriteLine(Help);
        Console.Write(PlayerLoop.DescribeScreen());
        string line;
        while (!PlayerLoop.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                Run(words);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does with an exception in a button's listener: logged, and play goes on.
                Debug.LogError(e.InnerException);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\n" + Help);
                continue;
            }
            Console.Write(PlayerLoop.DescribeScreen());
        }
        Application.Quit();
        Console.WriteLine("quit");
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                int count = int.Parse(words[1]);
                for (int i = 0; i < count && !PlayerLoop.HasQuit; i++) PlayerLoop.RunFrame();
                return;
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "key":
                PlayerLoop.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "swipe":
                PlayerLoop.Swipe(new Vector2(words[1] == "left" ? -300 : words[1] == "right" ? 300 : throw new ArgumentException("swipe left or right"), 0));
                break;
            case "pause":
                PlayerLoop.Pause(true);
                break;
            case "resume":
                PlayerLoop.Pause(false);
                PlayerLoop.Focus(true);
                break;
            case "quit":
                Application.Quit();
                return;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        // A scene loaded at the end of that frame is shown once it has started.
        if (PlayerLoop.RunFrame()) PlayerLoop.RunFrame();
    }

    /// <summary>A UI button: the method of the scene's component of that type, shown or not.</summary>
    static void Click(string target, string argument)
    {
        string[] parts = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0])
            ?? throw new ArgumentException("no script " + parts[0]);
        UnityEngine.Object component = UnityEngine.Object.FindObjectsOfType(type, true).FirstOrDefault()
            ?? throw new ArgumentException("no " + parts[0] + " in this scene");
        MethodInfo method = type.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public)
            ?? throw new ArgumentException(parts[0] + " has no button " + parts[1]);
        object[] args = method.GetParameters()
            .Select(p => Convert.ChangeType(argument, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, args);
    }
}
