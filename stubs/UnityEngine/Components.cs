// Stand-in for the Unity engine (UnityEngine): 2D physics bodies and colliders, camera, grid, animator, audio, sprites and textures.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [NonSerialized] public Vector2 velocity;
        [NonSerialized] public float angularVelocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic, simulated = true;
        float K(ForceMode2D m) => m == ForceMode2D.Impulse ? 1 / mass : Time.deltaTime / mass;
        /// <summary>
        /// Changes velocity at once, using Time.deltaTime in Force mode; Unity applies forces
        /// during its physics step with the fixed timestep.
        /// </summary>
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => velocity += f * K(mode);
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force) => angularVelocity += t * K(mode);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal float S { get { var s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal abstract float R { get; }
    }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; internal override float R => radius * S; }
    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); internal override float R => Mathf.Max(size.x, size.y) / 2 * S; }
    public class Collision2D { public GameObject gameObject; public Transform transform; public Collider2D collider; public Rigidbody2D rigidbody; }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                foreach (var g in EngineHost.All)
                    if (g.activeInHierarchy && g.tag == "MainCamera") foreach (var c in g.comps) if (c is Camera k && k.en) return k;
                return null;
            }
        }
        float K => Screen.height / (2 * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * 100);
        /// <summary>
        /// Maps the world offset linearly, ignoring camera rotation and depth; Unity's perspective
        /// projection scales by the point's distance.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var d = w - transform.position;
            return new Vector3(d.x * K + Screen.width / 2f, d.y * K + Screen.height / 2f, d.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 w) => cam == null ? new Vector2(w.x, w.y) : (Vector2)cam.WorldToScreenPoint(w);
    }

    public class Canvas : Behaviour { }

    public class Grid : Behaviour
    {
        public Vector3 cellSize = Vector3.one;
        /// <summary>
        /// Ignores the grid's own transform; Unity's Grid converts through its position and
        /// rotation.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 p) => Vector3Int.FloorToInt(new Vector3(p.x / cellSize.x, p.y / cellSize.y, p.z / cellSize.z));
        public Vector3 CellToWorld(Vector3Int c) => Vector3.Scale(c, cellSize);
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        public Dictionary<string, object> Parameters = new Dictionary<string, object>();
        [NonSerialized] public List<string> Triggers = new List<string>();
        [NonSerialized] public string CurrentState;
        public void SetTrigger(string n) { Triggers.Add(n); Parameters[n] = true; }
        public void SetBool(string n, bool v) => Parameters[n] = v;
        public void SetInteger(string n, int v) => Parameters[n] = v;
        public void SetFloat(string n, float v) => Parameters[n] = v;
        public void Play(string state, int layer = -1, float normalizedTime = 0) => CurrentState = state;
        public void StopPlayback() { }
        /// <summary>
        /// Empty, so nothing advances, unlike Unity's Animator.Update, which steps the animation.
        /// </summary>
        public void Update(float deltaTime) { }
    }

    public class AudioClip : Object
    {
        public int samples, frequency = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        [NonSerialized] bool play;
        [NonSerialized] float at;
        public bool isPlaying => play && clip != null && en && gameObject.activeInHierarchy && (loop || Time.time < at + clip.length);
        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay) { play = true; at = Time.time + delay; }
        public void Stop() => play = false;
    }

    public struct Rect { public Rect(float x, float y, float width, float height) { } }
    public class Sprite : Object { public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite(); }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public static class ImageConversion
    {
        static readonly byte[] Sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static int BE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            // Reads only width and height from a fixed header and loads no pixels; Unity decodes
            // the whole image into the texture.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(Sig) || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            tex.width = BE(data, 16); tex.height = BE(data, 20);
            return true;
        }
    }
}
