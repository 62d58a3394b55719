// A stand-in for Unity's API (UnityEngine), not Unity's code: objects, components and transforms, only as far as
// the game's scripts and play/ use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original, original.transform.position, null);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored in this stub, while Unity applies it to the copy.
            return Engine.Copy(original, position, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            Vector3 position = worldPositionStays ? original.transform.position : parent.position + original.transform.localPosition;
            return Engine.Copy(original, position, parent);
        }

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
            {
                Engine.destroys.Add(obj);
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Unity also accepts a slash-separated path here and skips inactive objects, while this
        /// stub compares the whole string with each object's name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine up to its first yield at once; the frames resume it.
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity returns a Coroutine handle that can be used to stop the routine, while this
            // stub returns nothing.
            Engine.StartCoroutine(this, routine);
        }
    }

    // World position = parent's world position + local position; no rotation or scale.
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as Unity's parent setter does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only a direct child with exactly this name is found here, while Unity also reads a
        /// slash-separated path and descends through grandchildren.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
