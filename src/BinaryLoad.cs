/*
 * Loads game data, text, images, audio and serialized objects from several places: Unity Resources
 * folders, AssetBundle files under StreamingAssets, loose files on disk, and MessagePack, gzip,
 * XML, binary XML, JSON and BinaryFormatter streams. Most loaders return null on a miss, so
 * LoadBytes, Load and AudioLoad can try the next source in a fixed order and log an error only
 * after every source has missed. Each bundle lookup builds two paths from one relative name: the
 * bundle file comes from the lowercased directory, and the asset name inside the bundle comes from
 * the dataRootAsA prefix. A static dictionary caches bundles mounted by name, and
 * LoadFromAssetBundleExecute uses it before it opens a bundle file for a single load; errorLoad
 * records the kind of source behind the last successful load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using Ionic.Zlib;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using MsgPack;
using MsgPack.Serialization;
using Newtonsoft.Json;

public class BinaryLoad
{
    /// <summary>
    /// DebugLog prints only while this is 0, so with the starting value of 1 its messages are
    /// dropped. Direct Debug.Log, LogWarning and LogError calls in this class are not affected by
    /// it.
    /// </summary>
    static int logLevel = 1;

    /// <summary>
    /// Points to a folder named GameResource beside the Unity data folder, the parent of
    /// Application.dataPath. LoadTexture and LoadText with LoadType.GameResource read loose files
    /// from it.
    /// </summary>
    public static string dataRootRes
    {
        get { return Path.GetDirectoryName(Application.dataPath) + "/GameResource"; }
    }

    public static string dataRoot
    {
        get { return Application.streamingAssetsPath; }
    }

    public static string gameBundles
    {
        get { return Application.dataPath + "/GameBundles"; }
    }

    /// <summary>
    /// Prefix used for asset names inside bundles, not for disk paths. LoadAsset is called with
    /// names such as Assets/GameBundles/data/item.bytes.
    /// </summary>
    public static string dataRootAsA
    {
        get { return "Assets/GameBundles"; }
    }

    public static void DebugLog(string s)
    {
        if (logLevel == 0) { Debug.Log(s); }
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// AssetBundleをそのままバイナリで取ってくる
    /// </summary>
    //-----------------------------------------------------------//
    public static System.Byte[] LoadFromPatchToBinary(string fn)
    {
        // Only the file name is kept, because every patch file sits in the one bundle
        // patchdata.unity3d, under Assets/GameBundles/patchdata/. So "x/y/item.bytes" and
        // "item.bytes" both resolve to Assets/GameBundles/patchdata/item.bytes.
        string fileName = Path.GetFileName(fn);
        string assetPath = dataRoot + "/patchdata.unity3d";
        string filePath = dataRootAsA + "/patchdata/" + fileName;
        DebugLog("LoadFromPatchToType= " + filePath);
        TextAsset type = LoadFromAssetBundleExecute<TextAsset>(assetPath, filePath);
        // The asset is read as a TextAsset so that its raw bytes come back unchanged. Null means
        // the bundle file or the asset was not found.
        if (type != null) { return type.bytes; }
        return null;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// PATCH パッチからファイルを取ってくる
    /// </summary>
    //-----------------------------------------------------------//
    public static T LoadFromPatchToType<T>(string fn) where T : class
    {
        // Uses the same path scheme as LoadFromPatchToBinary, but loads the asset as T. If the
        // name is stored as a different asset type, the result is null.
        string fileName = Path.GetFileName(fn);
        string assetPath = dataRoot + "/patchdata.unity3d";
        string filePath = dataRootAsA + "/patchdata/" + fileName;
        DebugLog("LoadFromPatchToType= " + filePath);
        return LoadFromAssetBundleExecute<T>(assetPath, filePath);
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// AssetBundle
    /// </summary>
    //-----------------------------------------------------------//
    static Dictionary<string, AssetBundle> assetBundleDB = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Despite its name, this holds the kind of source that last returned something: "AssetBundle",
    /// "Resources" or "Text". It is written only on success and never cleared, so after a failed
    /// load it still shows the previous source.
    /// </summary>
    public static string errorLoad = string.Empty;

    /// <summary>
    /// Bundles stay loaded in assetBundleDB, keyed by the bare name given here, until an
    /// UnmountAssetBundle overload removes them. For example, "patchdata" opens
    /// dataRoot/patchdata.unity3d, and LoadFromPatchToType then finds it through
    /// CheckAssetBundleDB. If the name is already present or the file is not on disk, the cache is
    /// left as it is.
    /// </summary>
    [Obsolete]
    public static void MountAssetBundle(string assetName)
    {
        string file = dataRoot + "/" + assetName + ".unity3d";
        if (assetBundleDB.ContainsKey(assetName) == false)
        {
            if (File.Exists(file) == true)
            {
                assetBundleDB[assetName] = AssetBundle.LoadFromFile(file);
            }
        }
    }

    /// <summary>
    /// The flag goes straight to AssetBundle.Unload. True also destroys the assets already loaded
    /// from the bundle, while false keeps them alive.
    /// </summary>
    [Obsolete]
    public static void UnmountAssetBundle(string assetName, bool b)
    {
        if (assetBundleDB.ContainsKey(assetName) == true)
        {
            // The entry goes with the bundle, so a later mount loads it anew.
            assetBundleDB[assetName].Unload(b);
            assetBundleDB.Remove(assetName);
        }
    }

    [Obsolete]
    public static bool CheckAssetBundleDB(string assetName)
    {
        // Folder and extension are stripped before the lookup, so a full bundle path such as
        // dataRoot + "/patchdata.unity3d" matches the key "patchdata".
        return assetBundleDB.ContainsKey(Path.GetFileNameWithoutExtension(assetName));
    }

    [Obsolete]
    public static void UnmountAssetBundle(bool b)
    {
        // Iterates a snapshot list, because removing entries from the dictionary while enumerating
        // it directly would throw.
        foreach (KeyValuePair<string, AssetBundle> pair in new List<KeyValuePair<string, AssetBundle>>(assetBundleDB))
        {
            pair.Value.Unload(b);
            assetBundleDB.Remove(pair.Key);
        }
    }

    /// <summary>
    /// Looks up one asset in a bundle. A mounted bundle is used and left loaded; otherwise the
    /// bundle file is opened, read once and closed again. Returns null when the bundle file is
    /// missing, cannot be opened, or holds no asset of type T under filePath.
    /// </summary>
    public static T LoadFromAssetBundleExecute<T>(string assetPath, string filePath) where T : class
    {
        DebugLog("LoadFromAssetBundleExecute= " + filePath);
        T type = null;
        if (CheckAssetBundleDB(assetPath) == true)
        {
            // The cache is keyed by bare name, so the entry is found by the path's bare name too.
            type = assetBundleDB[Path.GetFileNameWithoutExtension(assetPath)].LoadAsset(filePath, typeof(T)) as T;
            if (type != null)
            {
                BinaryLoad.errorLoad = "AssetBundle";
            }
        }
        else if (File.Exists(assetPath) == true)
        {
            AssetBundle assets = AssetBundle.LoadFromFile(assetPath);
            if (assets != null)
            {
                type = assets.LoadAsset(filePath, typeof(T)) as T;
                if (type != null)
                {
                    BinaryLoad.errorLoad = "AssetBundle";
                }
                // Unload(false) closes the bundle but keeps the asset just loaded, so the returned
                // object stays usable. The next call for the same bundle opens the file again.
                assets.Unload(false);
            }
        }

        return type;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// AssetBundleをそのままバイナリで取ってくる
    /// </summary>
    //-----------------------------------------------------------//
    public static System.Byte[] LoadFromAssetBundleToBinary(string fn)
    {
        // The directory becomes the bundle name, lowercased, and also the folder inside the
        // bundle. For example, "Data/Table/item.bytes" gives the bundle
        // dataRoot/data/table.unity3d and the asset Assets/GameBundles/Data/Table/item.bytes.
        string fileName = Path.GetFileName(fn);
        string assetPath = dataRoot + "/" + Path.GetDirectoryName(fn).ToLower() + ".unity3d";
        string filePath =  dataRootAsA + "/" + Path.GetDirectoryName(fn) + "/" + fileName;
       
        DebugLog("LoadFromAssetBundleToBinary.Unity3d= " + fn);
        TextAsset type = LoadFromAssetBundleExecute<TextAsset>(assetPath, filePath);
        if (type != null) { return type.bytes; }
        return null;
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static System.Byte[] LoadFromReadAllBytesToBinary(string path, string fn)
    {
        // Joins path and name with "/" and returns null, not an empty array, when the file is
        // missing. This lets LoadBytes tell a miss apart from an empty file.
        string file = path + "/" + fn;
        System.Byte[] p = null;
        if (File.Exists(file) == true)
        {
            System.Byte[] f = File.ReadAllBytes(file);
            if (f != null)
            {
                DebugLog("LoadFromReadAllBytesToBinary= " + file);
                p = f;
            }
        }
        else
        {
            DebugLog("!LoadFromReadAllBytesToBinary= " + file);
        }

        return p;
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static System.Byte[] LoadFromGameBundlesToBinary(string fn)
    {
        return null;
    }

    /// <summary>
    /// バイナリデータロード
    /// </summary>
    public static System.Byte[] LoadBytes(string fn, LoadType md)
    {
        System.Byte[] p = null;

        // Sources are tried in this order: a bundle under StreamingAssets, Resources, GameBundles,
        // then a loose file under StreamingAssets. The first non-null result wins and later
        // sources are not touched. Only when all four miss is an error logged and null returned.
        p = LoadFromAssetBundleToBinary(fn);
        if (p == null)
        {
            p = LoadFromResourcesToBytes(fn);
        }

        if (p == null)
        {
            p = LoadFromGameBundlesToBinary(fn);
        }

        if (p == null)
        {
            p = LoadFromReadAllBytesToBinary(dataRoot, fn);

        }

        if (p == null)
        {
            string str = string.Format("ロード失敗= " + fn);
            Debug.LogError(str);
        }

        return p;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// テキストデータロード
    /// </summary>
    //-----------------------------------------------------------//
    public static string LoadFromAnyToText(string ph, string fn)
    {
        // Returns null when the file is missing.
        string path = ph + "/" + fn;

        if (File.Exists(path) == true)
        {
            string s = File.ReadAllText(path);
            if (s != null)
            {
                DebugLog("LoadFromAnyToText= " + path);
                return s;
            }
        }

        DebugLog("!LoadFromAnyToText= " + path);
        return null;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// フルパスでテキスト取得
    /// </summary>
    //-----------------------------------------------------------//
    public static string LoadFromAnyToText(string fn)
    {
        // A missing file gives an empty string and a warning, not null. Through LoadText, callers
        // therefore get "" for GameResource and StreamingAssets misses but null for the other load
        // types.
        string path = fn;
        if (File.Exists(path) == true)
        {
            string s = File.ReadAllText(path);
            if (s != null)
            {
                errorLoad = "Text";
            }

            return s;
        }
        Debug.LogWarning("ファイルが見つかりません= " + path);

        return string.Empty;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// テキストデータロード
    /// </summary>
    //-----------------------------------------------------------//
    public static string LoadText(string fn, LoadType md)
    {
        TextAsset ta = null;
        // Unlike LoadBytes, only the one source named by md is tried. Any value outside the five
        // cases, such as Auto, falls through to null.
        switch (md)
        {
        case LoadType.GameBundles:
            ta = LoadFromGameBundlesToType<TextAsset>(fn);
            if (ta != null) { return ta.text; }
            return null;
        case LoadType.AssetBundle:
            ta = LoadFromAssetBundleToType<TextAsset>(fn);
            if (ta != null) { return ta.text; }
            return null;
        case LoadType.Resources:
            ta = LoadFromResourcesToType<TextAsset>(fn);
            if (ta != null) { return ta.text; }
            return null;
        case LoadType.GameResource:
            return BinaryLoad.LoadFromAnyToText(BinaryLoad.dataRootRes + "/" + fn);
        case LoadType.StreamingAssets:
            return BinaryLoad.LoadFromAnyToText(BinaryLoad.dataRoot + "/" + fn);
        default:
            break;
        }

        return null;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// アセットバンドルからロード
    /// </summary>
    //-----------------------------------------------------------//
    public static T LoadFromAssetBundleToType<T>(string fn) where T : class
    {
        // Splits fn into bundle and asset names the same way as LoadFromAssetBundleToBinary, but
        // loads the asset as T.
        string fileName = Path.GetFileName(fn);
        string assetPath = dataRoot + "/" + Path.GetDirectoryName(fn).ToLower() + ".unity3d";
        string filePath = dataRootAsA + "/" + Path.GetDirectoryName(fn) + "/" + fileName;
        return LoadFromAssetBundleExecute<T>(assetPath, filePath);
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static T LoadFromGameBundlesToType<T>(string fileName) where T : class
    {
        return null;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// Resourcesからロード
    /// </summary>
    //-----------------------------------------------------------//
    public static T LoadFromResourcesToType<T>(string fileName) where T : class
    {
        // Resources.Load takes paths relative to a Resources folder and without an extension, so
        // "ui/icon.png" becomes "ui/icon". A name with no extension passes through unchanged.
        string path = Path.ChangeExtension(fileName, null);

        T type = null;
        type = Resources.Load(path, typeof(T)) as T;
        if (type != null)
        {
            errorLoad = "Resources";
        }

        return type;
    }

    /// <summary>
    /// Reads the Resources asset as a TextAsset, so only files imported as text assets, such as
    /// .bytes files, come back from here.
    /// </summary>
    public static System.Byte[] LoadFromResourcesToBytes(string fileName)
    {
        System.Byte[] p = null;

        TextAsset type = LoadFromResourcesToType<TextAsset>(fileName);
        if (type != null)
        {
            p = type.bytes;
        }

        return p;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// ロード
    /// </summary>
    //-----------------------------------------------------------//
    public static T Load<T>(string fn) where T : UnityEngine.Object
    {
        DebugLog("Load(" + fn + ")");
        T type = null;

        // Resources is checked before bundles, so an asset present in both comes from Resources.
        if (type == null)
        {
            type = LoadFromResourcesToType<T>(fn);
        }

        if (type == null)
        {
            type = LoadFromAssetBundleToType<T>(fn);
        }

        if (type == null)
        {
            string str = string.Format("ロード失敗= " + fn);
            Debug.LogError(str);
        }

        return type;
    }

    /// <summary>
    /// Tries the same sources in the same order as the overload above, but here T need only be a
    /// class.
    /// </summary>
    public static T Load<T>(string fn, LoadType md) where T : class
    {
        DebugLog("Load(" + fn + ")= " + md);
        T type = null;

        if (type == null)
        {
            type = LoadFromResourcesToType<T>(fn);
        }

        if (type == null)
        {
            type = LoadFromAssetBundleToType<T>(fn);
        }

        if (type == null)
        {
            string str = string.Format("ロード失敗= " + fn);
            Debug.LogError(str);
        }

        return type;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// Sprite複数ロード
    /// </summary>
    //-----------------------------------------------------------//
    static Sprite[] spritesCh = null;
    /// <summary>
    /// spritesCh holds every sprite of the sheet named in spritesChName. Together they form a
    /// one-entry cache shared by all calls of the two-argument overload.
    /// </summary>
    static string spritesChName = string.Empty;
    public static Sprite LoadSpriteMultiple(string fp, string fn)
    {
        string fileName = Path.ChangeExtension(fp, null);
        string spriteName = Path.ChangeExtension(fn, null);
        DebugLog("Load(" + fileName + ")=" + spriteName);

        // The sheet is loaded again only when it differs from the previous call's sheet, so
        // alternating between two sheets reloads each time. Array.Find returns null when no sprite
        // has the requested name.
        if (spritesChName != fileName)
        {
            spritesCh = Resources.LoadAll<Sprite>(fileName);
            spritesChName = fileName;
        }

        return Array.Find(spritesCh, delegate (Sprite sprite) {
            return sprite.name.Equals(spriteName);
        });
    }
    public static Sprite LoadSpriteMultiple(string fn)
    {
        string fileName = Path.ChangeExtension(fn, null);

        // Sheet name is everything before the last "_digits". For example, "ui/btn_3" loads sheet
        // "ui/btn" and looks up sprite "btn_3", as sprite names have no folders.
        Regex regex = new Regex(@"(?<f>.+)_[0-9]+");

        var match = regex.Match(fileName);
        string sheetName = match.Groups["f"].ToString();
        // A name with no "_digits" part leaves the group empty, and null is returned without
        // loading anything. Unlike the two-argument overload, this one does not cache the sheet.
        if (string.IsNullOrEmpty(sheetName) == false) {
            Sprite[] sprites = Resources.LoadAll<Sprite>(sheetName);

            return Array.Find(sprites, delegate(Sprite sprite){
                return sprite.name.Equals(Path.GetFileName(fileName));
            });
        }
        return null;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// 画像ロード
    /// </summary>
    //-----------------------------------------------------------//
    [Obsolete()]
    public static Texture2D LoadTexture(string path, LoadType md)
    {
        System.Byte[] p = null;

        // First tries the bundle copy of the image, stored as path + ".bytes". If that misses, it
        // reads a loose file in GameResource: the .jpg when one exists, otherwise the .png.
        if (p == null) { p = LoadFromAssetBundleToBinary(path + ".bytes"); }

        if (p == null)
        {
            string ext = ".png";
            if (File.Exists(dataRootRes + "/" + path + ".jpg") == true)
            {
                ext = ".jpg";
            }
            p = LoadFromReadAllBytesToBinary(dataRootRes, path + ext);
        }

        if (p != null)
        {
            // The 2x2 size is only a starting value. LoadImage replaces both the size and the
            // pixels with those decoded from the PNG or JPG bytes.
            Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tex.LoadImage(p);

            tex.anisoLevel = 0;
            tex.filterMode = FilterMode.Bilinear;
            // Apply(true, true) uploads the texture to the GPU and marks it no longer readable,
            // dropping the CPU copy, so its pixels cannot be read back afterwards.
            tex.Apply(true, true);
            return tex;
        }

        return null;
    }

    [Obsolete()]
    public static Sprite LoadSprite(string path)
    {
        // Defaults to a pivot at the center (0.5, 0.5) and 100 pixels per unit.
        return LoadSprite(path, 0.5f, 0.5f, LoadType.Auto, 100);
    }

    [Obsolete()]
    public static Sprite LoadSprite(string path, float pw, float ph, LoadType md)
    {
        // This overload uses 1 pixel per unit, so a 256-pixel-wide image becomes 256 units wide.
        return LoadSprite(path, pw, ph, LoadType.Auto, 1f);
    }

    [Obsolete()]
    public static Sprite LoadSprite(string path, float pw, float ph, LoadType md, float pp)
    {
        Texture2D tex = LoadTexture(path, md);

        if (tex != null)
        {
            // The rect covers the whole texture. pw and ph give the pivot as fractions of the
            // texture's size.
            Sprite sprite = Sprite.Create(tex,
                new Rect(0, 0, tex.width, tex.height), new Vector2(pw, ph), pp);

            // The sprite is named after the bare file name. updatePng2Sprite and updatePng2Image
            // compare against this name to decide whether a reload is needed.
            string s = System.IO.Path.GetFileNameWithoutExtension(path);
            sprite.name = s;
            return sprite;
        }

        return null;
    }

    [Obsolete("LoadSpriteを使ってください")]
    public static Sprite loadPng2Sprite(string path, float pw, float ph, LoadType md)
    {
        return LoadSprite(path, pw, ph, md, 1f);
    }

    /// <summary>
    /// Sprites made at runtime by Sprite.Create are destroyed with the texture underneath, instead
    /// of left for the garbage collector.
    /// </summary>
    public static void DestroySprite(Sprite sprite)
    {
        // A sprite cut from a shared texture must not be passed here, because its texture would be
        // destroyed for every other user as well.
        UnityEngine.Object.Destroy(sprite.texture);
        UnityEngine.Object.Destroy(sprite);
    }

    [Obsolete()]
    public static void updatePng2Sprite(SpriteRenderer sr, string image, float pw, float ph, LoadType md)
    {
        // Covers three cases: with no sprite and a name, a sprite is loaded; with a sprite and no
        // name, the sprite is destroyed; with a sprite whose name differs from the new file name,
        // it is destroyed and replaced. For example, with sprite "icon" and image "ui/icon.png"
        // the names match, so nothing is reloaded.
        if (sr.sprite == null)
        {
            if (string.IsNullOrEmpty(image) == false)
            {
                sr.sprite = BinaryLoad.LoadSprite(image, pw, ph, md, 1f);
            }
        }
        else
        {
            if (string.IsNullOrEmpty(image) == true)
            {
                DestroySprite(sr.sprite);
                sr.sprite = null;
            }
            else
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(image);
                if (fileName != sr.sprite.name)
                {
                    DestroySprite(sr.sprite);
                    sr.sprite = BinaryLoad.LoadSprite(image, pw, ph, md, 1f);
                }
            }
        }
    }

    [Obsolete()]
    public static void updatePng2Image(UnityEngine.UI.Image sr, string image, float pw, float ph, LoadType md)
    {
        // Handles the same three cases as updatePng2Sprite, but loads through the four-argument
        // LoadSprite overload.
        if (sr.sprite == null)
        {
            if (string.IsNullOrEmpty(image) == false)
            {
                sr.sprite = BinaryLoad.LoadSprite(image, pw, ph, md);
            }
        }
        else
        {
            if (string.IsNullOrEmpty(image) == true)
            {
                DestroySprite(sr.sprite);
                sr.sprite = null;
            }
            else
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(image);
                if (fileName != sr.sprite.name)
                {
                    DestroySprite(sr.sprite);
                    sr.sprite = BinaryLoad.LoadSprite(image, pw, ph, md);
                }
            }
        }
    }

    [Obsolete()]
    public static void LoadImageUpdate(Image im, string path)
    {
        string fileName = System.IO.Path.GetFileNameWithoutExtension(path);
        // A changed file name drops the old sprite so that the block below loads the new one. Only
        // the sprite object is destroyed here, not its texture, unlike in DestroySprite.
        if (im.sprite != null && im.sprite.name != fileName)
        {
            GameObject.Destroy(im.sprite);
            im.sprite = null;
        }

        if (im.sprite == null)
        {
            Sprite sp = BinaryLoad.Load<Sprite>(path);
            // Load returns null on failure, and a missing image leaves the image empty.
            if (sp != null)
            {
                // Renaming the sprite to the bare file name lets the next call compare names, as
                // the check above does.
                sp.name = fileName;
            }
            im.sprite = sp;
        }
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// オーディオロード
    /// </summary>
    //-----------------------------------------------------------//
    public static UnityEngine.AudioClip AudioLoad(string fn, LoadType md)
    {
        AudioClip type = null;

        // Tries Resources first, then the bundle. This overload logs an error when both miss,
        // while the one below returns null without logging.
        if (type == null)
        {
            type = LoadFromResourcesToType<AudioClip>(fn);
        }

        if (type == null)
        {
            type = LoadFromAssetBundleToType<AudioClip>(fn);
        }

        if (type == null)
        {
            string str = string.Format("ロード失敗= " + fn);
            Debug.LogError(str);
        }

        return type;
    }

    public static UnityEngine.AudioClip AudioLoad(string fn)
    {
        AudioClip type = null;

        if (type == null)
        {
            type = LoadFromResourcesToType<AudioClip>(fn);
        }

        if (type == null)
        {
            type = LoadFromAssetBundleToType<AudioClip>(fn);
        }

        return type;
    }

    /// <summary>
    /// LoadText handles the first five values; for any other value it returns null.
    /// </summary>
    public enum LoadType
    {
        GameBundles,  //拡張パッケージからロード
        AssetBundle,  //AssetBundleからロード
        Resources,    //リソースからロード
        /// <summary>
        /// Means loose files under dataRootRes.
        /// </summary>
        GameResource,
        /// <summary>
        /// Means loose files under StreamingAssets (dataRoot).
        /// </summary>
        StreamingAssets,

        Auto,
        Tempo,
        Text,
    }
    //-----------------------------------------------------------//
    /// <summary>
    /// ロード
    /// </summary>
    //-----------------------------------------------------------//
    public static T LoadResources<T>(string fn) where T : UnityEngine.Object
    {
        // Unlike LoadFromResourcesToType, the name is passed as given, so it must already lack its
        // extension. errorLoad is not set here.
        return Resources.Load<T>(fn);
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// ファイルから取る
    /// </summary>
    //-----------------------------------------------------------//
    public static T LoadFromBinaryFile<T>(string path) where T : class
    {
        T type = null;
        // A missing file gives null. A file that exists but does not unpack as T throws from the
        // MessagePack serializer, since nothing here catches the exception.
        if(File.Exists(path) == true) {
            type = LoadToMagPack<T>(path);
            DebugLog("LoadFromBinaryFile(" + path + ")+ " + type);
        }
        return type;
    }

    public static T LoadFromBinaryFileZip<T>(string path) where T : class
    {
        T type = null;

        if (File.Exists(path) == true)
        {
            // Expects gzip-compressed MessagePack, as written by SaveToBinaryFileZip.
            type = LoadToMagPackZip<T>(path);
            Debug.Log("LoadFromBinaryFile(" + path + ")= " + type);
        }
        return type;
    }

    public static T LoadFromAssetBundleFile<T>(string path, string fn) where T : class
    {
        string fileName = Path.GetFileName(fn);
        string assetPath = dataRoot + "/" + Path.GetDirectoryName(fn).ToLower() + ".unity3d";
        string filePath = dataRootAsA +  "/" + Path.GetDirectoryName(fn) + "/" + fileName;

        T type = null;
        TextAsset asset = LoadFromAssetBundleExecute<TextAsset>(assetPath, filePath);
        if (asset != null){

            TextAsset copy = UnityEngine.Object.Instantiate(asset);

            // The bytes are parsed as DataContractSerializer text XML, which is the format
            // SaveToXMLFile writes.
            MemoryStream ms = new MemoryStream(copy.bytes);
            System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            type = serializer.ReadObject(ms)as T;
            ms.Close();
            DebugLog("LoadFromAssetBundleFile(" + path + ")+ " + type);
        }
        return type;
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static void SaveToBinaryFile<T>(T obj, string path) where T : class
    {
        // Writes plain MessagePack, which LoadFromBinaryFile or LoadToMagPack reads back.
        SaveToMagPack<T>(obj, path);
        Debug.Log("SaveToBinaryFile(" + obj + ")= " + path);
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// XMLファイルに保存
    /// </summary>
    //-----------------------------------------------------------//
    public static void SaveToXMLFile<T>(T obj, string path) where T : class
    {
        XmlWriterSettings xws = new XmlWriterSettings();
        // UTF8Encoding(false) writes no byte-order mark, so the file starts directly with the XML
        // declaration.
        xws.Encoding = new UTF8Encoding(false);

        using(XmlWriter xw = XmlWriter.Create(path, xws)){
            System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));

            serializer.WriteObject(xw, obj);
        }
        Debug.Log("SaveToXMLFile(" + obj + ")= " + path);
    }

    public static void SaveToBinaryFileZip<T>(T obj, string path) where T : class
    {
        // Writes the gzip-compressed form, which LoadFromBinaryFileZip, ReadDataSet and
        // LoadDataSet read back.
        SaveToMagPackZip<T>(obj, path);
        Debug.Log("SaveToBinaryFile(" + obj + ")= " + path);
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static object LoadFromBinaryResources(string path)
    {
        
            // The resource must exist and be a TextAsset. A missing resource leaves t null, so
            // t.bytes throws, and any other asset type makes the cast throw.
            TextAsset t = (TextAsset)Resources.Load(path);
            MemoryStream ms = new MemoryStream(t.bytes);
            BinaryFormatter bf = new BinaryFormatter();
            
            var obj = bf.Deserialize(ms);
            ms.Close();
            DebugLog("LoadFromBinaryResources(" + obj + ")= " + path);
            return obj;
        
    }

    public static T LoadFromBinaryResources<T>(string path) where T : class
    {
        TextAsset t = (TextAsset)Resources.Load(path);
        MemoryStream ms = new MemoryStream(t.bytes);
        BinaryFormatter bf = new BinaryFormatter();

        var obj = bf.Deserialize(ms);
        ms.Close();

        DebugLog("LoadFromBinaryResources(" + path + ")+ " + obj);
        // The direct cast throws InvalidCastException when the stored object is not a T, rather
        // than returning null.
        return (T)obj;
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static void SaveToJson(object obj, string path)
    {
        // Produces indented output, and File.WriteAllText replaces any existing file.
        string str = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
        File.WriteAllText(path, str);
        Debug.Log("SaveToJson(" + obj + ")= " + path);
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static T LoadFromJson<T>(string path) where T : class
    {
        // Returns null when the file is missing; otherwise the whole file is read into a string
        // before it is deserialized.
        if (File.Exists(path) == true) {
            string str = System.IO.File.ReadAllText(path);
            T obj = JsonConvert.DeserializeObject<T>(str);
            Debug.Log("LoadFromJson(" + obj + ")= " + path);
            return obj;
        }
        return null;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// DataSetから取り出す
    /// </summary>
    //-----------------------------------------------------------//
    public static List<T> ReadDataSet<T>(string s)
    {
        // Data sets live in StreamingAssets/data as gzip-compressed MessagePack lists. For
        // example, ReadDataSet<Item>() reads .../data/Item.bytes, using the type name as the file
        // name exactly as it is, case included.
        string path = Application.streamingAssetsPath + "/data/" + s + ".bytes";

        return LoadFromBinaryFileZip<List<T>>(path);
    }

    public static List<T> ReadDataSet<T>()
    {
        string s = typeof(T).Name;
        return ReadDataSet<T>(s);
    }

    public static T LoadDataSet<T>() where T : class
    {
        string s = typeof(T).Name;
        return LoadDataSet<T>(s);
    }

    public static T LoadDataSet<T>(string s) where T: class
    {
        // Uses the same folder and format as ReadDataSet, but the file holds a single T rather
        // than a List<T>.
        string path = Application.streamingAssetsPath + "/data/" + s + ".bytes";

        Debug.Log("LoadFromDataSet= " + path);

        return LoadFromBinaryFileZip<T>(path);
    }

    public static void SaveToMagPack<T>(T obj, string path) where T : class
    {
        var serializer = MessagePackSerializer.Get<T>();
        // FileMode.Create overwrites an existing file, truncating it first.
        using (var fs = new System.IO.FileStream(path, FileMode.Create, FileAccess.Write))
        {
            serializer.Pack(fs, obj);
        }
    }
    public static T LoadToMagPack<T>(string path) where T : class
    {
        T obj = null;
        var serializer = MessagePackSerializer.Get<T>();
        using (var fs = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read))
        {
            obj = serializer.Unpack(fs);
        }
        return obj;
    }

    public static void SaveToMagPackZip<T>(T obj, string path) where T : class
    {
        var serializer = MessagePackSerializer.Get<T>();
        // The gzip stream is disposed before the file stream, so its final block and trailer reach
        // the file before the file closes. Reversing the order would leave a truncated archive.
        using (var fs = new System.IO.FileStream(path, FileMode.Create, FileAccess.Write))
        using (var gzipStream = new GZipStream(fs, CompressionMode.Compress))
        {
            serializer.Pack(gzipStream, obj);
        }
    }

    public static T LoadToMagPackZip<T>(string path) where T : class
    {
        T obj = null;
        var serializer = MessagePackSerializer.Get<T>();
        using (var fs = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read))
        using (var gzipStream = new GZipStream(fs, CompressionMode.Decompress))
        {
            obj = serializer.Unpack(gzipStream);
        }
        return obj;
    }

    //-----------------------------------------------------------//
    /// <summary>
    /// ObjectをMagPackバイナリに変換する
    /// </summary>
    //-----------------------------------------------------------//
    public static byte[] ObjectToMagPack<T>(T obj) where T : class
    {
        // Works in memory instead of on a file; MagPackToObject reverses the conversion.
        byte[] data = null;

        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            var serializer = MessagePackSerializer.Get<T>();
            serializer.Pack(ms, obj);
            data = ms.ToArray();
        }
        return data;
    }

    //-----------------------------------------------------------//
    /// <summary>
    ///  MagPackバイナリをObjectに変換する
    /// </summary>
    //-----------------------------------------------------------//
    public static T MagPackToObject<T>(byte[] byt) where T : class
    {
        // The byte array must hold one MessagePack value of T, in the form ObjectToMagPack writes.
        T obj = null;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(byt))
        {
            var serializer = MessagePackSerializer.Get<T>();
            obj = serializer.Unpack(ms);
        }
        return obj;
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static byte[] XmlStreamWriter<T>(T obj) where T : class
    {
        // Produces .NET binary XML (the XmlDictionaryWriter binary encoding), not text XML. A
        // binary XML reader such as XmlStreamReader is needed to read it back.
        byte[] p = null;
        using(System.IO.MemoryStream sr = new System.IO.MemoryStream()){
            using (XmlDictionaryWriter xw = XmlDictionaryWriter.CreateBinaryWriter(sr)){
                System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                serializer.WriteObject(xw, obj);
                // Flush pushes the writer's buffered output into the memory stream before ToArray
                // copies it. Without it, the array could be missing the tail of the data.
                xw.Flush();
                p = sr.ToArray();
            }
        }

        return p;
    }

    //-----------------------------------------------------------//
    //-----------------------------------------------------------//
    public static T XmlStreamReader<T>(byte[] obj) where T : class
    {
        T type = null;
        using(MemoryStream ms = new MemoryStream(obj)){
            // Uses a null dictionary and default quotas. The input must be binary XML as produced
            // by XmlStreamWriter, because this reader does not accept text XML.
            using(XmlDictionaryReader xr = XmlDictionaryReader.CreateBinaryReader(ms, null, new XmlDictionaryReaderQuotas())){
                System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                type = serializer.ReadObject(xr) as T;
            }
        }

        return type;
    }
}

//-----------------------------------------------------------//
/// <summary>
/// クラスの複製
/// </summary>
//-----------------------------------------------------------//
public class CloneObj
{
    /// <summary>
    /// Makes a deep copy through a BinaryFormatter round trip in memory. T and everything reachable
    /// from it must be marked [Serializable], or Serialize throws.
    /// </summary>
    public static T CloneObject<T>(T source)
    {
        using (MemoryStream memStream = new MemoryStream())
        {
            BinaryFormatter binFormatter = new BinaryFormatter();
            binFormatter.Serialize(memStream, source);
            // Rewinds to the start, since deserializing from the end position would find no data.
            memStream.Position = 0;

            return (T)binFormatter.Deserialize(memStream);
        }
    }
}
