// Stand-in for the Unity engine, written from this game's calls: UI, UnityEvent, scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        private float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick;
    }

    public class VerticalLayoutGroup : MonoBehaviour { }

    public static class LayoutRebuilder
    {
        // The stand-in draws nothing, so there is no layout to rebuild: children keep the positions they have
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }

        // For Instantiate: a listener on an object inside the copied hierarchy is moved to its copy
        internal UnityEvent Copy(Func<object, object> remap)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in listeners)
                copy.listeners.Add(call.Target is Object target
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), remap(target), call.Method)
                    : call);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string activeScene = string.Empty;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        // Destroys the current scene, then builds the named one with the builder the host gave for it
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in Host.roots.ToArray()) Object.Destroy(root);
            activeScene = sceneName;
            Host.scenes[sceneName]();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
