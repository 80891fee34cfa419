// Stand-in for the Unity engine (it cannot be had here): the objects, components and frames that
// the game's scripts use, run by a host in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class Object
    {
        private bool _destroyed;

        /// <summary>
        /// False when the object is null or destroyed, as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj._destroyed;
        }

        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            obj._destroyed = true;
            obj.OnDestroyed();
        }

        internal virtual void OnDestroyed()
        {
        }

        /// <summary>
        /// Calls a message method by name, private ones too, as the engine does; the most derived
        /// declaration wins.
        /// </summary>
        internal static void Invoke(object target, string methodName, object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null && method.GetParameters().Length == args.Length)
                {
                    method.Invoke(target, args);
                    return;
                }
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        private readonly List<MonoBehaviour> _components = new List<MonoBehaviour>();
        private bool _active = true;

        public string name;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
        }

        /// <summary>
        /// Awake runs at once on an active object, else when the object is activated.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            if (_active)
            {
                component.Wake();
            }
            return component;
        }

        public void SetActive(bool value)
        {
            _active = value;
            if (value)
            {
                foreach (MonoBehaviour component in _components.ToArray())
                {
                    component.Wake();
                }
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            foreach (MonoBehaviour component in _components.ToArray())
            {
                Invoke(component, methodName, args);
            }
        }

        internal override void OnDestroyed()
        {
            foreach (MonoBehaviour component in _components)
            {
                Destroy(component);
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();

        /// <summary>
        /// Runs until the coroutine yields a value that waits a frame; a yielded IEnumerator runs
        /// nested to its end first. Returns false once the coroutine has ended.
        /// </summary>
        internal bool Step()
        {
            while (Routines.Count > 0)
            {
                IEnumerator routine = Routines.Peek();
                if (!routine.MoveNext())
                {
                    Routines.Pop();
                }
                else if (routine.Current is IEnumerator nested)
                {
                    Routines.Push(nested);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class MonoBehaviour : Object
    {
        private static readonly List<MonoBehaviour> Running = new List<MonoBehaviour>();
        private readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private bool _awake;

        public GameObject gameObject { get; internal set; }

        internal void Wake()
        {
            if (!_awake)
            {
                _awake = true;
                Invoke(this, "Awake", new object[0]);
            }
        }

        /// <summary>
        /// The first step runs at once; the rest run one a frame in RunFrame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.Routines.Push(routine);
            if (coroutine.Step())
            {
                _coroutines.Add(coroutine);
                if (!Running.Contains(this))
                {
                    Running.Add(this);
                }
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            _coroutines.Clear();
        }

        /// <summary>
        /// The host's call for one frame: each running coroutine advances one step.
        /// </summary>
        public static void RunFrame()
        {
            foreach (MonoBehaviour behaviour in Running.ToArray())
            {
                foreach (Coroutine coroutine in behaviour._coroutines.ToArray())
                {
                    if (behaviour._coroutines.Contains(coroutine) && !coroutine.Step())
                    {
                        behaviour._coroutines.Remove(coroutine);
                    }
                }
                if (behaviour._coroutines.Count == 0)
                {
                    Running.Remove(behaviour);
                }
            }
        }

        internal override void OnDestroyed()
        {
            StopAllCoroutines();
            Invoke(this, "OnDestroy", new object[0]);
        }
    }
}
