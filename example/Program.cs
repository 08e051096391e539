// The host's part: loads the scene named on the command line (UIScene by default), then reads commands from
// standard input, one a line, until the input ends or the game quits.
using System;
using System.Linq;
using System.Reflection;
using HVRCORE;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "UIScene");
        string line;
        // The quit flag is checked before each read, so once a command makes the game quit, no
        // further line is read.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Splitting with RemoveEmptyEntries lets repeated spaces count as one, so "frames   3"
            // still gives the two words "frames" and "3". A blank line gives no words and is
            // skipped.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                Run(w);
            }
            catch (Exception e)
            {
                // A failing command prints "?" and its message, and the loop goes on with the next
                // line. This covers a missing word, a number or enum name that does not parse, or
                // no matching component for "call".
                Console.WriteLine("? " + e.Message);
            }
        }
        if (Engine.HasQuit) Console.WriteLine("the game quit");
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "frames":
                // Steps one frame of Scenes.FrameTime at a time, so "frames 20" advances 20 × 0.05
                // = 1 second of game time. It stops early if the game quits partway, and a count
                // of zero or less steps nothing.
                for (int i = int.Parse(w[1]); i > 0 && !Engine.HasQuit; i--) Engine.Step(Scenes.FrameTime);
                break;
            case "press":
            case "release":
                // The button name must match a ButtonType member, as in "press right Trigger".
                // Reaching this line with "release" as the first word sets the button up.
                Hand(w[1]).Press(Enum.Parse<ButtonType>(w[2]), w[0] == "press");
                break;
            case "touch":
            case "untouch":
                Hand(w[1]).Touch(Enum.Parse<ButtonType>(w[2]), w[0] == "touch");
                break;
            case "stick":
                Hand(w[1]).SetStick(float.Parse(w[2]), float.Parse(w[3]));
                break;
            case "available":
                Hand(w[1]).SetAvailable(bool.Parse(w[2]));
                break;
            case "key":
                // Any third word other than "down", including a missing one, is not accepted here;
                // a missing word throws, and any other word counts as key up.
                Engine.SetKey(Enum.Parse<KeyCode>(w[1]), w[2] == "down");
                break;
            case "mouse":
                Engine.SetMouseButton(int.Parse(w[1]), w[2] == "down");
                break;
            case "points":
                // Only the count is used: "points 50" gives 50 feature points, all at the origin,
                // because a new Vector3 array holds zero vectors.
                HVRPlaneTracking.featurePoints = new Vector3[int.Parse(w[1])];
                break;
            case "call":
                Call(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "show":
                // Starts only at root objects; Show walks each one's children itself.
                foreach (GameObject g in Engine.Objects.Where(g => g.transform.parent == null)) Show(g.transform, 0);
                break;
            default:
                Console.WriteLine("? " + w[0]);
                break;
        }
    }

    static HostController Hand(string side)
    {
        // Any side other than "left" picks the right controller.
        return (HostController)(side == "left" ? HVRController.m_LeftController : HVRController.m_RightController);
    }

    /// <summary>
    /// A UI click: calls the method on the first active component of that type, with the argument the button gives.
    /// </summary>
    public static void Call(string component, string method, string arg)
    {
        // "First" follows the order of Engine.Objects, and matching is by the type's plain name
        // without its namespace. First throws when no active object has such a component, and Main
        // reports that error.
        Component target = Engine.Objects.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == component)).First(c => c != null);
        MethodInfo m = target.GetType().GetMethod(method);
        // Each PointerEventData parameter gets a new empty event. Every other parameter gets the
        // same single word, converted to that parameter's type, so "call X Y 3" passes 3 to an int
        // parameter.
        object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData)
            ? new PointerEventData() : Convert.ChangeType(arg, p.ParameterType)).ToArray();
        m.Invoke(target, args);
    }

    static void Show(Transform t, int depth)
    {
        // An inactive object is skipped along with all its children, because the recursion happens
        // only below this check.
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.name;
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is Text text) line += " text=\"" + text.text + "\"";
            if (c is InputField input) line += " input=\"" + input.text + "\"";
            // The sprite is shown by its own name, or by its texture's name when the sprite's name
            // is empty. Scale is printed only when the x scale differs from 1.
            if (c is Image image) line += " sprite=" + (image.sprite == null ? "none" : image.sprite.name != "" ? image.sprite.name : image.sprite.texture?.name) + " color=" + image.color + (image.rectTransform.localScale.x != 1 ? " scale=" + image.rectTransform.localScale : "");
            if (c is Slider slider) line += " value=" + slider.value;
            if (c is CanvasGroup group) line += " alpha=" + group.alpha;
            // A CanvasGroup and a CanvasRenderer on one object print two separate "alpha=" values.
            if (c is CanvasRenderer renderer) line += " alpha=" + renderer.GetAlpha();
            if (c is AudioSource audio && audio.isPlaying) line += " playing";
            if (c is Animator animator) line += string.Concat(animator.floats.Select(f => " " + f.Key + "=" + f.Value));
        }
        Console.WriteLine(line);
        // Each level indents two more spaces; a grandchild of a root starts with four.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
