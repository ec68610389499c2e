// Stand-in for the Unity engine: textures (real PNG encode and decode), sprites, text assets, Resources and
// asset bundles. A bundle is a zip whose entries are its assets: art and sound load as blank placeholders,
// text assets as their bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32, Default }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// The format and mipChain arguments are ignored: pixels are always held as Color32 and
        /// format reads RGBA32 whatever was asked, unlike Unity, which keeps the requested format
        /// and builds mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            base.width = width;
            base.height = height;
            pixels = new Color32[width * height];
        }

        public TextureFormat format { get { return TextureFormat.RGBA32; } }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        public void SetPixels(Color[] colors) { pixels = colors.Select(c => (Color32)c).ToArray(); }
        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge, whatever wrapMode says,
        /// while Unity repeats them when wrapMode is Repeat; SetPixel below instead ignores writes
        /// outside the texture.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Apply does nothing in this stub, as the pixel array is the only copy; in Unity it
        /// uploads the changes to the GPU, and makeNoLongerReadable drops the readable copy.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int w, int h)
        {
            width = w; height = h; pixels = new Color32[w * h];
            return true;
        }

        /// <summary>Reads the active render target: blank, as nothing is drawn.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Only PNG data decodes here, through Png.Decode; JPEG or any other data returns false and
        /// leaves the texture as it was, unlike Unity, which also loads JPEG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            Color32[] decoded = Png.Decode(data, out int w, out int h);
            if (decoded == null) return false;
            width = w; height = h; pixels = decoded;
            return true;
        }

        public byte[] EncodeToPNG() { return Png.Encode(pixels, width, height); }
        /// <summary>
        /// Returns PNG bytes, not JPEG, and the quality argument is ignored, whereas Unity encodes
        /// a JPEG image.
        /// </summary>
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        /// <summary>
        /// Depth and format are ignored and nothing is allocated, and Create always reports
        /// success, unlike Unity, where these set up a GPU render target.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { base.width = width; base.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public bool Create() { return true; }
        public void Release() { }
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) { return new RenderTexture(width, height, depth); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Rect textureRect { get { return rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "sprite" };
        }

        /// <summary>The blank placeholder for missing art.</summary>
        internal static Sprite Blank(string name)
        {
            Texture2D t = new Texture2D(4, 4) { name = name };
            return new Sprite { texture = t, rect = new Rect(0, 0, 4, 4), pivot = new Vector2(0.5f, 0.5f), name = name };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    /// <summary>Loads from the folder "Resources" beside the program: files by path without extension.</summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // A missing file gives null only for TextAsset and GameObject; any other type gets a
            // blank placeholder from AssetBundle.Placeholder, whereas Unity returns null for every
            // missing resource. Load with type Object thus yields an empty TextAsset.
            if (file == null) return type == typeof(TextAsset) || type == typeof(GameObject) ? null : AssetBundle.Placeholder(Path.GetFileName(path), type);
            return AssetBundle.MakeAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file), type);
        }

        /// <summary>
        /// Always an empty array in this stub, where Unity loads every asset of the given type in
        /// the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } public Object[] allAssets { get; internal set; } }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                AssetBundle bundle = new AssetBundle();
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Length > 0 || !e.FullName.EndsWith("/")))
                    {
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = e.Open()) s.CopyTo(ms);
                        bundle.entries[e.FullName] = ms.ToArray();
                    }
                loaded.Add(bundle);
                return bundle;
            }
            catch (InvalidDataException) { return null; }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle b = LoadFromMemory(File.ReadAllBytes(path));
            if (b != null) b.name = Path.GetFileNameWithoutExtension(path);
            return b;
        }

        /// <summary>
        /// The load and r.Complete() both run before the request is returned, so the work is done
        /// inside this call; Unity completes these requests over later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { AssetBundleCreateRequest r = new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; r.Complete(); return r; }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { AssetBundleCreateRequest r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; r.Complete(); return r; }

        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in loaded) b.destroyed = true; loaded.Clear(); }

        public string[] GetAllAssetNames() { return entries.Keys.ToArray(); }

        public bool Contains(string name) { return Find(name) != null; }

        string Find(string name)
        {
            return entries.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(k), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type)
        {
            string key = Find(name);
            return key == null ? null : MakeAsset(Path.GetFileNameWithoutExtension(key), entries[key], type);
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) { AssetBundleRequest r = new AssetBundleRequest { asset = LoadAsset(name, type) }; r.Complete(); return r; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public Object[] LoadAllAssets() { return entries.Keys.Select(k => MakeAsset(Path.GetFileNameWithoutExtension(k), entries[k], typeof(Object))).ToArray(); }
        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets().OfType<T>().ToArray(); }

        /// <summary>
        /// The argument is ignored and only the bundle's entry in the loaded list goes, and the
        /// bundle is not marked destroyed as UnloadAllAssetBundles does here; Unity's Unload(true)
        /// also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); }

        /// <summary>Text and data load as TextAssets with their bytes; art, sound and prefabs as blank placeholders.</summary>
        internal static Object MakeAsset(string name, byte[] data, Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D t = new Texture2D(4, 4) { name = name };
                t.LoadImage(data);
                return t;
            }
            if (type == typeof(Sprite))
            {
                Texture2D t = (Texture2D)MakeAsset(name, data, typeof(Texture2D));
                return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            }
            if (type == typeof(AudioClip) || type == typeof(GameObject)) return Placeholder(name, type);
            return new TextAsset(name, data);
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Sprite.Blank(name).texture;
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(GameObject)) { GameObject g = new GameObject(name); g.SetActive(false); return g; }
            return new TextAsset(name, new byte[0]);
        }
    }

    /// <summary>PNG reading and writing: 8-bit greyscale, RGB, RGBA and palette images, not interlaced.</summary>
    static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[] Encode(Color32[] pixels, int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width); WriteInt(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 8 || !data.Take(8).SequenceEqual(Signature)) return null;
            int pos = 8, depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            MemoryStream idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = ReadInt(data, pos);
                string name = Encoding.ASCII.GetString(data, pos + 4, 4);
                int start = pos + 8;
                if (name == "IHDR") { width = ReadInt(data, start); height = ReadInt(data, start + 4); depth = data[start + 8]; type = data[start + 9]; interlace = data[start + 12]; }
                else if (name == "PLTE") palette = data.Skip(start).Take(len).ToArray();
                else if (name == "tRNS") trns = data.Skip(start).Take(len).ToArray();
                else if (name == "IDAT") idat.Write(data, start, len);
                else if (name == "IEND") break;
                pos = start + len + 4;
            }
            if (depth != 8 || interlace != 0) return null;
            int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
            if (channels == 0) return null;
            idat.Position = 0;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
            byte[] b = raw.ToArray();
            int stride = width * channels;
            byte[] prev = new byte[stride], cur = new byte[stride];
            Color32[] result = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int f = b[y * (stride + 1)];
                Array.Copy(b, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, up = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int add = f == 1 ? a : f == 2 ? up : f == 3 ? (a + up) / 2 : f == 4 ? Paeth(a, up, c) : 0;
                    cur[i] = (byte)(cur[i] + add);
                }
                for (int x = 0; x < width; x++)
                {
                    int i = x * channels;
                    Color32 px;
                    switch (type)
                    {
                        case 0: px = new Color32(cur[i], cur[i], cur[i], 255); break;
                        case 2: px = new Color32(cur[i], cur[i + 1], cur[i + 2], 255); break;
                        case 3: int p = cur[i]; px = new Color32(palette[p * 3], palette[p * 3 + 1], palette[p * 3 + 2], trns != null && p < trns.Length ? trns[p] : (byte)255); break;
                        case 4: px = new Color32(cur[i], cur[i], cur[i], cur[i + 1]); break;
                        default: px = new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]); break;
                    }
                    result[(height - 1 - y) * width + x] = px;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return result;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int ReadInt(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
        static void WriteInt(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        static void Chunk(Stream s, string name, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            Encoding.ASCII.GetBytes(name, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(head.Skip(4).Concat(data)));
            s.Write(crc, 0, 4);
        }

        static uint Crc(IEnumerable<byte> bytes)
        {
            uint c = 0xffffffff;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xffffffff;
        }
    }
}
