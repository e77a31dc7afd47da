// Stand-in for Unity's engine (UnityEngine): renderers, sprites, the orthographic camera, the
// screen, animators, particles and audio. It draws and plays nothing: each keeps its state only.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the size from a PNG's header; the pixels are not kept.</summary>
        internal static Texture2D FromPng(byte[] png, string name)
        {
            int Read(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            return new Texture2D(Read(16), Read(20)) { name = name };
        }
    }

    public class Sprite : Object
    {
        private Rect rect;
        private const float PixelsPerUnit = 100f;

        /// <summary>
        /// The pivot is ignored here, so sprite bounds always centre on the transform. Unity keeps
        /// the pivot and offsets the sprite's bounds by it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { rect = rect, name = texture.name };
        }

        internal Vector2 size => new Vector2(rect.width / PixelsPerUnit, rect.height / PixelsPerUnit);
    }

    public class Material : Object
    {
        /// <summary>
        /// Only the name is copied here. Unity's copy constructor also copies the source material's
        /// shader and properties.
        /// </summary>
        public Material(Material source)
        {
            name = source?.name;
        }
    }

    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    public class Renderer : Component
    {
        private Material materialValue;
        private bool materialIsCopy;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; } = new Material(null) { name = "Sprites-Default" };

        /// <summary>The first get makes the renderer's own copy, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!materialIsCopy)
                {
                    materialValue = new Material(sharedMaterial) { name = sharedMaterial?.name + " (Instance)" };
                    materialIsCopy = true;
                }
                return materialValue;
            }
            set
            {
                materialValue = value;
                sharedMaterial = value;
                materialIsCopy = true;
            }
        }

        /// <summary>
        /// Always a zero-size box at the position here, whereas Unity measures the renderer's drawn
        /// geometry.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        private Vector2 sizeValue;

        /// <summary>In Tiled or Sliced mode the drawn size; otherwise the sprite's.</summary>
        public Vector2 size
        {
            get => drawMode == SpriteDrawMode.Simple && sprite != null ? sprite.size : sizeValue;
            set => sizeValue = value;
        }

        /// <summary>
        /// Rotation and pivot are ignored here. Unity's bounds enclose the sprite as it is rotated.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector2 s = drawMode == SpriteDrawMode.Simple ? (sprite != null ? sprite.size : Vector2.zero) : sizeValue;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * scale.x), Math.Abs(s.y * scale.y), 0));
            }
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
    }

    /// <summary>Plays for its duration, then stops by itself.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private bool playing;
        private double startedAt;

        public bool isPlaying => playing && Engine.time < startedAt + duration;

        public void Play()
        {
            playing = true;
            startedAt = Engine.time;
        }

        public void Stop() => playing = false;
    }

    /// <summary>Orthographic; conversions follow its position, size and viewport rect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        private Rect PixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        private float aspect => PixelRect.width / PixelRect.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = PixelRect;
            float vx = (position.x - p.x) / p.width, vy = (position.y - p.y) / p.height;
            return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
        }

        private Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Quaternion r = transform.rotation;
            return transform.position
                + r * Vector3.right * ((v.x - 0.5f) * 2 * orthographicSize * aspect)
                + r * Vector3.up * ((v.y - 0.5f) * 2 * orthographicSize)
                + r * Vector3.forward * v.z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 d = position - transform.position;
            return new Vector3(
                Vector3.Dot(d, r * Vector3.right) / (2 * orthographicSize * aspect) + 0.5f,
                Vector3.Dot(d, r * Vector3.up) / (2 * orthographicSize) + 0.5f,
                Vector3.Dot(d, r * Vector3.forward));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = PixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }

    /// <summary>
    /// Fixed at 1920 by 1080 here, whereas Unity reports the real window or display size.
    /// </summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing; isPlaying holds until the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        private bool playing;
        private double startedAt;

        public bool isPlaying => playing && clip != null && Engine.unscaledTime < startedAt + clip.length;

        public void Play()
        {
            playing = true;
            startedAt = Engine.unscaledTime;
        }

        public void Stop() => playing = false;
    }
}
