using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's commands: what a person does to the running game (wait, tap, touch, drag, click a button,
/// type into a field, pause), what a scene's wired UI event does (call), and what they see (show).
/// Object paths are hierarchy paths such as "Canvas/MenuCanvas/PlayButton".
/// </summary>
public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Runs one command line; false after quit. A failing command prints its error and the player goes on.
    /// </summary>
    public bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0)
        {
            return true;
        }
        if (line.StartsWith("#"))
        {
            output.WriteLine(line);
            return true;
        }
        output.WriteLine("> " + line);
        List<string> words = Split(line);
        try
        {
            switch (words[0])
            {
                case "wait": EngineHost.Run(Number(words[1])); break;
                case "scene": SceneManager.LoadScene(words[1]); EngineHost.Step(); break;
                case "click": Click(Find(words[1])); break;
                case "call": Call(Find(words[1]), words[2], words.Count > 3 ? words[3] : null); break;
                case "type": Find(words[1]).GetComponent<InputField>().text = words.Count > 2 ? words[2] : string.Empty; break;
                case "tap": Tap(words.Count > 2 ? new Vector3(Number(words[1]), Number(words[2]), 0f) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f)); break;
                case "touch": Touch(int.Parse(words[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2], true), new Vector2(Number(words[3]), Number(words[4]))); break;
                case "drag": Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4]))); break;
                case "pause": EngineHost.Broadcast("OnApplicationPause", words[1] == "on"); EngineHost.Step(); break;
                case "show": Show(words.Count > 1 ? Find(words[1]) : null); break;
                case "quit": return false;
                default: output.WriteLine("unknown command '" + words[0] + "'"); break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
        }
        return true;
    }

    /// <summary>
    /// A press and release over a UI element: the element takes the click (a Button's onClick or a pointer
    /// click handler) and, as in Unity, the game is told the pointer is over UI for those frames.
    /// </summary>
    void Click(GameObject target)
    {
        if (!target.activeInHierarchy)
        {
            output.WriteLine(target.name + " is not shown");
            return;
        }
        EventSystem.PointerOverUI = true;
        Input.SetMouse(true, target.transform.position);
        IPointerClickHandler handler = target.GetComponents<Component>().OfType<IPointerClickHandler>().FirstOrDefault();
        if (handler != null)
        {
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        else
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        EngineHost.Step();
        Input.SetMouse(false, target.transform.position);
        EngineHost.Step();
        EventSystem.PointerOverUI = false;
    }

    /// <summary>
    /// Calls Component.Method on the object with no argument or one: "@path" passes that object (or its
    /// component of the parameter's type), anything else is converted to the parameter's type.
    /// </summary>
    void Call(GameObject target, string member, string argument)
    {
        int dot = member.LastIndexOf('.');
        string typeName = member.Substring(0, dot), methodName = member.Substring(dot + 1);
        Component component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
        if (component == null)
        {
            throw new InvalidOperationException(target.name + " has no " + typeName);
        }
        int count = argument == null ? 0 : 1;
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName && (m.GetParameters().Length == count || (count == 0 && m.GetParameters().All(p => p.IsOptional))));
        if (method == null)
        {
            throw new InvalidOperationException(typeName + " has no method " + methodName + " taking " + count + " argument(s)");
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = argument == null ? parameters.Select(p => p.DefaultValue).ToArray()
            : new[] { Convert(argument, parameters[0].ParameterType) };
        object result = method.Invoke(component, values);
        if (method.ReturnType != typeof(void))
        {
            output.WriteLine("= " + result);
        }
        EngineHost.Step();
    }

    object Convert(string argument, Type type)
    {
        if (argument.StartsWith("@"))
        {
            GameObject other = Find(argument.Substring(1));
            return type == typeof(GameObject) ? other : (object)other.GetComponents<Component>().First(type.IsInstanceOfType);
        }
        if (type == typeof(string))
        {
            return argument;
        }
        return type.IsEnum ? Enum.Parse(type, argument, true) : System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
    }

    void Tap(Vector3 position)
    {
        Input.SetMouse(true, position);
        EngineHost.Step();
        Input.SetMouse(false, position);
        EngineHost.Step();
    }

    /// <summary>
    /// One frame with the finger in that phase; a finger that stays down is Stationary afterwards.
    /// </summary>
    void Touch(int finger, TouchPhase phase, Vector2 position)
    {
        Input.SetTouches(new Touch(finger, position, phase));
        EngineHost.Step();
        bool lifted = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
        Input.SetTouches(lifted ? new Touch[0] : new[] { new Touch(finger, position, TouchPhase.Stationary) });
    }

    /// <summary>
    /// Press at the first point, move over 10 frames, release at the second (as a touch and as the mouse).
    /// </summary>
    void Drag(Vector2 from, Vector2 to)
    {
        Input.SetMouse(true, from);
        Touch(0, TouchPhase.Began, from);
        for (int i = 1; i <= 10; i++)
        {
            Touch(0, TouchPhase.Moved, new Vector2(from.x + (to.x - from.x) * i / 10f, from.y + (to.y - from.y) * i / 10f));
        }
        Input.SetMouse(false, to);
        Touch(0, TouchPhase.Ended, to);
    }

    /// <summary>
    /// Prints the active objects as an indented tree (all of them, or one subtree) with what is seen of
    /// them: texts, input fields, toggles, buttons, bars that are not full, sprites' places, the music.
    /// </summary>
    void Show(GameObject root)
    {
        if (root != null && !root.activeInHierarchy)
        {
            output.WriteLine(root.name + " is not shown");
            return;
        }
        IEnumerable<GameObject> roots = root != null ? new[] { root }
            : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
        foreach (GameObject go in roots)
        {
            ShowTree(go, 0);
        }
    }

    void ShowTree(GameObject go, int depth)
    {
        if (!go.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        foreach (Component component in go.GetComponents<Component>())
        {
            line.Append(Describe(component));
        }
        output.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            ShowTree(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    static string Describe(Component component)
    {
        CultureInfo invariant = CultureInfo.InvariantCulture;
        switch (component)
        {
            case Text text:
                string faded = text.color.a < 1f ? string.Format(invariant, " [alpha {0:0.00}]", text.color.a) : string.Empty;
                return " \"" + text.text.Replace("\n", "\\n") + "\"" + faded;
            case InputField field:
                return " [input \"" + field.text + "\"]";
            case Toggle toggle:
                return toggle.isOn ? " [on]" : " [off]";
            case Button _:
                return " [button]";
            case Image image:
                return image.fillAmount < 1f ? string.Format(invariant, " [fill {0:0.00}]", image.fillAmount) : string.Empty;
            case SpriteRenderer sprite:
                Vector3 p = sprite.transform.position;
                return string.Format(invariant, " at ({0:0.0}, {1:0.0}) {2:0}°", p.x, p.y, sprite.transform.eulerAngles.z);
            case AudioSource audio:
                return audio.isPlaying && audio.clip != null
                    ? string.Format(invariant, " [music {0} {1:0.0}/{2:0.0} s]", audio.clip.name, audio.time, audio.clip.length)
                    : string.Empty;
            default:
                return string.Empty;
        }
    }

    static GameObject Find(string path)
    {
        GameObject go = EngineHost.Find(path);
        if (go == null)
        {
            throw new InvalidOperationException("no object '" + path + "'");
        }
        return go;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Words separated by spaces; "double quotes" keep spaces inside one word ("" is an empty word).
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line)
        {
            if (c == '"')
            {
                quoted = !quoted;
                word = word ?? new StringBuilder();
            }
            else if (c == ' ' && !quoted)
            {
                if (word != null)
                {
                    words.Add(word.ToString());
                }
                word = null;
            }
            else
            {
                (word = word ?? new StringBuilder()).Append(c);
            }
        }
        if (word != null)
        {
            words.Add(word.ToString());
        }
        return words;
    }
}
