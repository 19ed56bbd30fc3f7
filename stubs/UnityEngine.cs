// Stand-in for the Unity 4 engine: a plain replacement of the engine calls that the game's scripts
// make, so that they build and run without the engine. Nothing is drawn, heard or simulated; the
// host (the example, a test) sends the engine's messages and moves the clock with Time.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        /// <summary>
        /// This is true for any non-null reference; Unity's operator also gives false for a
        /// destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) {
            return !ReferenceEquals(o, null);
        }

        // Copies the whole hierarchy with every component; references into it point to the copies.
        public static Object Instantiate(Object original) {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            root.Collect(map);
            foreach (Object copy in map.Values)
                Remap(copy, map);
            ((GameObject)map[root]).transform.parent = null;
            // The copy keeps its original's name, without the "(Clone)" suffix Unity adds. No
            // Awake is called on the new components, as Unity would do.
            return map[original];
        }

        private static void Remap(Object copy, Dictionary<Object, Object> map) {
            for (Type t = copy.GetType(); t != null; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = f.GetValue(copy);
                    if (value is Object && map.ContainsKey((Object)value)) {
                        f.SetValue(copy, map[(Object)value]);
                    } else if (value is IList && value.GetType().IsGenericType) {
                        IList list = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value)
                            list.Add(item is Object && map.ContainsKey((Object)item) ? map[(Object)item] : item);
                        f.SetValue(copy, list);
                    }
                }
            }
        }

        internal Object Clone() {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object {
        /// <summary>
        /// Any string is accepted as a tag here; Unity accepts only tags defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        private List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject") {
            this.name = name;
            components.Add(new Transform { gameObject = this });
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public Rigidbody rigidbody {
            get { return GetComponent<Rigidbody>(); }
        }

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, as Unity would send them.
        /// </summary>
        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even on an inactive object; Unity waits until the object becomes
            // active.
            Call(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
            List<T> found = new List<T>();
            Find(found, includeInactive);
            return found.ToArray();
        }

        private void Find<T>(List<T> found, bool includeInactive) {
            if (!activeSelf && !includeInactive)
                return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform)
                child.gameObject.Find(found, includeInactive);
        }

        // Calls the method of that name, public or not, on each behaviour of the object.
        public void SendMessage(string methodName, object value = null) {
            // A method that no behaviour has is skipped silently here. With its default
            // RequireReceiver option, Unity reports an error instead.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, methodName, value);
        }

        internal static void Call(object target, string methodName, object value) {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal void Collect(Dictionary<Object, Object> map) {
            map[this] = Clone();
            foreach (Component component in components)
                map[component] = component.Clone();
            foreach (Transform child in transform)
                child.gameObject.Collect(map);
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public Rigidbody rigidbody {
            get { return gameObject.rigidbody; }
        }

        public Renderer renderer {
            get { return GetComponent<Renderer>(); }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class MonoBehaviour : Component {
        public void Invoke(string methodName, float time) {
            Time.Schedule(time, () => GameObject.Call(this, methodName, null));
        }

        public void StartCoroutine(IEnumerator routine) {
            Time.Run(routine);
        }
    }

    public class Transform : Component, IEnumerable {
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, so a child does not move with its parent, unlike Unity's world position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 forward {
            get { return rotation * Vector3.forward; }
        }

        public Matrix4x4 localToWorldMatrix {
            // This is built from this transform's own fields only; Unity's matrix also includes
            // every parent.
            get { return new Matrix4x4 { m = N.Matrix4x4.CreateScale(localScale.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(rotation.q) * N.Matrix4x4.CreateTranslation(position.ToNumerics()) }; }
        }

        public Matrix4x4 worldToLocalMatrix {
            get {
                N.Matrix4x4 inverse;
                N.Matrix4x4.Invert(localToWorldMatrix.m, out inverse);
                return new Matrix4x4 { m = inverse };
            }
        }

        // A name, or a path of names such as "Pattern/Face".
        public Transform FindChild(string path) {
            Transform found = this;
            foreach (string name in path.Split('/')) {
                found = found.children.Find(child => child.name == name);
                if (found == null)
                    return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude {
            get { return ToNumerics().Length(); }
        }

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) {
            return vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a) {
            return a * d;
        }

        /// <summary>
        /// Two decimals here; Unity 4 prints one.
        /// </summary>
        public override string ToString() {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }

        internal N.Vector3 ToNumerics() {
            return new N.Vector3(x, y, z);
        }

        internal static Vector3 From(N.Vector3 v) {
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public struct Quaternion {
        internal N.Quaternion q;

        public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
            N.Vector3 from = N.Vector3.Normalize(fromDirection.ToNumerics());
            N.Vector3 to = N.Vector3.Normalize(toDirection.ToNumerics());
            N.Vector3 axis = N.Vector3.Cross(from, to);
            if (axis.Length() < 1e-6f)
                axis = N.Vector3.Cross(from, Math.Abs(from.X) < 0.9f ? N.Vector3.UnitX : N.Vector3.UnitY);
            float angle = (float)Math.Acos(Math.Clamp(N.Vector3.Dot(from, to), -1f, 1f));
            return new Quaternion { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle) };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion { q = a.q * b.q };
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            return Vector3.From(N.Vector3.Transform(point.ToNumerics(), rotation.q));
        }
    }

    public struct Matrix4x4 {
        internal N.Matrix4x4 m;

        // a * b moves a point by b, then by a.
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
            return new Matrix4x4 { m = b.m * a.m };
        }

        public Vector3 MultiplyPoint(Vector3 point) {
            return Vector3.From(N.Vector3.Transform(point.ToNumerics(), m));
        }
    }

    public static class Mathf {
        public static int Clamp(int value, int min, int max) {
            // Math.Clamp throws when min is above max, whereas Unity's Mathf.Clamp returns a
            // value.
            return Math.Clamp(value, min, max);
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    // The stand-in's clock: Invoke and coroutines wait on it, and only the host moves it.
    public static class Time {
        internal static float time;
        private static List<KeyValuePair<float, Action>> waiting = new List<KeyValuePair<float, Action>>();

        internal static void Schedule(float delay, Action action) {
            waiting.Add(new KeyValuePair<float, Action>(time + delay, action));
        }

        // Runs a coroutine to its next yield; a null yield waits one frame.
        internal static void Run(IEnumerator routine) {
            if (routine.MoveNext())
                Schedule(routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0f, () => Run(routine));
        }

        // The host's call: one frame of deltaTime seconds. What falls due runs; a key press ends.
        public static void Step(float deltaTime) {
            time += deltaTime;
            Input.pressed = KeyCode.None;
            List<KeyValuePair<float, Action>> due = waiting.FindAll(w => w.Key <= time);
            waiting.RemoveAll(w => w.Key <= time);
            foreach (KeyValuePair<float, Action> w in due)
                w.Value();
        }
    }

    public enum KeyCode {
        None,
        Escape
    }

    public static class Input {
        internal static KeyCode pressed;

        public static bool GetKeyDown(KeyCode key) {
            return pressed == key;
        }

        // The host's call: the key is down until the next Time.Step.
        public static void Press(KeyCode key) {
            pressed = key;
        }
    }

    public static class Application {
        public static string loadedLevelName = string.Empty;
        /// <summary>
        /// This is the program's own folder here; Unity gives a per-user data folder for the
        /// application.
        /// </summary>
        public static string persistentDataPath = AppContext.BaseDirectory;

        // Nothing is loaded: the host reads loadedLevelName and builds that scene.
        public static void LoadLevel(string name) {
            loadedLevelName = name;
        }
    }

    public static class LayerMask {
        // The engine's built-in layers, and the game's own from 8 on.
        private static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Bullet" };

        public static int NameToLayer(string layerName) {
            return Array.IndexOf(layers, layerName);
        }
    }

    public class TextAsset : Object {
        public string text;
    }

    // Reads a text asset from the Resources folder that the game copies beside its build.
    public static class Resources {
        /// <summary>
        /// Only .txt files beside the program are read, always as a TextAsset. Unity loads any
        /// asset type from the project's Resources folders.
        /// </summary>
        public static Object Load(string path) {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public class AudioClip : Object {
    }

    // No sound: the clips played are listed.
    public class AudioSource : Component {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) {
            played.Add(clip);
        }
    }

    public class Collider : Component {
    }

    public class MeshCollider : Collider {
        public Mesh sharedMesh;
    }

    public class Rigidbody : Component {
        /// <summary>
        /// The velocity is only stored: nothing moves the body or changes its velocity, as Unity's
        /// physics would.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Material : Object {
    }

    public class Renderer : Component {
        public Material sharedMaterial;

        public Material material {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class MeshFilter : Component {
        public Mesh mesh;

        public Mesh sharedMesh {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public struct CombineInstance {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void Clear() {
            vertices = new Vector3[0];
            triangles = new int[0];
        }

        // Each part's vertices moved by its matrix, and its triangles, after those of the parts before.
        public void CombineMeshes(CombineInstance[] combine) {
            List<Vector3> allVertices = new List<Vector3>();
            List<int> allTriangles = new List<int>();
            foreach (CombineInstance part in combine) {
                int first = allVertices.Count;
                allVertices.AddRange(part.mesh.vertices.Select(v => part.transform.MultiplyPoint(v)));
                allTriangles.AddRange(part.mesh.triangles.Select(t => first + t));
            }
            vertices = allVertices.ToArray();
            triangles = allTriangles.ToArray();
        }
    }
}
