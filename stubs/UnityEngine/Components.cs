// Stand-in for the Unity engine: the built-in components the scripts use. No sound is played
// and nothing is drawn; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        /// <summary>
        /// This stays true until Pause or Stop. Unity also turns it false when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Remembers the parameters it is given; no animation runs.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }
    }

    public static class Shader
    {
        private static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!names.Contains(name))
            {
                names.Add(name);
            }
            return names.IndexOf(name);
        }
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// main here ignores the MainCamera tag, which Unity requires.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera of the loaded scene.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public class Rigidbody2D : Component
    {
    }

    public class BoxCollider : Component
    {
    }

    /// <summary>
    /// A box of size around offset, at its transform's position and scaled by its localScale.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal virtual Vector2 extent { get { return new Vector2(0f, 0f); } }

        internal bool Overlaps(Collider2D other)
        {
            (Vector2 center, Vector2 half) a = Box();
            (Vector2 center, Vector2 half) b = other.Box();
            return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
        }

        private (Vector2, Vector2) Box()
        {
            // This uses localScale only, where Unity scales by the whole parent chain.
            Vector3 scale = transform.localScale;
            Vector3 position = transform.position;
            return (new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y),
                new Vector2(Math.Abs(extent.x * scale.x) / 2f, Math.Abs(extent.y * scale.y) / 2f));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 extent { get { return size; } }
    }
}
