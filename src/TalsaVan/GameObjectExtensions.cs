/*
 * Helpers that set a label's text, an object's active flag, a sprite's name or a button's enabled
 * state on a descendant. The descendant is found with Transform.FindChild from a name or a
 * slash-separated path. A path that matches nothing, or a child lacking the component, ends in a
 * NullReferenceException.
 */
using UnityEngine;

namespace TalsaVan {
    // Sets a child of a GameObject, found by its name or path.
    public static class GameObjectExtensions {
        public static void SetChildLabel(this GameObject go, string path, string text) {
            go.transform.FindChild(path).GetComponent<UILabel>().text = text;
        }

        public static void SetChildActive(this GameObject go, string path, bool active) {
            go.transform.FindChild(path).gameObject.SetActive(active);
        }

        public static void SetChildSprite(this GameObject go, string path, string spriteName) {
            go.transform.FindChild(path).GetComponent<UISprite>().spriteName = spriteName;
        }

        public static void SetChildButtonEnable(this GameObject go, string path, bool enable) {
            go.transform.FindChild(path).GetComponent<UIButton>().isEnabled = enable;
        }
    }
}
