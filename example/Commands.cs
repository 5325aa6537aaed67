using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's typed commands, one a line: the taps, tilts and keys Unity would hand in, the ad
/// network's report, the passing of time, and a print of what the screen shows.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Loads "Menu" first, as the game does, and shows its first frame.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Host.LoadScene("Menu");
        Host.Frame();
    }

    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        Host.Print("> " + line);
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string name = parts.Length > 1 ? parts[1] : "";
        GameObject target = null;
        if (parts[0] == "click" || parts[0] == "press" || parts[0] == "release" || parts[0] == "slide" || parts[0] == "type")
        {
            target = FindActive(name, parts[0] == "click");
            if (target == null)
            {
                Host.Print("[host] nothing active named " + name);
                return;
            }
        }
        switch (parts[0])
        {
            case "click":
                UICamera.Click(target);
                break;
            case "press":
                target.SendMessage("OnPointerDown");
                break;
            case "release":
                target.SendMessage("OnPointerUp");
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(name), 0, 0);
                break;
            case "key":
                Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name));
                break;
            case "slide":
                target.GetComponent<UISlider>().value = Number(parts[2]);
                break;
            case "type":
                target.GetComponent<UIInput>().value = parts.Length > 2 ? parts[2] : "";
                break;
            case "reward":
                RiseSdk.Instance.RewardAdWatched(int.Parse(name));
                break;
            case "wait":
                Host.Run(Number(name));
                return;
            case "screen":
                Screen();
                return;
            default:
                Host.Print("[host] unknown command " + parts[0]);
                return;
        }
        // Input counts from the next frame on, as in the engine.
        Host.Frame();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The first active object with that name or path ending; for a click, one that can be hit.
    /// </summary>
    static GameObject FindActive(string name, bool button)
    {
        foreach (GameObject go in Host.Objects)
        {
            if (go.activeInHierarchy && (go.name == name || Path(go).EndsWith("/" + name))
                && (!button || go.GetComponent<Collider>() != null))
            {
                return go;
            }
        }
        return null;
    }

    static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// Every active label, sprite, slider and input, the playing sounds, and where the bike, the
    /// camera and the NPC cars are.
    /// </summary>
    public static void Screen()
    {
        foreach (GameObject go in Host.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            string path = Path(go);
            if (go.GetComponent<UILabel>() != null)
            {
                Host.Print("  " + path + " = " + go.GetComponent<UILabel>().text.Replace("\n", " | "));
            }
            if (go.GetComponent<UIButtonMessage>() != null)
            {
                Host.Print("  " + path + " (button)");
            }
            if (go.GetComponent<UISprite>() != null)
            {
                Host.Print("  " + path + " sprite, alpha " + go.GetComponent<UISprite>().alpha.ToString("F2", CultureInfo.InvariantCulture));
            }
            if (go.GetComponent<UISlider>() != null)
            {
                Host.Print("  " + path + " slider = " + go.GetComponent<UISlider>().value.ToString("F2", CultureInfo.InvariantCulture));
            }
            if (go.GetComponent<UIInput>() != null)
            {
                Host.Print("  " + path + " input = " + go.GetComponent<UIInput>().value);
            }
            // Each tree's sounds once, from its root.
            AudioSource[] sources = go.transform.parent == null ? go.GetComponentsInChildren<AudioSource>() : new AudioSource[0];
            foreach (AudioSource source in sources)
            {
                if (source.isPlaying)
                {
                    Host.Print("  sound " + source.clip.name + ", volume " + source.volume.ToString("F2", CultureInfo.InvariantCulture));
                }
            }
            if (go.GetComponent<MotoControl>() != null)
            {
                Host.Print("  bike " + go.transform.position + ", speed " + (int)go.GetComponent<MotoControl>().MotoMoveSpeed);
            }
            if (go.GetComponent<Camera>() != null)
            {
                Host.Print("  camera " + go.transform.position);
            }
            if (go.GetComponent<NpcCarControl>() != null)
            {
                Host.Print("  car " + go.name + " " + go.transform.position);
            }
        }
    }
}
