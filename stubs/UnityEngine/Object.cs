// Stand-in for the Unity engine (not the engine itself): objects, components and game objects,
// with only the members the game's scripts call. The scene and the frame loop are in Engine.cs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object equals null, as in the engine.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            GameObject template = original as GameObject;
            // Only game objects can be copied here; Unity also accepts a component, copying its
            // game object and returning the copied component.
            if (IsNull(template)) throw new ArgumentException("The object to instantiate is null or not a GameObject.");
            var map = new Dictionary<object, object>();
            GameObject copy = Engine.Copy(template, null, map);
            Engine.Remap(map);
            Engine.Awaken(copy);
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object o) { Destroy(o, 0f); }

        public static void Destroy(Object o, float seconds)
        {
            if (!IsNull(o)) Engine.destroys.Add(new KeyValuePair<Object, float>(o, Engine.clock + seconds));
        }

        // A component means its root game object, which then stays through scene loads.
        public static void DontDestroyOnLoad(Object o)
        {
            // Unity only keeps root objects and warns for a child; here a child's root is kept
            // instead.
            GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
            Engine.Root(go).keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                Component c = go.activeInHierarchy && !go.destroyed ? go.GetComponent(type) : null;
                if (c) return c;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        /// <summary>
        /// Inactive objects are searched too, while Unity's one-argument GetComponentInChildren
        /// only returns components on active objects.
        /// </summary>
        public Component GetComponentInChildren(Type type)
        {
            Component found = GetComponent(type);
            foreach (Transform child in transform.children)
                if (!found) found = child.GetComponentInChildren(type);
            return found;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true, inScene, keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.objects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return active && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
        }

        public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
        public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        // During play a new component is awoken at once; a scene being built awakens when it is done.
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene) Engine.Awaken(this);
            return c;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
            if (state) Engine.Awaken(this);
        }

        public static GameObject FindWithTag(string tag)
        {
            // Any tag is accepted, whereas Unity throws for a tag that is not defined in the
            // project.
            return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy && !go.destroyed);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy && !go.destroyed);
        }

        // Calls the method on every script of this object; a text value is converted to the parameter's type.
        public void SendMessage(string method, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c, method);
                // Unity by default logs an error when no component has the method; here nothing is
                // reported.
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object arg = value;
                if (ps.Length == 1 && value is string && ps[0].ParameterType != typeof(string))
                    arg = ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, (string)value)
                        : Convert.ChangeType(value, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                Engine.Invoke(c, m, ps.Length == 0 ? new object[0] : new object[] { arg });
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// In Unity, localRotation is relative to the parent; here it is the same field as
        /// rotation, and children do not follow their parent's position or rotation.
        /// </summary>
        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
                parentTransform = value;
                if (!ReferenceEquals(value, null)) value.children.Add(this);
            }
        }
    }
}
