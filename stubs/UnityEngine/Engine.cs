// A stand-in for Unity's player loop, not Unity's code: what the host (play/) calls to load scenes, run frames and
// give input, and what Unity does for the scripts in between (messages by name, Instantiate, Destroy, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static Action uiEvent;
        private static GameObject hovered;

        // Set by Application.Quit; the host ends the program.
        public static bool quit { get; internal set; }

        private class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resume;
        }

        // A new program: game time 0, nothing quit.
        public static void Reset()
        {
            Time.time = 0;
            quit = false;
        }

        // Keeps a GameObject out of the scene: it is only copied by Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        // The live objects of the running scene.
        public static List<GameObject> Objects()
        {
            return objects.Where(Live).ToList();
        }

        public static void Press(Button button)
        {
            uiEvent = () =>
            {
                if (button.enabled && Interactable(button.transform))
                {
                    button.onClick.Invoke();
                }
            };
            Frame();
        }

        public static void Hover(GameObject go)
        {
            Input.mousePosition = go.transform.position;
            uiEvent = () =>
            {
                Leave();
                hovered = go;
                foreach (IPointerEnterHandler handler in go.components.OfType<IPointerEnterHandler>())
                {
                    handler.OnPointerEnter(new PointerEventData());
                }
            };
            Frame();
        }

        public static void Click(Vector3 point)
        {
            Input.mousePosition = point;
            Input.mouseDown = true;
            uiEvent = Leave;
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.key = key;
            Frame();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Live(behaviour.gameObject))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            List<Collider2D> colliders = Colliders();
            // Each frame every overlapping pair of circle colliders sends OnTriggerStay2D to the
            // receiver's scripts; unlike Unity, no Rigidbody2D or trigger setting is needed, and
            // OnTriggerEnter2D and OnTriggerExit2D are never sent.
            foreach (Collider2D receiver in colliders.Where(c => Receives(c.gameObject, "OnTriggerStay2D")).ToList())
            {
                foreach (Collider2D other in colliders)
                {
                    if (other.gameObject != receiver.gameObject && Overlap(receiver, other.transform.position, other.radius))
                    {
                        SendAll(receiver.gameObject, "OnTriggerStay2D", other);
                    }
                }
            }

            if (Input.mouseDown)
            {
                foreach (RaycastHit2D hit in Physics2D.GetRayIntersectionAll(new Ray(Input.mousePosition), Mathf.Infinity))
                {
                    // The first hit whose object has an OnMouseDown handler gets it and hits
                    // without one are passed over, where Unity sends it only to the collider under
                    // the pointer, handler or not.
                    if (Receives(hit.collider.gameObject, "OnMouseDown"))
                    {
                        SendAll(hit.collider.gameObject, "OnMouseDown");
                        break;
                    }
                }
            }

            if (uiEvent != null)
            {
                Action ui = uiEvent;
                uiEvent = null;
                Run(ui);
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Live(behaviour.gameObject))
                {
                    // Unlike Unity, a script's enabled flag is not checked here or for Start, so a
                    // disabled script still gets both.
                    Send(behaviour, "Update");
                }
            }

            // A coroutine started during this frame's Update is in this list too, so one that
            // yielded anything but a positive WaitForSeconds is stepped again within the same
            // frame, unlike Unity.
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!Live(coroutine.owner.gameObject))
                {
                    coroutines.Remove(coroutine);
                }
                else if (Time.time >= coroutine.resume)
                {
                    Step(coroutine);
                }
            }

            foreach (GameObject go in destroys.ToList())
            {
                Kill(go);
            }
            destroys.Clear();
            Input.mouseDown = false;
            Input.key = null;
        }

        internal static void Load(Action build)
        {
            foreach (GameObject go in objects.ToList())
            {
                Kill(go);
            }
            destroys.Clear();
            coroutines.Clear();
            hovered = null;
            build();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "Awake");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        private static void Step(Coroutine coroutine)
        {
            bool more = false;
            Run(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(coroutine);
            }
            else
            {
                WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                // Only WaitForSeconds delays; any other yielded value, a nested IEnumerator
                // included, just resumes on the next coroutine pass, where Unity would run a
                // nested enumerator to its end first.
                coroutine.resume = Time.time + (wait == null ? 0 : wait.seconds);
            }
        }

        // A copy of the whole hierarchy, its components made anew and given what Unity serialises; references into
        // the copied hierarchy point to the copies. Awake runs once the fields are set.
        internal static GameObject Copy(GameObject original, Vector3 position, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(original, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            copy.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "Awake");
            }
            return copy;
        }

        private static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { layer = original.layer };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                copies[component] = made;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && Serialized(field.FieldType))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                    }
                }
            }
        }

        private static bool Serialized(Type type)
        {
            if (type.IsArray)
            {
                return Serialized(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && Serialized(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object obj)
            {
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array)
            {
                Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    made.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return made;
            }
            if (value is IList list)
            {
                IList made = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                {
                    made.Add(CopyValue(item, copies));
                }
                return made;
            }
            object serialized = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, serialized, copies);
            return serialized;
        }

        private static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        private static bool Live(GameObject go)
        {
            Transform root = go.transform;
            while (!(root.parent is null))
            {
                root = root.parent;
            }
            return !go.destroyed && !root.gameObject.prefab;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static List<Collider2D> Colliders()
        {
            return Objects().SelectMany(go => go.components.OfType<Collider2D>()).ToList();
        }

        // 2D: z is ignored.
        internal static bool Overlap(Collider2D collider, Vector3 point, float radius)
        {
            Vector3 center = collider.transform.position;
            float dx = center.x - point.x;
            float dy = center.y - point.y;
            float reach = collider.radius + radius;
            return dx * dx + dy * dy <= reach * reach;
        }

        private static bool Interactable(Transform transform)
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }

        private static void Leave()
        {
            if (hovered != null)
            {
                foreach (IPointerExitHandler handler in hovered.components.OfType<IPointerExitHandler>())
                {
                    handler.OnPointerExit(new PointerEventData());
                }
            }
            hovered = null;
        }

        private static bool Receives(GameObject go, string message)
        {
            return go.components.OfType<MonoBehaviour>().Any(b => Method(b.GetType(), message) != null);
        }

        private static void SendAll(GameObject go, string message, object argument = null)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        // The most-derived method of that name, private or public.
        private static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = Method(behaviour.GetType(), message);
            if (method != null)
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                Run(() => method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null));
            }
        }

        private static MethodInfo Method(Type type, string message)
        {
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                messages[(type, message)] = method;
            }
            return method;
        }

        // An exception is printed and the frame goes on, as in Unity's console.
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
