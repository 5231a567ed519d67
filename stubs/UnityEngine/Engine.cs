// Stand-in for the Unity engine, not the engine: the player loop that the example drives. A frame runs Start
// on what is new, then physics and trigger messages, Update, the delayed calls that are due, and last the
// frame's Destroys and scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Every object of the loaded scene, prefabs included.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The builder of each scene, by build index.</summary>
        public static Action[] scenes;
        public static int scene;
        /// <summary>True from a scene load until the next frame starts it.</summary>
        public static bool justLoaded;
        internal static int sceneToLoad = -1;
        internal static double time;
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        /// <summary>Colliders just made by Instantiate: they start out inside whatever they overlap.</summary>
        internal static readonly HashSet<Collider> fresh = new HashSet<Collider>();
        static readonly List<(double due, GameObject target, Action call)> later = new List<(double, GameObject, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Keeps the object out of the scene, as a prefab: no Start, Update or trigger, and Find skips it.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            obj.prefab = true;
            return obj;
        }

        public static void Load(int index)
        {
            objects.Clear();
            later.Clear();
            destroys.Clear();
            fresh.Clear();
            touching.Clear();
            scene = index;
            justLoaded = true;
            scenes[index]();
        }

        public static void Frame()
        {
            time += Time.deltaTime;
            justLoaded = false;
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            Physics();
            foreach (MonoBehaviour b in behaviours)
                if (b.gameObject.activeInHierarchy) Call(b, "Update", null);
            var due = later.Where(l => l.due <= time + 1e-6).OrderBy(l => l.due).ToList();
            later.RemoveAll(due.Contains);
            foreach (var l in due)
                if (!l.target.destroyed) l.call();
            foreach (GameObject obj in destroys.ToList()) Remove(obj);
            destroys.Clear();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                Load(index);
            }
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            obj.transform.parent?.children.Remove(obj.transform);
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children.ToList()) Remove(child.gameObject);
        }

        /// <summary>Rigidbodies move by their velocity, then each pair of colliders that begins, goes on or stops overlapping gets its message.</summary>
        static void Physics()
        {
            List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody body in live.SelectMany(o => o.components.OfType<Rigidbody>()))
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            List<Collider> colliders = live.SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
            var previous = touching;
            touching = now;
            foreach (var pair in now)
            {
                if (previous.Contains(pair)) Trigger(pair, "OnTriggerStay");
                else if (!fresh.Contains(pair.Item1) && !fresh.Contains(pair.Item2)) Trigger(pair, "OnTriggerEnter");
            }
            foreach (var pair in previous)
                if (!now.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)) Trigger(pair, "OnTriggerExit");
            fresh.ExceptWith(colliders);
        }

        static void Trigger((Collider a, Collider b) pair, string message)
        {
            Send(pair.a.gameObject, message, pair.b);
            Send(pair.b.gameObject, message, pair.a);
        }

        internal static void Later(float delay, GameObject target, Action call) => later.Add((time + delay, target, call));

        /// <summary>Calls the named method, private ones too, with the value where it takes one.</summary>
        internal static bool Call(MonoBehaviour behaviour, string name, object value)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        internal static bool Send(GameObject obj, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                received |= Call(behaviour, name, value);
            return received;
        }
    }
}
