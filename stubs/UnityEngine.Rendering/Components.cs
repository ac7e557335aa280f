// Stand-in for Camera, Light, Renderer, SpriteRenderer and MaterialPropertyBlock (Unity): keep their values, draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get
            {
                // Any enabled camera on an active object counts, while Unity's Camera.main needs
                // the MainCamera tag.
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // A perspective view of 60 degrees, screen aspect, looking down +z from the camera's position.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // Rotation and the camera's own projection are ignored here, while Unity uses them.
            Vector3 p = transform.position;
            float h = position.z * MathF.Tan(MathF.PI / 6f);
            float w = h * Screen.width / Math.Max(1, Screen.height);
            return new Vector3(p.x + (position.x * 2f - 1f) * w, p.y + (position.y * 2f - 1f) * h, p.z + position.z);
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] Dictionary<string, float> block;

        public bool enabled { get; set; } = true;

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.floats.Clear();
            if (block != null)
            {
                foreach (KeyValuePair<string, float> kv in block)
                {
                    dest.floats[kv.Key] = kv.Value;
                }
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = properties == null ? null : new Dictionary<string, float>(properties.floats);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
        public int sortingOrder { get; set; }
    }
}
