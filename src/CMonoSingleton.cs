using UnityEngine;

public class CMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
    private static T instance;

    // Made on a GameObject of its own when first asked for.
    public static T Instance {
        get {
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
