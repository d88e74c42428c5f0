// Stand-in for the Unity engine: a plain scene of objects and components, the player loop that the host
// drives frame by frame, input, GUI buttons and a ray cast against box colliders. No renderer: drawing
// writes a line to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be passed here, and its children are not copied; Unity also
        /// accepts a component and clones the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, active = source.active };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            return copy;
        }

        // Only textures are destroyed, and they hold nothing on a graphics card here.
        public static void Destroy(Object obj) { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => active = value;

        /// <summary>
        /// The name must match exactly; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        /// <summary>
        /// A tag no object uses gives an empty array here, with no check that the tag is defined,
        /// unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.active && o.tag == tag).ToArray();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// No Awake or OnEnable runs here; Unity calls them as the component is added, while this
        /// stub's first call is Start in the next Engine.Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Animation animation => gameObject.GetComponent<Animation>();

        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // The engine's player loop, driven by the host.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        public static void Clear() => objects.Clear();

        // One frame: Start once on each new behaviour, then Update, then OnGUI, on every active object.
        // A click is a screen point in pixels from the bottom-left corner.
        public static void Frame(Vector3? click = null)
        {
            Input.down = click.HasValue;
            if (click.HasValue) Input.mousePosition = click.Value;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours()) Call(behaviour, "Update");
            // OnGUI runs once per frame here; Unity calls it at least twice per frame, for layout
            // and repaint, and again for input events.
            foreach (var behaviour in Behaviours()) Call(behaviour, "OnGUI");
            Input.down = false;
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // A script's exception is logged, as the engine does, and the frame goes on.
        private static void Call(MonoBehaviour behaviour, string method)
        {
            if (!behaviour.gameObject.active) return;
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform = value;
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * MathF.PI / 360f;
            var s = MathF.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##}, {w:0.##})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

        public override string ToString() => $"(x:{x:0.##}, y:{y:0.##}, width:{width:0.##}, height:{height:0.##})";
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        // The nearest active box (size centred on its object, not turned) that the ray passes through within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var box in Engine.objects.Where(o => o.active).Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null))
            {
                var near = 0f;
                var far = maxDistance;
                var centre = box.transform.position;
                for (var axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis);
                    float low = Axis(centre, axis) - Axis(box.size, axis) / 2, high = low + Axis(box.size, axis);
                    if (d == 0)
                    {
                        if (o < low || o > high) far = -1;
                        continue;
                    }
                    float t1 = (low - o) / d, t2 = (high - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hitInfo.transform == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { transform = box.transform, distance = near };
            }
            return hitInfo.transform != null;
        }

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class Camera : Component
    {
        // The first active camera tagged MainCamera.
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // One pixel is one world unit; the camera looks along +z.
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + new Vector3(position.x, position.y, 0), new Vector3(0, 0, 1));
    }

    public enum WrapMode { Default, Loop, PingPong }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float length;
        public WrapMode wrapMode;
        public float speed = 1;
    }

    // Switches clips at once; a clip plays until another is played.
    public class Animation : Component
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private string playing;

        public AnimationState this[string name] => states.GetValueOrDefault(name);

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };

        /// <summary>
        /// Play stores any name, even one with no clip, and returns nothing; Unity returns false
        /// and plays nothing for an unknown clip.
        /// </summary>
        public void Play(string animation) => playing = animation;

        public void CrossFade(string animation, float fadeLength) => playing = animation;

        public bool IsPlaying(string name) => playing == name;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down;

        /// <summary>
        /// Only button 0 can ever be down; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A settable field holding the working directory; in Unity it is read-only and points to a
        /// folder kept for the app.
        /// </summary>
        public static string persistentDataPath = Directory.GetCurrentDirectory();
    }

    public static class GUI
    {
        // True in the GUI pass of a frame whose click falls in the rect; GUI rects count from the top-left.
        public static bool Button(Rect position, string text) =>
            Input.down && position.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));

        public static void DrawTexture(Rect position, Texture image) => Console.WriteLine($"GUI.DrawTexture {image.name} {position}");
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        internal readonly byte[] pixels;

        /// <summary>
        /// The format and mipmap arguments are ignored and every texture holds 3 bytes per pixel;
        /// Unity honours the format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // No graphics card to upload to.
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
