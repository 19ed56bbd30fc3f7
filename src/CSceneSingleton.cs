using UnityEngine;

// The one T of the current scene: the last one that the scene woke.
public class CSceneSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    public static T Instance;

    protected virtual void Awake() {
        Instance = this as T;
    }
}
