// Stand-in for Unity's assets: Texture2D with real pixels (row 0 at the bottom; PNG/JPG through
// StbImageSharp and StbImageWriteSharp), Sprite, TextAsset, AudioClip (length read from a WAV
// file), AudioSource (plays nothing; isPlaying stays true for the clip's length in stand-in time)
// and Resources, which reads the folder UNITY_RESOURCES_PATH (by default Resources beside the program).
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14, DXT1 = 10, DXT5 = 12 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;
        int m_Width, m_Height;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Reinitialize(width, height); }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        public override int width { get { return m_Width; } set { } }
        public override int height { get { return m_Height; } set { } }
        public TextureFormat format { get; private set; }
        public bool isReadable { get { return true; } }

        public bool Reinitialize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = Enumerable.Repeat(new Color32(205, 205, 205, 205), width * height).ToArray();
            return true;
        }
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Reinitialize(width, height); }
        public bool Resize(int width, int height) { return Reinitialize(width, height); }

        int Index(int x, int y) { return Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1); }
        /// <summary>
        /// GetPixel always clamps out-of-range coordinates to the edge in this stub and ignores
        /// wrapMode, unlike Unity, which clamps or repeats them according to the texture's wrap
        /// mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[Index(x, y)] = color; }
        public Color[] GetPixels() { return m_Pixels.Select(p => (Color)p).ToArray(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
            return block;
        }
        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
        public void SetPixels(Color[] colors) { m_Pixels = colors.Select(c => (Color32)c).ToArray(); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void SetPixels32(Color32[] colors) { m_Pixels = (Color32[])colors.Clone(); }
        /// <summary>
        /// Apply does nothing in this stub, unlike Unity, which uploads the pixels to the GPU; here
        /// SetPixel and SetPixels already change the only copy, so reads see them at once.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// makeNoLongerReadable is ignored here, so isReadable stays true, unlike Unity, where
        /// passing true frees the readable copy.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        // Replaces the texture with the decoded PNG or JPG; false (and the texture unchanged) when the data isn't an image.
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Reinitialize(image.Width, image.Height);
            for (int y = 0; y < m_Height; y++)
                for (int x = 0; x < m_Width; x++)
                {
                    int s = ((m_Height - 1 - y) * m_Width + x) * 4;
                    m_Pixels[y * m_Width + x] = new Color32(image.Data[s], image.Data[s + 1], image.Data[s + 2], image.Data[s + 3]);
                }
            return true;
        }

        byte[] TopDownBytes()
        {
            var bytes = new byte[m_Width * m_Height * 4];
            for (int y = 0; y < m_Height; y++)
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 p = m_Pixels[(m_Height - 1 - y) * m_Width + x];
                    int d = (y * m_Width + x) * 4;
                    bytes[d] = p.r; bytes[d + 1] = p.g; bytes[d + 2] = p.b; bytes[d + 3] = p.a;
                }
            return bytes;
        }
        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(TopDownBytes(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
        public byte[] EncodeToJPG(int quality = 75)
        {
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(TopDownBytes(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
            return stream.ToArray();
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color32[])m_Pixels.Clone();
            return copy;
        }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// markNonReadable is ignored in this stub, unlike Unity, where true makes the texture
        /// unreadable after loading.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, default(Vector4));
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border, name = texture.name };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public int samples { get { return (int)(length * frequency); } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }

        // A clip from a file's bytes; the length is read from a WAV header and is 0 for other formats.
        internal static AudioClip FromBytes(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            if (data.Length >= 44 && System.Text.Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && System.Text.Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
            {
                int pos = 12, byteRate = 0;
                while (pos + 8 <= data.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                    int size = BitConverter.ToInt32(data, pos + 4);
                    if (id == "fmt ") { clip.channels = BitConverter.ToInt16(data, pos + 10); clip.frequency = BitConverter.ToInt32(data, pos + 12); byteRate = BitConverter.ToInt32(data, pos + 16); }
                    if (id == "data" && byteRate > 0) clip.length = Math.Min(size, data.Length - pos - 8) / (float)byteRate;
                    pos += 8 + size + (size & 1);
                }
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        float m_StartedAt = float.NegativeInfinity;
        float m_Length;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        /// <summary>
        /// Setting time does nothing in this stub, unlike Unity, where it seeks within the clip.
        /// </summary>
        public float time { get { return isPlaying ? (Time.time - m_StartedAt) % Math.Max(m_Length, 1e-6f) : 0f; } set { } }
        public bool isPlaying { get { return enabled && gameObject.activeInHierarchy && (loop && m_Length > 0 || Time.time < m_StartedAt + m_Length); } }

        public void Play() { m_StartedAt = Time.time; m_Length = clip != null ? clip.length : 0f; }
        public void Stop() { m_StartedAt = float.NegativeInfinity; m_Length = 0; }
        /// <summary>
        /// Pause is the same as Stop in this stub and UnPause does nothing, unlike Unity, where
        /// Pause keeps the position and UnPause resumes from it.
        /// </summary>
        public void Pause() { Stop(); }
        public void UnPause() { }
        /// <summary>
        /// PlayOneShot does nothing in this stub and leaves isPlaying unchanged, unlike Unity,
        /// which plays the clip over whatever is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
    }

    public static class Resources
    {
        static string Root { get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") is string s && s != "" ? s : Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static readonly string[] s_Images = { ".png", ".jpg", ".jpeg" }, s_Audio = { ".wav", ".mp3", ".ogg" };

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            if (s_Images.Contains(ext) && (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)))
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            if (s_Audio.Contains(ext) && type.IsAssignableFrom(typeof(AudioClip))) return AudioClip.FromBytes(name, File.ReadAllBytes(file));
            if (!s_Images.Contains(ext) && !s_Audio.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)).OrderBy(f => f)
                .Select(f => LoadFile(f, type)).FirstOrDefault(o => o != null);
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }
        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
        /// <summary>
        /// Nothing is unloaded in this stub; it only hands back a new AsyncOperation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
