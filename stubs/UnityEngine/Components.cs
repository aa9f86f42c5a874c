// Stand-in for Unity's built-in components and assets: Camera (orthographic, 1080 x 1920 screen), renderers, particles,
// colliders and Physics.Raycast against BoxColliders, audio, sprites, textures and materials. Nothing is drawn or sounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                // With no enabled camera tagged MainCamera, this falls back to any camera the
                // search finds, whereas Unity's Camera.main gives null in that case.
                return Object.FindObjectOfType<Camera>();
            }
        }
        public float aspect => (float)Screen.width / Screen.height;

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// These conversions always use orthographic math, whatever the orthographic field says,
        /// while Unity's Camera also handles perspective projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = transform.rotation.Inverse() * (world - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 local = new Vector3((screen.x - Screen.width / 2f) * UnitsPerPixel, (screen.y - Screen.height / 2f) * UnitsPerPixel, screen.z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 screen)
            => new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.rotation * Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        // The nearest active BoxCollider on a layer in the mask that the ray passes through (slab test on its box).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.components.OfType<BoxCollider>())
                {
                    Transform t = box.transform;
                    Vector3 o = t.InverseTransformPoint(origin);
                    Vector3 d = t.InverseTransformPoint(origin + direction) - o;
                    // A box that contains the origin is hit at distance zero, because the entry
                    // value is clamped to zero, while Unity's raycast does not report colliders
                    // that the ray starts inside.
                    if (!Slab(o, d, box.center - box.size / 2, box.center + box.size / 2, out float k)) continue;
                    Vector3 point = origin + direction * k;
                    float dist = Vector3.Distance(origin, point);
                    if (dist > best) continue;
                    best = dist;
                    found = true;
                    hitInfo = new RaycastHit { transform = t, point = point, distance = dist };
                }
            }
            return found;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) { enter = 0; return false; }
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(a, b));
                tMax = Math.Min(tMax, Math.Max(a, b));
            }
            enter = Math.Max(tMin, 0);
            return tMax >= tMin && tMax >= 0;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Material sharedMaterial;
        public Material material
        {
            // This gives the shared material itself, created on first use, while Unity's
            // Renderer.material makes a copy for this renderer on first access.
            get { return sharedMaterial ?? (sharedMaterial = new Material { name = name }); }
            set { sharedMaterial = value; }
        }
        [NonSerialized] MaterialPropertyBlock block;
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties;
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (block != null) dest.CopyFrom(block);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public ShapeModule shape => new ShapeModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };
        internal Vector3 shapeScale = Vector3.one;
        internal int bursts;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This only sets the flag, and nothing in this stub clears it, while Unity's isPlaying
        /// turns false once the system stops.
        /// </summary>
        public void Play() => isPlaying = true;

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public Vector3 scale { get { return system.shapeScale; } set { system.shapeScale = value; } }
        }
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public int burstCount { get { return system.bursts; } set { system.bursts = value; } }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f;
        public AudioClip clip;
        [NonSerialized] float playingUntil = -1f;
        public bool isPlaying => Time.time < playingUntil;
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) playingUntil = Math.Max(playingUntil, Time.time + clip.length);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2048;
        public virtual int height { get; set; } = 2048;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture { }

    public enum TextureFormat { RGBA32 = 4 }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public bool enableInstancing;
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            foreach (var pair in other.values) values[pair.Key] = pair.Value;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// The body is empty, so nothing is copied, unlike Unity, which draws the source into the
        /// destination through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            localPoint = rect.InverseTransformPoint(world);
            // This always reports success, while Unity returns false when the screen point cannot
            // be mapped onto the rectangle's plane.
            return true;
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // The sprite's inner rectangle in texture UVs (no borders on placeholder art).
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            if (sprite?.texture == null) return new Vector4(0, 0, 1, 1);
            float w = sprite.texture.width, h = sprite.texture.height;
            Rect r = sprite.rect;
            return new Vector4(r.x / w, r.y / h, (r.x + r.width) / w, (r.y + r.height) / h);
        }
    }
}
