// Stand-in for Unity's assets and built-in components (UnityEngine): Resources loading from the
// app's Resources folder, textures (PNG/JPG through Stb), render textures, materials, renderers,
// cameras with a real perspective projection, audio sources, the character controller, the
// animator and WWW over HTTP. Nothing is drawn: a camera's render clears its target texture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The asset at path (no extension) under the Resources folder, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (cache.TryGetValue(key, out var hit)) return hit as T;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            if (file == null) return null;
            Object asset;
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject)) asset = Prefab.Parse(name, File.ReadAllLines(file));
            else if (typeof(Texture2D).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(Texture)) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); asset = t; }
            else if (typeof(T) == typeof(AudioClip)) asset = AudioClip.FromWav(File.ReadAllBytes(file));
            else if (typeof(T) == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
            else return null;
            asset.name = name;
            cache[key] = asset;
            return asset as T;
        }

        /// <summary>
        /// Nothing is unloaded here, and the cache keeps every loaded asset; Unity frees assets
        /// that are no longer referenced. A coroutine that yields the result resumes on the next
        /// frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        /// <summary>Every live scene object's components of type T, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            GameObject.All().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    /// <summary>
    /// Prefabs are text files: each line names a component of the object, with field=value pairs;
    /// "child NAME" starts a child object, whose components follow. A Material field gets a new
    /// material asset.
    /// </summary>
    static class Prefab
    {
        internal static GameObject Parse(string name, string[] lines)
        {
            var root = new GameObject(name, true);
            var current = root;
            foreach (var raw in lines)
            {
                var parts = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
                if (parts[0] == "child")
                {
                    current = new GameObject(parts[1], true);
                    current.transform.SetParent(root.transform, false);
                    continue;
                }
                var type = typeof(Prefab).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t))
                    ?? throw new InvalidDataException("prefab " + name + ": no component " + parts[0]);
                var c = current.AddComponent(type);
                foreach (var pair in parts.Skip(1).Select(p => p.Split('=', 2)))
                {
                    var f = type.GetField(pair[0]);
                    object v = f.FieldType == typeof(Material) ? new Material { name = pair[1] }
                        : f.FieldType == typeof(bool) ? bool.Parse(pair[1])
                        : f.FieldType == typeof(string) ? pair[1]
                        : Convert.ChangeType(pair[1], f.FieldType, CultureInfo.InvariantCulture);
                    f.SetValue(c, v);
                }
            }
            return root;
        }
    }

    public enum TextureFormat { RGB24, ARGB32, RGBA32 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        internal byte[] pixels;
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mipChain arguments are ignored here, and pixels are always stored as four
        /// bytes each; Unity creates the texture in the requested format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        void Resize(int w, int h) { width = w; height = h; pixels = new byte[w * h * 4]; }

        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width; height = img.Height; pixels = img.Data;
                return true;
            }
            catch (Exception) { return false; }
        }

        public byte[] EncodeToPNG()
        {
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        /// <summary>Copies the rectangle of the active render texture into this texture at (x, y).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            if (rt == null) return;
            for (int row = 0; row < (int)source.height && destY + row < height; row++)
                for (int col = 0; col < (int)source.width && destX + col < width; col++)
                    Array.Copy(rt.pixels, (((int)source.y + row) * rt.width + (int)source.x + col) * 4, pixels, ((destY + row) * width + destX + col) * 4, 4);
        }

        public void Apply() { }
        /// <summary>
        /// The pixels stay as they are in this stub; Unity converts the texture to a compressed
        /// format.
        /// </summary>
        public void Compress(bool highQuality) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        internal byte[] pixels;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public void SetTexture(string propertyName, Texture texture)
        {
            // Other property names are ignored in this stub; Unity stores a texture under any
            // property the shader declares.
            if (propertyName == "_MainTex") mainTexture = texture;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(0, 0, 0, 1);

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => GameObject.All().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        /// <summary>Pixels from the bottom left of the screen; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + local.x * f / local.z, Screen.height / 2f + local.y * f / local.z, local.z);
        }

        /// <summary>Nothing is drawn here: the target is cleared to the background colour.</summary>
        public void Render()
        {
            if (targetTexture == null) return;
            byte[] px = { (byte)(backgroundColor.r * 255), (byte)(backgroundColor.g * 255), (byte)(backgroundColor.b * 255), (byte)(backgroundColor.a * 255) };
            for (int i = 0; i < targetTexture.pixels.Length; i += 4) Array.Copy(px, 0, targetTexture.pixels, i, 4);
        }
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>The clip's length from its WAV header.</summary>
        internal static AudioClip FromWav(byte[] b)
        {
            int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
            int pos = 12, size = 0;
            while (pos + 8 <= b.Length)
            {
                size = BitConverter.ToInt32(b, pos + 4);
                if (Encoding.ASCII.GetString(b, pos, 4) == "data") break;
                pos += 8 + size;
            }
            return new AudioClip { length = (float)size / (rate * channels * bits / 8) };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        double startedAt = -1;

        /// <summary>
        /// No sound is played and volume has no effect here; isPlaying only follows the frame clock
        /// from this call, whereas Unity plays the clip through its audio system.
        /// </summary>
        public void Play() => startedAt = Time.exact;
        public void Stop() => startedAt = -1;
        /// <summary>A looping clip plays until stopped, any other for its length.</summary>
        public bool isPlaying => startedAt >= 0 && clip != null && (loop || Time.exact - startedAt < clip.length);
    }

    /// <summary>Downloads at once over HTTP, so the coroutine that yields it resumes on the next frame.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string url;
        public byte[] bytes = new byte[0];
        public string error;

        /// <summary>
        /// The download blocks this constructor for up to the client's timeout in this stub;
        /// Unity's WWW downloads in the background and keeps isDone false until the download
        /// finishes.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }

        public bool isDone => true;
        public override bool keepWaiting => !isDone;
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void Dispose() { }
    }
}
