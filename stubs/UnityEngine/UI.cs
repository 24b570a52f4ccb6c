// Stand-in for Unity's UnityEngine.UI, UnityEngine.Events and UnityEngine.SceneManagement (the host
// engine is not rebuilt). In Unity, button clicks and pointer events are wired in scenes; here the
// host wires them as persistent calls (target, method, argument) that Instantiate remaps.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        public int Count { get { return calls.Count; } }
        public void AddListener(Object target, string method, object argument = null)
        {
            calls.Add(new PersistentCall { target = target, method = method, argument = argument });
        }
        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                var component = call.target as Component;
                if (component == null) continue;
                if (!Host.Call(component, call.method, call.argument)) Debug.LogError("No method " + call.method + " on " + component);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public Color color = Color.black;
    }

    /// <summary>The click target: the host wires click, pointer-down and pointer-exit listeners to it.</summary>
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Events.UnityEvent onPointerDown = new Events.UnityEvent();
        public Events.UnityEvent onPointerExit = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the start of the next frame, as in Unity.
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }
    }
}
