// The stand-in's own player, in place of Unity's: it builds a blank scene for a root component from the
// fields of the components it makes, and steps time in fixed frames, running Update and the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Player
    {
        public const float FrameLength = 0.02f;
        const int ListCount = 11;

        // Lists whose count a stage's code fixes; every other list of scene objects gets ListCount entries.
        static readonly Dictionary<string, int> fixedCounts = new Dictionary<string, int>
        {
            ["Manager02.candys"] = 4, // OnCandyAreaSt02 indexes candyups, which holds 4 slots, by candys.Count
        };

        class Routine
        {
            public IEnumerator it;
            public Coroutine handle = new Coroutine();
            public Coroutine wait;
            public double at;
            public int minFrame;
        }

        static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static double now;
        static int frame;

        static Component Root { get; set; }
        public static IReadOnlyList<Component> Components => components;

        // Drops the previous scene and builds a blank one for the root type; PlayerPrefs stay.
        public static Component Load(Type rootType)
        {
            components.Clear();
            routines.Clear();
            AudioController.playing.Clear();
            SceneManager.requested = null;
            Root = null;
            var root = Add(new GameObject(rootType.Name), rootType, false);
            Root = root;
            Fill(root);
            foreach (var t in rootType.Assembly.GetTypes())
            {
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract
                    && Serialized(t).Any(f => f.FieldType == rootType) && !components.Any(c => c.GetType() == t))
                    Add(new GameObject(t.Name), t, true);
            }
            foreach (var c in components.ToList()) Safe(() => Call(c, "Awake"));
            foreach (var c in components.ToList())
                Safe(() => { if (Call(c, "Start") is IEnumerator e) StartRoutine(e); });
            return root;
        }

        public static void Step(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameLength); i > 0 && SceneManager.requested == null; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            now += FrameLength;
            Time.deltaTime = FrameLength;
            foreach (var c in components.ToList())
                if (c is MonoBehaviour b && b.enabled && b.gameObject.activeSelf) Safe(() => Call(b, "Update"));
            foreach (var r in routines.ToList())
            {
                // Unlike Unity, a coroutine here keeps running after its object is deactivated.
                // WaitForSeconds counts fixed 0.02 s frames rather than real time, so 1 s resumes
                // on the 50th frame.
                if (r.handle.done || frame < r.minFrame || now + 1e-4 < r.at || (r.wait != null && !r.wait.done)) continue;
                Advance(r);
            }
            routines.RemoveAll(r => r.handle.done);
        }

        internal static Coroutine StartRoutine(IEnumerator it)
        {
            var r = new Routine { it = it };
            Advance(r);
            if (!r.handle.done) routines.Add(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            bool more = false;
            Safe(() => more = r.it.MoveNext());
            if (!more)
            {
                r.handle.done = true;
                return;
            }
            r.wait = r.it.Current as Coroutine;
            r.at = now + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
            r.minFrame = frame + 1;
        }

        // As in Unity, an error in Awake, Start, Update or a coroutine is logged and play goes on.
        static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log("error: " + e.GetBaseException().Message); }
        }

        static object Call(Component c, string method)
        {
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null) return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return null;
        }

        internal static Component Add(GameObject go, Type type, bool fill)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
            if (fill) Fill(c);
            return c;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
        }

        static void Fill(object target)
        {
            foreach (var f in Serialized(target.GetType()))
                f.SetValue(target, Make(f.FieldType, f.Name, f.GetValue(target), target.GetType().Name + "." + f.Name));
        }

        static bool SceneType(Type type) =>
            (Root != null && type == Root.GetType()) || type == typeof(GameObject) || type == typeof(Sprite) || typeof(Component).IsAssignableFrom(type);

        static object Make(Type type, string name, object current, string key)
        {
            if (Root != null && type == Root.GetType()) return Root;
            if (current != null && SceneType(type)) return current;
            if (type == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.SetActive(false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type)) return Add(new GameObject(name), type, true);
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var item = type.GetGenericArguments()[0];
                var list = (IList)(current ?? Activator.CreateInstance(type));
                if (list.Count == 0 && SceneType(item))
                    for (int i = 0, n = fixedCounts.TryGetValue(key, out var count) ? count : ListCount; i < n; i++)
                        list.Add(Make(item, name + i, null, key));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.IsEnum)
            {
                var o = current ?? Activator.CreateInstance(type);
                Fill(o);
                return o;
            }
            return current;
        }
    }
}
