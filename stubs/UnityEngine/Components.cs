// Stand-in for the Unity engine, written from this game's calls: camera, 2D physics, renderers, sprites, animator.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Orthographic: orthographicSize world units from the screen's centre to its top edge
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main => Host.Active<Camera>().FirstOrDefault(c => c.enabled);

        private float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x - pixelWidth / 2f) * UnitsPerPixel, centre.y + (point.y - pixelHeight / 2f) * UnitsPerPixel, centre.z + point.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 point) => new Vector3(point.x / pixelWidth, point.y / pixelHeight, point.z);

        public Vector3 WorldToViewportPoint(Vector3 point)
        {
            Vector3 offset = point - transform.position;
            return new Vector3(.5f + offset.x / UnitsPerPixel / pixelWidth, .5f + offset.y / UnitsPerPixel / pixelHeight, offset.z);
        }
    }

    public static class Physics2D
    {
        // Every active collider whose circle meets the given one, on a layer in the mask (all layers by default)
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~0)
        {
            return Host.Active<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0
                && ((Vector2)c.transform.position - point).magnitude <= radius + ((c as CircleCollider2D)?.radius ?? 0)).ToArray();
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = .5f;
    }

    // Moves its object by its velocity each frame: no gravity, no collisions
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Renderer : Component
    {
        public bool isVisible { get; internal set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    // Blank: the stand-in draws nothing
    public class Sprite : Object { }

    // Keeps the parameters it is given; it plays no clips
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
    }
}
