// Stand-in for the Unity engine (UnityEngine): objects, components and behaviours, with the
// invokes and coroutines that a behaviour runs on game time. Only what this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>A copy of a game object with copies of its components, in the same place.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.position = source.transform.position;
            copy.transform.parent = source.transform.parent;
            copy.SetActive(source.activeSelf);
            foreach (Component component in source.components.Skip(1))
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy;
        }

        /// <summary>The components of that type on active objects, in an array of that element type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            Object[] found = Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                                         .Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        static int count;
        internal readonly int id = ++count;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string value) { return tag == value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            components.Add(component);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    /// <summary>Positions are world positions; a parent only carries its active state to the child.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { target = this, name = methodName, time = Host.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.target == this && i.name == methodName);
        }

        /// <summary>Runs the named method's enumerator at once, up to its first yield.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            Coroutine routine = new Coroutine { owner = this, name = methodName };
            routine.body = (IEnumerator)Host.Call(this, methodName, value);
            Host.routines.Add(routine);
            routine.Resume();
            return routine;
        }

        /// <summary>Ends every coroutine that this behaviour started under that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine routine in Host.routines.Where(r => r.owner == this && r.name == methodName).ToList())
            {
                routine.Stop();
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator body;
        internal bool atEndOfFrame;
        internal int frame;
        bool stopped;

        internal void Resume()
        {
            frame = Host.frame;
            if (!body.MoveNext() || stopped)
            {
                Stop();
                return;
            }
            atEndOfFrame = body.Current is WaitForEndOfFrame;
        }

        internal void Stop()
        {
            stopped = true;
            Host.routines.Remove(this);
        }
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
