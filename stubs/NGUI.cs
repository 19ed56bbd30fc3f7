// Stand-in for the NGUI UI kit: a small working replacement of the members that the game calls.
// Nothing is drawn; labels, sprites, toggles and buttons hold their state, and a button runs its
// onClick when the host sends it OnClick, as NGUI does on a touch.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
    public float cellWidth = 200f;

    // Lays the children out in a row, in order.
    public void Reposition() {
        int i = 0;
        foreach (Transform child in transform)
            child.position = transform.position + new Vector3(cellWidth * i++, 0f, 0f);
    }
}

public class UIButton : MonoBehaviour {
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    void OnClick() {
        if (!isEnabled)
            return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : MonoBehaviour {
    public bool value;
}

public class UIScrollBar : MonoBehaviour {
    public float value;
}

public class UILabel : MonoBehaviour {
    public string text;
}

public class UISprite : MonoBehaviour {
    public string spriteName;
}

public static class NGUITools {
    public static GameObject AddChild(GameObject parent, GameObject prefab) {
        GameObject child = (GameObject)Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.layer = parent.layer;
        return child;
    }
}

public class EventDelegate {
    public delegate void Callback();

    private Callback callback;

    public static void Add(List<EventDelegate> list, Callback callback) {
        list.Add(new EventDelegate { callback = callback });
    }

    public static void Execute(List<EventDelegate> list) {
        foreach (EventDelegate d in list)
            d.callback();
    }
}

// The game's strings, from Resources/Localization.txt: a key=value line each.
public static class Localization {
    private static Dictionary<string, string> strings;

    public static string Get(string key) {
        if (strings == null) {
            strings = new Dictionary<string, string>();
            foreach (string line in ((TextAsset)Resources.Load("Localization")).text.Split('\n')) {
                int i = line.IndexOf('=');
                if (0 < i)
                    strings[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
            }
        }
        string value;
        return strings.TryGetValue(key, out value) ? value : key;
    }
}

public class TweenScale : MonoBehaviour {
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
}

// Plays the object's TweenScale at once: forward ends at its to, backward at its from.
public class UIPlayTween : MonoBehaviour {
    public void Play(bool forward) {
        TweenScale tween = GetComponent<TweenScale>();
        transform.localScale = forward ? tween.to : tween.from;
    }
}
