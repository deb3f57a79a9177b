using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the plain objects that a scene file would hold: UI nodes, texts, images and controls (blank art).
/// </summary>
public static class Ui
{
    public static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject node = EngineHost.NewPrefab(name, components.Prepend(typeof(RectTransform)).ToArray());
        if (parent != null)
        {
            node.transform.SetParent(parent, false);
        }

        return node;
    }

    public static GameObject WorldNode(string name, Transform parent, params Type[] components)
    {
        GameObject node = EngineHost.NewPrefab(name, components);
        if (parent != null)
        {
            node.transform.SetParent(parent, false);
        }

        return node;
    }

    public static T Add<T>(GameObject target, params object[] fields) where T : Component
    {
        T component = target.AddComponent<T>();
        SerializedData.Set(component, fields);
        return component;
    }

    public static TMP_Text Text(string name, Transform parent, string text = "")
    {
        TMP_Text label = Node(name, parent, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    public static Image Image(string name, Transform parent)
    {
        return Node(name, parent, typeof(Image)).GetComponent<Image>();
    }

    public static Button Button(string name, Transform parent, string label)
    {
        GameObject node = Node(name, parent, typeof(Image), typeof(Button));
        Text("Label", node.transform, label);
        return node.GetComponent<Button>();
    }

    /// <summary>
    /// A menu object whose child 0 is its panel, as UIMenuManager expects. Lists that a menu fills with GetComponentInChildren
    /// while it is closed sit beside the panel, not in it, since that lookup skips inactive objects.
    /// </summary>
    public static GameObject Menu<T>(string name, Transform parent, out Transform panel) where T : Component
    {
        GameObject menu = Node(name, parent, typeof(Image));
        panel = Node("Panel", menu.transform).transform;
        panel.gameObject.SetActive(false);
        menu.AddComponent<T>();
        SerializedData.Set(menu.GetComponent<T>(), "menuParent", panel.gameObject, "closedPos", new Vector2(0, -1000));
        return menu;
    }

    /// <summary>An entry of an upgrade list: icon, name and description under a button.</summary>
    public static GameObject UpgradeEntry()
    {
        GameObject entry = Node("UpgradeEntry", null, typeof(Image), typeof(Button), typeof(ZenleVia.UpgradeButtonProperties));
        SerializedData.Set(entry.GetComponent<ZenleVia.UpgradeButtonProperties>(),
            "UpgradeIcon", Image("Icon", entry.transform),
            "UpgradeNameText", Text("Name", entry.transform),
            "UpgradeDescriptionText", Text("Description", entry.transform));
        return entry;
    }
}
