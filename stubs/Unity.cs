// Stand-in for Unity (UnityEngine, UI, Events, Networking, AddressableAssets): objects, components and a clock, no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Only GameObjects can be copied here. A clone's components are new instances whose public
        /// fields are copied and re-pointed into the copy, and Awake is not called. Unity also
        /// copies serialized private fields and calls Awake on the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject, parent, map);
            foreach (var pair in map)
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            copy.name += "(Clone)";
            return copy as T;
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.components.Select(c => c.GetType()).ToArray());
            map[source] = copy;
            for (var i = 0; i < copy.components.Count; i++)
                map[source.components[i]] = copy.components[i];
            copy.transform.SetParent(parent);
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object[] array)
            {
                array = (Object[])array.Clone();
                for (var i = 0; i < array.Length; i++)
                    array[i] = (Object)Remap(array[i], map);
                return array;
            }
            return value is Object obj && map.TryGetValue(obj, out var copy) ? copy : value;
        }

        /// <summary>
        /// Destruction is immediate here, with OnDestroy run at once, on children before
        /// components; Unity defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.Call("OnDestroy");
            }
            else if (obj is GameObject gameObject)
            {
                GameObject.all.Remove(gameObject);
                gameObject.transform.SetParent(null);
                foreach (var child in gameObject.transform.children.ToList())
                    Destroy(child.gameObject);
                foreach (var c in gameObject.components.ToList())
                    Destroy(c);
            }
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// Components created here do not get Awake, unlike Unity, which wakes components added by
        /// this constructor.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            all.Add(this);
            foreach (var type in types.Any(typeof(Transform).IsAssignableFrom) ? types : types.Prepend(typeof(Transform)))
                Add((Component)Activator.CreateInstance(type));
        }

        public Transform transform => GetComponent<Transform>();

        private T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Add(new T());
            // Awake runs at once as in Unity, but OnEnable and Start are never called in this
            // stub.
            component.Call("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) where T : Component => (component = GetComponent<T>()) != null;

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) where T : Component => gameObject.TryGetComponent(out component);

        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parent;
        public Vector3 position;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string path) => path.Split('/').Aggregate(this, (t, name) => t?.children.FirstOrDefault(c => c.gameObject.name == name));
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Material source) => textures = new Dictionary<string, Texture>(source.textures);

        public void SetTexture(string name, Texture texture) => textures[name] = texture;
    }

    public class MeshRenderer : Component
    {
        public Material material;
        public Material[] sharedMaterials;
    }

    // A bundle holds the names of its assets, split by NUL bytes; each loads blank.
    public class AssetBundle : Object
    {
        private string[] names;

        public static AssetBundle LoadFromStream(Stream stream) => new AssetBundle { names = new StreamReader(stream).ReadToEnd().Split('\0') };

        public T LoadAsset<T>(string name) where T : Object, new() => names.Contains(name) ? new T { name = name } : null;
    }

    // The host advances the clock; each frame runs every live component's Update.
    public static class Time
    {
        public static float time;
        public static float deltaTime = 1 / 16f;

        public static void Advance(float seconds)
        {
            // Time moves in whole frames: seconds / deltaTime is rounded, so a request under 1/32
            // s runs no frame.
            for (var frame = 0; frame < Math.Round(seconds / deltaTime); frame++)
            {
                time += deltaTime;
                // Update runs even when enabled is false, unlike Unity, which skips disabled
                // behaviours.
                foreach (var component in GameObject.all.SelectMany(o => o.components).ToList())
                    if (component)
                        component.Call("Update");
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour { }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : MonoBehaviour
    {
        public ColorBlock colors;
        public Graphic targetGraphic;

        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount;
    }
}

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public uint Value;
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId;
        public bool hasAuthority = true;
    }

    public static class NetworkServer
    {
        public static bool active;
        private static uint lastId;

        public static void Spawn(GameObject obj) => obj.GetComponent<NetworkIdentity>().netId.Value = ++lastId;
    }

    public class NetworkWriter
    {
        private readonly BinaryWriter writer = new BinaryWriter(new MemoryStream());

        public void Write(NetworkInstanceId value) => writer.Write(value.Value);

        public void Write(string value) => writer.Write(value);

        public byte[] ToArray() => ((MemoryStream)writer.BaseStream).ToArray();
    }

    public class NetworkReader
    {
        private readonly BinaryReader reader;

        public NetworkReader(byte[] buffer) => reader = new BinaryReader(new MemoryStream(buffer));

        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId { Value = reader.ReadUInt32() };

        public string ReadString() => reader.ReadString();
    }
}

namespace UnityEngine.AddressableAssets
{
    public struct AsyncOperationHandle<T>
    {
        public T Result;

        public T WaitForCompletion() => Result;
    }

    public static class Addressables
    {
        /// <summary>
        /// Loaded assets, prefabs included, are live scene objects here: GameObject.Find sees them
        /// and their components get Update, unlike Unity prefabs.
        /// </summary>
        private static readonly Dictionary<string, object> assets = RoR2.GameAssets.Load();

        /// <summary>
        /// An unknown key or a wrong type yields a null Result here; Addressables fails the
        /// operation with an invalid key error instead.
        /// </summary>
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(string key) where T : class =>
            new AsyncOperationHandle<T> { Result = assets.TryGetValue(key, out var asset) ? asset as T : null };
    }
}
