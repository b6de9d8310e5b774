// Plain stand-in of the game engine (UnityEngine): objects, components and behaviours, written from
// the callers in src/ and example/. No rendering, no sound, no physics beyond Collider's ray test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The original is a prefab: the copy is a new live object of its name, built by its build step.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Unity clones the original's components and children. Here only the build step is
            // rerun, and the argument must be a GameObject.
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name);
            if (prefab.build != null) prefab.build(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            var gameObject = obj as GameObject;
            // Only GameObjects are destroyed here; a component passed in is ignored, where Unity
            // removes it.
            if (gameObject == null || !gameObject.alive) return;
            // The object dies at once here. Unity destroys it after the current Update loop.
            gameObject.alive = false;
            Engine.live.Remove(gameObject);
            if (gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
            foreach (var child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Action<GameObject> build;
        internal bool alive;
        public string tag = "Untagged";
        public bool active = true;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, null)
        {
            alive = true;
            Engine.live.Add(this);
        }

        // A prefab: it stays out of the world; Instantiate builds each copy with the build step.
        public GameObject(string name, Action<GameObject> build)
        {
            this.name = name;
            this.build = build;
            transform = AddComponent<Transform>();
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (var child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public void SendMessage(string method)
        {
            // A method that no component has is skipped silently. Unity's default SendMessage logs
            // an error when there is no receiver.
            foreach (var component in components.ToArray()) Engine.Call(component, method);
        }

        /// <summary>
        /// Inactive live objects are found here. Unity's Find returns only active ones.
        /// </summary>
        public static GameObject Find(string name) { return Engine.live.FirstOrDefault(o => o.name == name); }

        /// <summary>
        /// This also includes inactive objects, unlike Unity, which returns only an active one.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.live.FirstOrDefault(o => o.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.live.Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string method, float seconds) { Engine.Schedule(this, method, seconds, -1); }

        public void InvokeRepeating(string method, float seconds, float repeat) { Engine.Schedule(this, method, seconds, repeat); }

        public void CancelInvoke(string method)
        {
            foreach (var call in Engine.invokes.Where(c => c.owner == this && c.method == method)) call.done = true;
        }

        public bool IsInvoking(string method) { return Engine.invokes.Any(c => c.owner == this && c.method == method && !c.done); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Run(gameObject, routine);
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Position is the parent's position plus localPosition; rotation and scale are not applied.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
        public Vector2 mainTextureOffset;
    }

    // A box of size centred on its transform.
    public class Collider : Component
    {
        public Vector3 size;

        // The ray runs along +z: it hits when its origin lies within the box's x and y and the box is ahead.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var centre = transform.position;
            return Math.Abs(ray.origin.x - centre.x) <= size.x / 2 && Math.Abs(ray.origin.y - centre.y) <= size.y / 2
                && centre.z + size.z / 2 >= ray.origin.z && centre.z - size.z / 2 - ray.origin.z <= maxDistance;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Ray(Vector3 origin) { this.origin = origin; }
    }

    public struct RaycastHit { }

    public class Camera : Behaviour
    {
        public float orthographicSize;

        public static Camera main
        {
            get
            {
                var camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }

        // A screen point is in world units from the screen's centre.
        public Ray ScreenPointToRay(Vector2 point) { return new Ray(transform.position + new Vector3(point.x, point.y, 0)); }
    }

    public class AudioClip : Object { }

    // No sound: the source only holds its clip.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Only records the name and returns nothing. Unity's Play animates the clip and returns a
        /// bool.
        /// </summary>
        public void Play(string name) { playing = name; }
    }
}
