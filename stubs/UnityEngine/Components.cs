// A stand-in for Unity's API, not Unity's code: logging, quitting, waits, sprites, canvases, line renderers, UI
// images and buttons, TextMeshPro texts, pointer events and scene loading, as the game's scripts call them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            // Writes plain standard output like Log; Unity marks it as an error.
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A blank placeholder: nothing is drawn.
    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class LineRenderer : Behaviour
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        /// <summary>
        /// A plain field here, not clamped to 0..1 as Unity's fillAmount is.
        /// </summary>
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The host registers each scene's builder under its name.
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Destroys the current scene's objects and builds the named one.
        public static void LoadScene(string sceneName)
        {
            // Loads at once, inside the caller's frame; Unity loads in the next frame. An
            // unregistered name throws KeyNotFoundException.
            Engine.Load(scenes[sceneName]);
        }
    }
}
