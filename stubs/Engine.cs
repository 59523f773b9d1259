/*
 * Stand-in for the Unity engine, not the engine itself: objects, components, their Awake,
 * coroutines stepped once a frame, and the few values and types the scripts read. A host calls
 * MonoBehaviour.RunFrame to play one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj)
        {
            MonoBehaviour.StopCoroutines((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string name;
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf) component.Wake();
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) components.ForEach(c => c.Wake());
            else MonoBehaviour.StopCoroutines(this);
        }
    }

    public class Component : Object
    {
        bool awoken;

        public GameObject gameObject { get; internal set; }

        // Awake is found by name and runs once, the first time the object is active.
        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            MethodInfo awake = GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null) awake.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
        static List<(MonoBehaviour owner, IEnumerator routine)> running = new List<(MonoBehaviour, IEnumerator)>();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) running.Add((this, routine));
        }

        internal static void StopCoroutines(GameObject gameObject)
        {
            running.RemoveAll(r => r.owner.gameObject == gameObject);
        }

        // The host's frame: steps each coroutine that was running when it began and is not stopped.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var r in running.ToArray())
            {
                if (running.Contains(r) && !r.routine.MoveNext()) running.Remove(r);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}
