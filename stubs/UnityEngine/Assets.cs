// Stand-in for Unity's assets and their loading (Resources, AssetBundle, TextAsset, Texture, Texture2D, Sprite, Material, AudioClip):
// files under Assets/Resources or in a .unity3d zip become assets; images are blank at their size, audio keeps its length.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class Resources
    {
        static string Root { get { return Path.Combine(Engine.DataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object registered = Engine.FindRegistered(path);
            if (registered != null) { return systemTypeInstance.IsInstanceOfType(registered) ? registered : null; }
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) { return null; }
            // Files are read from disk under Assets/Resources in name order, and the first whose
            // extension yields the asked type wins, where Unity loads from the player's built
            // resources.
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f))
            {
                Object asset = AssetFile.Make(Path.GetFileName(file), File.ReadAllBytes(file), systemTypeInstance);
                if (asset != null) { return asset; }
            }
            return null;
        }

        /// <summary>The assets of a file, or of every file in a folder, that are of type T.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(full) ? Directory.GetFiles(full)
                : Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*") : new string[0];
            // Each file yields one asset, so a sliced texture loaded as Sprite gives one sprite
            // over the whole image, where Unity returns each of its sprites.
            return files.OrderBy(f => f).Select(f => AssetFile.Make(Path.GetFileName(f), File.ReadAllBytes(f), typeof(T))).OfType<T>().ToArray();
        }
    }

    /// <summary>A .unity3d file, read here as a zip whose entries are the assets under their asset paths.</summary>
    public sealed class AssetBundle : Object
    {
        Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { return null; }
            AssetBundle bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
            // A file that is not a zip makes ZipFile.OpenRead throw, where Unity gives null for a
            // bundle it cannot load.
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Length > 0 || e.Name != ""))
                {
                    using (MemoryStream m = new MemoryStream()) { e.Open().CopyTo(m); bundle.entries[e.FullName] = m.ToArray(); }
                }
            }
            return bundle;
        }

        // An asset is found by its full path, its file name, or its name without extension.
        IEnumerable<KeyValuePair<string, byte[]>> Named(string name)
        {
            return entries.Where(e => string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(e.Key), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(e.Key), name, StringComparison.OrdinalIgnoreCase));
        }

        public Object LoadAsset(string name, Type type)
        {
            return Named(name).Select(e => AssetFile.Make(Path.GetFileName(e.Key), e.Value, type)).FirstOrDefault(a => a != null);
        }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        /// <summary>The asset and its sub-assets: a sheet's sprites are the images in the folder of that name.</summary>
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            return entries.Where(e => string.Equals(Path.GetFileNameWithoutExtension(e.Key), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(Path.GetDirectoryName(e.Key)), name, StringComparison.OrdinalIgnoreCase))
                .Select(e => AssetFile.Make(Path.GetFileName(e.Key), e.Value, typeof(T))).OfType<T>().ToArray();
        }

        /// <summary>
        /// The argument is ignored: assets already made from the bundle stay usable even for true,
        /// where Unity destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); destroyed = true; }
    }

    static class AssetFile
    {
        static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga" }, sounds = { ".wav", ".ogg", ".mp3" }, movies = { ".ogv", ".mp4", ".mov" };

        internal static Object Make(string fileName, byte[] bytes, Type type)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(fileName);
            Object asset;
            if (images.Contains(ext))
            {
                Texture2D tex = new Texture2D(2, 2) { name = name };
                // LoadImage reads no TGA header, so a .tga asset keeps this 2 by 2 size, where
                // Unity imports it at its real size.
                tex.LoadImage(bytes);
                asset = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (sounds.Contains(ext)) { asset = AudioClip.FromFile(bytes, ext); }
            else if (movies.Contains(ext) && typeof(Texture).IsAssignableFrom(type) && !type.IsAbstract) { asset = (Object)Activator.CreateInstance(type, true); }
            else { asset = new TextAsset(bytes); }
            asset.name = name;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public int anisoLevel { get; set; }
    }

    /// <summary>Keeps its size and pixels; the renderer draws nothing, so read-back pixels are blank.</summary>
    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color[] GetPixels() { return (Color[])(pixels ?? new Color[width * height]).Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        /// <summary>
        /// The arguments are ignored and the pixels are dropped, so GetPixels then gives a blank
        /// array, where Unity copies that screen area into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { pixels = null; }

        /// <summary>Reads the size from PNG or JPEG data; the picture stays blank.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) { return false; }
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Resize(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
                return true;
            }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + BigEndian(data, i + 2, 2))
            {
                if (data[i] != 0xFF) { return false; }
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
                {
                    Resize(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                    return true;
                }
            }
            return false;
        }

        /// <summary>A JPEG that holds only the size (start, frame header, end), as nothing is drawn.</summary>
        public byte[] EncodeToJPG()
        {
            return new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0, 0xFF, 0xD9,
                0, 0, 0, 0, 0, 0, 0 };
        }

        internal void Resize(int w, int h) { width = w; height = h; pixels = null; }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) { v = (v << 8) | d[at + i]; }
            return v;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }
        public Material(Material source) { floats = new Dictionary<string, float>(source.floats); textures = new Dictionary<string, Texture>(source.textures); name = source.name; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, frequency = frequency, length = (float)lengthSamples / frequency };
        }

        // The length from a WAV header (data size / byte rate) or from an Ogg stream's last granule position / sample rate.
        internal static AudioClip FromFile(byte[] d, string ext)
        {
            int rate = 44100;
            long samples = 0;
            // Only WAV and Ogg data give a length: an MP3 clip, or a file under 44 bytes, gets
            // length 0, where Unity decodes its real length.
            if (ext == ".wav" && d.Length >= 44)
            {
                int align = BitConverter.ToInt16(d, 32);
                rate = BitConverter.ToInt32(d, 24);
                for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
                {
                    if (Encoding.ASCII.GetString(d, i, 4) == "data" && align > 0) { samples = BitConverter.ToInt32(d, i + 4) / align; break; }
                }
            }
            else if (ext == ".ogg" && d.Length >= 44)
            {
                rate = BitConverter.ToInt32(d, 40);
                for (int i = d.Length - 14; i >= 0; i--)
                {
                    if (d[i] == 'O' && d[i + 1] == 'g' && d[i + 2] == 'g' && d[i + 3] == 'S') { samples = BitConverter.ToInt64(d, i + 6); break; }
                }
            }
            return Create("", (int)samples, 1, rate > 0 ? rate : 44100, false);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool pixelPerfect { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }
}
