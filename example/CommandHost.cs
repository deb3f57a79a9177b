/*
 * Turns typed command lines into simulated input and engine frames, and renders the live scene
 * hierarchy as text. Execute splits a line into words and dispatches on the first one. Key
 * commands go through SetKey, which updates both the legacy Input state and the action asset.
 * Press and click put one frame after the down and one after the up, so code that polls each frame
 * sees both changes. UI commands find components by object name through Find over Roots, and
 * screen walks the same roots with Print. The held key set is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenleVia;

/// <summary>
/// The player's side of the host: typed commands become input, clicks and frames, and "screen" prints what a
/// screen would show. Keys feed the legacy Input and, through the bindings below, the Player map's actions.
/// </summary>
public class CommandHost
{
    /// <summary>
    /// Each simulated frame advances time by a fixed 1/60 s, so "frames 60" runs one second of game
    /// time.
    /// </summary>
    private const float FrameTime = 1f / 60f;

    /// <summary>
    /// Opposite keys cancel when summed, e.g. W plus S gives zero. W plus D gives (1,1), which
    /// SetKey does not normalise.
    /// </summary>
    private static readonly Dictionary<KeyCode, Vector2> moveKeys = new Dictionary<KeyCode, Vector2>
    {
        [KeyCode.W] = Vector2.up, [KeyCode.UpArrow] = Vector2.up, [KeyCode.S] = -Vector2.up, [KeyCode.DownArrow] = -Vector2.up,
        [KeyCode.D] = Vector2.right, [KeyCode.RightArrow] = Vector2.right, [KeyCode.A] = -Vector2.right, [KeyCode.LeftArrow] = -Vector2.right,
    };

    /// <summary>
    /// Row i holds the two keys that drive action Ability(i+1). Either key in a row being held
    /// counts as pressed.
    /// </summary>
    private static readonly KeyCode[][] abilityKeys =
    {
        new[] { KeyCode.Alpha1, KeyCode.Q }, new[] { KeyCode.Alpha2, KeyCode.E }, new[] { KeyCode.Alpha3, KeyCode.R },
        new[] { KeyCode.Alpha4, KeyCode.F }, new[] { KeyCode.Alpha5, KeyCode.G },
    };

    private readonly InputActionAsset actions;
    /// <summary>
    /// Keys currently down. SetKey rebuilds Move and the ability actions from this whole set, not
    /// from the single key that changed.
    /// </summary>
    private readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

    public CommandHost(InputActionAsset actions)
    {
        this.actions = actions;
    }

    /// <summary>
    /// Execute returns this text for any unknown command word.
    /// </summary>
    public const string Help = "frames N | hold KEY | release KEY | press KEY | mouse X Y | click | button NAME | slider NAME VALUE | "
        + "toggle NAME on|off | dropdown NAME INDEX | screen | quit   (KEY: W A S D, arrows, Alpha1-5, Q E R F G, Escape)";

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Execute(string line)
    {
        // Runs of spaces collapse because empty entries are dropped. A blank or whitespace-only
        // line yields no words and prints nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }

        // Everything after the command word, rejoined with single spaces, so a button label that
        // contains spaces can be matched.
        string rest = string.Join(' ', words.Skip(1));
        switch (words[0].ToLowerInvariant())
        {
            case "frames":
                // Missing or non-numeric arguments throw an index or format exception here;
                // Program's loop catches and prints it.
                Frames(int.Parse(words[1]));
                return "";
            case "hold":
                SetKey(Key(words[1]), true);
                return "";
            case "release":
                SetKey(Key(words[1]), false);
                return "";
            case "press":
                // Holding for one frame and then releasing for one frame lets code that checks
                // each frame see both the key going down and the key coming up.
                SetKey(Key(words[1]), true);
                Frames(1);
                SetKey(Key(words[1]), false);
                Frames(1);
                return "";
            case "mouse":
                // Coordinates are parsed with the invariant culture, so the decimal separator is
                // always '.' whatever the machine's locale. The z coordinate is left at 0.
                Input.SetMousePosition(new Vector3(Number(words[1]), Number(words[2])));
                return "";
            case "click":
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(1);
                return "";
            case "button":
                // Find tries the object name first. Only if no name matches does it try the label:
                // any TMP_Text under the button whose text equals the rest, ignoring case. For
                // example, "button main menu" finds a button labelled "Main Menu".
                Button button = Find<Button>(rest, b => b.GetComponentsInChildren<TMP_Text>().Any(t => Same(t.text, rest)));
                button?.Press();
                // A missing button is reported as text rather than thrown.
                return button == null ? $"no button \"{rest}\"" : "";
            case "slider":
                // Sliders, toggles and dropdowns are looked up by object name only. An unknown
                // name gives null, and the assignment then throws.
                Find<Slider>(words[1], null).value = Number(words[2]);
                return "";
            case "toggle":
                // Only the exact lowercase "on" turns the toggle on. Any other word turns it off.
                Find<Toggle>(words[1], null).isOn = words[2] == "on";
                return "";
            case "dropdown":
                Find<TMP_Dropdown>(words[1], null).value = int.Parse(words[2]);
                return "";
            case "screen":
                return Screen();
            default:
                return Help;
        }
    }

    public void Frames(int count)
    {
        // Stops early once the application is quitting, so a command that triggers Quit does not
        // keep stepping frames.
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            EngineHost.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Key names are KeyCode enum names matched without regard to case, e.g. "alpha1" or "escape".
    /// Unknown names throw.
    /// </summary>
    private static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private void SetKey(KeyCode key, bool down)
    {
        Input.SetKey(key, down);
        if (down)
        {
            held.Add(key);
        }
        else
        {
            held.Remove(key);
        }

        // Move is recomputed from every held direction key. For example, holding D and W and then
        // releasing W sets Move back to (1,0).
        Vector2 move = Vector2.zero;
        foreach (KeyCode moveKey in held.Where(moveKeys.ContainsKey))
        {
            move += moveKeys[moveKey];
        }

        actions["Move"].SetValue(move);
        // Releasing Q while Alpha1 is still held keeps Ability1 pressed, because the row is
        // checked as a whole.
        for (int i = 0; i < abilityKeys.Length; i++)
        {
            actions["Ability" + (i + 1)].SetPressed(abilityKeys[i].Any(held.Contains));
        }
    }

    /// <summary>The root objects of the shown scene and of the DontDestroyOnLoad scene.</summary>
    public static IEnumerable<GameObject> Roots()
    {
        IEnumerable<GameObject> roots = SceneManager.GetActiveScene().GetRootGameObjects();
        // When a GameManager exists, the roots of its scene are listed before the active scene's
        // roots, so Find and Screen visit them first.
        return GameManager.Instance == null ? roots : GameManager.Instance.gameObject.scene.GetRootGameObjects().Concat(roots);
    }

    private static T Find<T>(string name, Func<T, bool> alsoMatches) where T : Component
    {
        List<T> found = Roots().SelectMany(root => root.GetComponentsInChildren<T>()).ToList();
        // A name match anywhere in the list wins over a predicate match earlier in the list. A
        // null predicate means only the name is used.
        return found.FirstOrDefault(c => Same(c.gameObject.name, name)) ?? found.FirstOrDefault(c => alsoMatches != null && alsoMatches(c));
    }

    private static string Screen()
    {
        StringBuilder text = new StringBuilder($"state: {GameManager.CurrentGameState}, time scale {Time.timeScale:0.##}\n");
        foreach (GameObject root in Roots())
        {
            Print(root.transform, 0, text);
        }

        return text.ToString();
    }

    private static void Print(Transform node, int depth, StringBuilder text)
    {
        // Inactive nodes and nodes named "Pool_..." are not printed themselves. PrintPooled
        // decides which of their children appear.
        if (!node.gameObject.activeSelf || node.name.StartsWith("Pool_"))
        {
            PrintPooled(node, depth, text);
            return;
        }

        List<string> parts = new List<string> { node.name };
        // World objects show their position; UI nodes with a RectTransform leave it out.
        if (!(node is RectTransform))
        {
            parts.Add(node.position.ToString());
        }

        foreach (Component component in node.GetComponents<Component>())
        {
            // Each component adds at most one descriptor, and unmatched components give null,
            // which is filtered out before joining. Images appear only when partly filled, and
            // sprites only when flipped. The disabled-trigger arm must stay before the general
            // trigger arm, or it would never be reached.
            parts.Add(component switch
            {
                TMP_Text label => $"\"{label.text}\"",
                Slider slider => $"slider {slider.value:0.##}",
                Toggle toggle => toggle.isOn ? "toggle on" : "toggle off",
                TMP_Dropdown dropdown => "options [" + string.Join(", ", dropdown.options.Select(o => o.text)) + "]",
                Button button => button.interactable ? "button" : "button (disabled)",
                Image image when image.fillAmount < 1f => $"fill {image.fillAmount:0.00}",
                CanvasGroup group => $"alpha {group.alpha:0.00}",
                SpriteRenderer sprite when sprite.flipX => "flipped",
                CharacterHealth health => $"health {health.CurrentHealth:0.#}/{health.MaxHealth:0.#}",
                Collider2D collider when collider.isTrigger && !collider.enabled => "trigger off",
                Collider2D collider when collider.isTrigger => "trigger on",
                _ => null,
            });
        }

        // Indents two spaces per depth level and separates parts with two spaces.
        text.Append(' ', depth * 2).AppendLine(string.Join("  ", parts.Where(p => p != null)));
        foreach (Transform child in node)
        {
            Print(child, depth + 1, text);
        }
    }

    private static void PrintPooled(Transform node, int depth, StringBuilder text)
    {
        foreach (Transform child in node)
        {
            // Because the holder's own activeSelf is checked, an inactive node hides all its
            // children. An active "Pool_" holder shows only its active objects, printed at the
            // holder's own depth.
            if (node.gameObject.activeSelf && child.gameObject.activeSelf)
            {
                Print(child, depth, text);
            }
        }
    }
}
