using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scene set-ups, by scene name: each builds the objects that the scripts of that scene's jobs
    /// find or read and sets the fields the scene would set. Art is a blank placeholder.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Host.SetUpFor = For;
        }

        static Action For(string name)
        {
            switch (name)
            {
                case Program.FirstScene: return Boot;
                case "Logo": return Logo;
                case "LogoNext": return LogoNext;
            }
            return MenuFor(name) ?? Season11For(name) ?? SplitScreenFor(name) ?? ExtrasFor(name) ?? RaceFor(name);
        }

        /// <summary>Every active component of a type in the scene.</summary>
        public static IEnumerable<T> All<T>()
        {
            return Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
        }

        /// <summary>A new object, optionally under a parent, with a tag, and active or not.</summary>
        public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            go.SetActive(active);
            return go;
        }

        /// <summary>An object carrying a new component of type T.</summary>
        public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, null, active).AddComponent<T>();
        }

        /// <summary>Sets a serialized field, private ones too, as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// Gives every serialized field still unset a blank object named after it, under the component's
        /// object: a GameObject, a component on one, or a placeholder asset (sprite, material, clip).
        /// Arrays are left to the set-up, which knows their length.
        /// </summary>
        public static T Fill<T>(T component) where T : Component
        {
            for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
                    if (!serialized || f.IsStatic || f.GetValue(component) != null || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(component, Blank(f.FieldType, f.Name, component.gameObject));
                }
            return component;
        }

        static UnityEngine.Object Blank(Type type, string name, GameObject parent)
        {
            if (type == typeof(GameObject)) return Obj(name, parent);
            if (typeof(Component).IsAssignableFrom(type))
                return type == typeof(Transform) ? Obj(name, parent).transform : Obj(name, parent).AddComponent(type);
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        /// <summary>Blank objects in an array field, named after it with their index.</summary>
        public static T[] Many<T>(string name, int count, GameObject parent = null, bool active = true) where T : UnityEngine.Object
        {
            return Enumerable.Range(0, count).Select(i => (T)(typeof(T) == typeof(GameObject) ? Obj(name + i, parent, null, active) : Blank(typeof(T), name + i, parent))).ToArray();
        }

        // Boot: the logo parts shown in turn, then "Logo", then the loading screen in "LogoNext".
        static void Boot()
        {
            LogoAnim anim = Add<LogoAnim>("LogoAnim");
            anim.logoImg = Many<GameObject>("logo", 5, anim.gameObject, false);
            anim.logoImg[2].AddComponent<Animator>();
        }

        static void Logo()
        {
            Add<logo>("logo");
        }

        static void LogoNext()
        {
            loading screen = Add<loading>("loading");
            screen.gameObject.AddComponent<Animator>();
            Fill(screen);
        }
    }
}
