// Stand-in for the Unity components and assets the game uses (Camera, renderers, colliders,
// materials, sprites, audio). Nothing is drawn or heard: each keeps the state the game sets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }

        /// <summary>
        /// Both conversions always treat the camera as orthographic and ignore its rotation, unlike
        /// Unity, which also projects for perspective cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (d.y / (2 * orthographicSize) + 0.5f) * Screen.height, d.z);
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class LineRenderer : Behaviour
    {
        public Material material = new Material();
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    /// <summary>A blank sprite of a given size in world units.</summary>
    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(Vector2 size) { this.size = size; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(sprite == null ? Vector3.zero : (Vector3)sprite.size, transform.lossyScale)); }
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop is called, while in Unity it turns false once a
        /// non-looping clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
        public void Stop() { isPlaying = false; }
    }

    public class TextAsset : Object
    {
        public string text;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer that keeps its exposed parameters' values.</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Always answers true and stores any name, whereas Unity returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
