// A stand-in for Unity's API (UnityEngine), not Unity's code: 2D circle colliders, the camera's ray and input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public float radius;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct Ray
    {
        public Vector3 origin;

        public Ray(Vector3 origin)
        {
            this.origin = origin;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    // Looks straight down the z axis: a screen point is the world point.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.Objects().Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position);
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector3 point, float radius, int layerMask = -1)
        {
            return Engine.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Engine.Overlap(c, point, radius)).ToArray();
        }

        // Every collider under the ray's point, front-most (lowest z) first.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
        {
            List<Collider2D> hits = Engine.Colliders().Where(c => Engine.Overlap(c, ray.origin, 0)).ToList();
            return hits.OrderBy(c => c.transform.position.z).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }

    // The host sets the pointer and a press for one frame.
    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode? key;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode keyCode)
        {
            return key == keyCode;
        }
    }

    public enum KeyCode
    {
        E,
        Escape
    }
}
