// The host's part of the example: it loads the scene, runs its first frames, then reads commands,
// one a line, from standard input, as the player's taps and the passing of time would come to the
// game. Without input it prints the scene and ends. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Loads the scene and runs 0.1 s of frames, which PlayerLoop.Frames rounds up to ceil(0.1 ×
    /// 30) = 3. This means every active behaviour has had Awake, Start and Update before the first
    /// command is read.
    /// </summary>
    public static void Main()
    {
        Scene.Load();
        PlayerLoop.Run(0.1f);
        bool anyCommand = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped and do not count as commands, so
            // input holding only these still ends with the scene printout.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            anyCommand = true;
            try
            {
                Console.Write(Execute(line));
            }
            catch (Exception e)
            {
                // A handler run through reflection throws a TargetInvocationException around its
                // own exception, and the inner one carries the handler's message. An error stops
                // only that line, and reading goes on.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        if (!anyCommand)
        {
            Console.Write(Execute("show"));
        }
    }

    /// <summary>Runs one command and gives back what it prints.</summary>
    public static string Execute(string line)
    {
        // The line is cut at its first space into the command and the rest, and the rest is cut
        // again into a first argument and everything after it. For example, "set
        // Teach.CurTeachStatus 12" gives args ["Teach.CurTeachStatus", "12"].
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap":
                return Tap(rest);
            case "call":
                return Call(args[0], args.Length > 1 ? args[1] : null);
            case "set":
                Member(args[0], args[1]);
                return "";
            case "get":
                return Format(Member(args[0], null)) + "\n";
            // Only the exact text "open office" matches here, and any other "open" falls to the
            // default case. The copy is placed directly under UICalledManager, so OpenUIID is not
            // changed and the map keeps touch control.
            case "open" when rest == "office":
                Object.Instantiate(Scene.OfficePrefab, UICalledManager.Instance.transform);
                return "";
            case "wait":
                // Seconds are read with the invariant culture and become whole frames rounded up,
                // so "wait 1" runs 30 frames and "wait 0.01" runs one.
                PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return "";
            case "show":
                var text = new StringBuilder();
                // FindObjectsOfType returns only components of active objects, so roots that stay
                // inactive, such as the templates Scene keeps for copying, are not printed.
                foreach (Transform root in Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null))
                {
                    Show(root, "", text);
                }
                return text.ToString();
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    /// <summary>A touch: the wired handler runs if the button is active and enabled.</summary>
    private static string Tap(string path)
    {
        // GameObject.Find matches the end of an active object's path, so "BG/BT_Task" and
        // "UI_MainMenu/BG/BT_Task" find the same button. An inactive button is reported as
        // missing, not as disabled.
        Button button = GameObject.Find(path)?.GetComponent<Button>();
        if (button == null)
        {
            return "no active button at " + path + "\n";
        }
        if (!button.enabled)
        {
            return path + " is disabled\n";
        }
        // A button wired without a target, like the menu's BT_GoToStore, does nothing. Otherwise
        // the handler is looked up by name among public methods, and it gets the stored argument
        // only when one was set.
        if (button.onClickTarget != null)
        {
            button.onClickTarget.GetType().GetMethod(button.onClickMethod)
                .Invoke(button.onClickTarget, button.onClickArgument.HasValue ? new object[] { button.onClickArgument.Value } : null);
        }
        return "";
    }

    private static string Call(string name, string argument)
    {
        // Everything before the last dot is resolved as a member path, and the part after it names
        // the method. For example, "call MarketManager.FlashMap" runs FlashMap on the active
        // MarketManager component.
        object target = Member(name.Substring(0, name.LastIndexOf('.')), null);
        string member = name.Substring(name.LastIndexOf('.') + 1);
        // This takes the first public method of that name with 0 parameters when no argument is
        // given, or 1 parameter when one is given. The argument text is parsed to that parameter's
        // type, and a void method prints nothing.
        MethodInfo method = target.GetType().GetMethods()
            .First(m => m.Name == member && m.GetParameters().Length == (argument == null ? 0 : 1));
        object[] values = argument == null ? null : new[] { Parse(argument, method.GetParameters()[0].ParameterType) };
        object result = method.Invoke(target, values);
        return method.ReturnType == typeof(void) ? "" : Format(result) + "\n";
    }

    /// <summary>
    /// Reads TYPE.MEMBER, where TYPE is the scene's component of that type, else the type's static
    /// instance, and MEMBER a chain of fields and properties, each may be indexed: a.b[i].c. With a
    /// value, sets the last one.
    /// </summary>
    private static object Member(string path, string value)
    {
        string[] parts = path.Split('.');
        // The type name is tried first in the assembly holding UI_MainMenu. It is then tried in
        // the assembly holding SDKManager, first bare and then with a UnityEngine. prefix.
        Type type = typeof(UI_MainMenu).Assembly.GetType(parts[0]) ?? typeof(SDKManager).Assembly.GetType(parts[0]) ??
                    typeof(SDKManager).Assembly.GetType("UnityEngine." + parts[0]) ?? throw new InvalidOperationException("no type " + parts[0]);
        // The starting object is the first active component of the type, else a public static
        // field or property typed as the type itself, such as FormatChange.instance. If neither
        // exists the target stays null, which still lets the chain read static members.
        object target = Object.FindObjectsOfType(type).FirstOrDefault()
                        ?? type.GetFields(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(f => f.FieldType == type)?.GetValue(null)
                        ?? type.GetProperties(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(p => p.PropertyType == type)?.GetValue(null);
        for (int i = 1; i < parts.Length; i++)
        {
            string member = parts[i];
            int index = -1;
            if (member.EndsWith("]"))
            {
                // For "ShopList[3]" the index is 3 and the member is ShopList. Only one index at
                // the end of a part is read.
                index = int.Parse(member.Substring(member.IndexOf('[') + 1).TrimEnd(']'));
                member = member.Substring(0, member.IndexOf('['));
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo field = type.GetField(member, flags);
            PropertyInfo property = type.GetProperty(member, flags);
            Type memberType = field?.FieldType ?? property?.PropertyType ?? throw new InvalidOperationException("no member " + member);
            object current = field != null ? field.GetValue(target) : property.GetValue(target);
            // Only the last part is assigned, and only when a value was given. An indexed last
            // part writes into the existing array in place.
            if (i == parts.Length - 1 && value != null)
            {
                if (index >= 0)
                {
                    ((Array)current).SetValue(Parse(value, memberType.GetElementType()), index);
                }
                else if (field != null)
                {
                    field.SetValue(target, Parse(value, memberType));
                }
                else
                {
                    property.SetValue(target, Parse(value, memberType));
                }
                return null;
            }
            target = index >= 0 ? ((Array)current).GetValue(index) : current;
            type = target?.GetType();
        }
        return target;
    }

    private static object Parse(string text, Type type)
    {
        // BigInteger is not IConvertible, so it gets its own parse. Nullable types parse as their
        // underlying type, and the invariant culture reads "0.5" with a dot.
        return type == typeof(BigInteger)
            ? BigInteger.Parse(text)
            : Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
    }

    private static string Format(object value)
    {
        // The Component case comes before the Object case because every component is also an
        // Object. A component prints its object's name and world position, other engine objects
        // print their name, and arrays format each element in turn.
        switch (value)
        {
            case null:
                return "null";
            case Component component:
                return component.gameObject.name + " at " + component.transform.position;
            case Object obj:
                return obj.name;
            case Array array:
                return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
            default:
                return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>An active object with its text, sprite, value and disabled button, then its children.</summary>
    private static void Show(Transform node, string indent, StringBuilder text)
    {
        GameObject go = node.gameObject;
        // Returning here skips the inactive object's whole subtree, and each child level is
        // indented two more spaces.
        if (!go.activeInHierarchy)
        {
            return;
        }
        text.Append(indent).Append(go.name);
        if (go.GetComponent<Text>() != null)
        {
            text.Append(" \"").Append(go.GetComponent<Text>().text).Append('"');
        }
        if (go.GetComponent<TMPro.TextMeshPro>() != null)
        {
            text.Append(" \"").Append(go.GetComponent<TMPro.TextMeshPro>().text).Append('"');
        }
        if (go.GetComponent<Image>()?.sprite != null)
        {
            text.Append(" [").Append(go.GetComponent<Image>().sprite.name).Append(']');
        }
        if (go.GetComponent<Slider>() != null)
        {
            text.Append(" slider ").Append(go.GetComponent<Slider>().value).Append('/').Append(go.GetComponent<Slider>().maxValue);
        }
        if (go.GetComponent<Button>()?.enabled == false)
        {
            text.Append(" (disabled)");
        }
        text.Append('\n');
        foreach (Transform child in node)
        {
            Show(child, indent + "  ", text);
        }
    }
}
