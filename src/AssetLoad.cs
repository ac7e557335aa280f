/*
 * Loads Unity objects and raw bytes from asset bundle files under streaming assets, from
 * Resources, or straight from files. Paths of the form "bundle/inner/path" are split on their
 * first '/': the first part, lowercased, names the file <streamingAssets>/<bundle>.unity3d and the
 * rest names the asset inside it. Mounted bundles live in assetBundleDB, keyed by lowercased name,
 * while assetbundles holds the bundle names found on disk by GetAssetBundleFiles. LoadFromAuto
 * tries a mounted bundle first, then a listed bundle opened just for the call, then Resources.
 * Sprites and diff textures are decoded from byte records kept in TextAssets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System;


public class AssetLoad
{
	/// <summary>
	/// DebugLog writes only when this is 0, so at 1 its messages are suppressed, while direct
	/// Debug.Log and Debug.LogWarning calls still print.
	/// </summary>
	private static int logLevel = 1;
	/// <summary>
	/// Picks the source in LoadBytes, Load and AudioLoad. Each switch handles only some members
	/// (AssetBundle, StreamingAssets and Auto for bytes; Resources, AssetBundle and Auto for
	/// objects) and returns null for the rest.
	/// </summary>
	public enum LoadType
	{
		GameBundles,	// TMPro Assets/GameBundles/static/TMPro.bytes
		AssetBundle,	// AB assetname = jp.unity3d
		Resources,		// Resource filename
		GameResource,	// TMPro filename.txt
		StreamingAssets,// TMPro Assets/StreamingAssets/static/TMPro.bytes
		Auto,
		Tempo,
		Text
	};

	// 存在するAssetBoundeファイルが配列として格納される
	public class AssetBundlePaths {
		public string assetName;	// AB指定がなければ空白
		public string assetPath;	// /jp.unity3d
		public string filePath;		// jp/filename.txt
		/// <summary>
		/// LoadFromAuto passes this to Resources.Load, so in the bundle form the bundle prefix
		/// stays part of the Resources path.
		/// </summary>
		public string fileResource;	// jp/filename || filename
		public string fileName;		// filename.txt
		public string bundleName;	// jp/filename.txt
	}
	/// <summary>
	/// Bundle file names without folder or ".unity3d", kept as they are on disk. It stays null
	/// until GetAssetBundleFiles runs, and FindAssetBundleFiles reports false until then.
	/// </summary>
	public static HashSet<string>	assetbundles = null;
	/// <summary>
	/// A key whose value is null records a mount whose file did not exist. IsAssetBundleDB counts
	/// such a key as present, but IsAssetBundle does not.
	/// </summary>
	private static  Dictionary<string, AssetBundle>	assetBundleDB = new Dictionary<string, AssetBundle>(); //assetbundle格納用ハッシュテーブル
	public static string errorLoad = string.Empty;

	/// <summary>
	/// This is the "GameResource" folder beside the data folder, not inside it.
	/// </summary>
	public static  string	dataRootRes{
		get{
			return Path.GetDirectoryName( Application.dataPath ) + "/GameResource";
		}
	}

	public static  string	dataRoot{
		get{
			return Application.streamingAssetsPath;
		}
	}
	public static  string gameBundles{
		get{
			return Application.dataPath + "/GameBundles";
		}
	}
	/// <summary>
	/// A project-relative path, unlike the absolute path from gameBundles.
	/// </summary>
	public static  string	dataRootAsA{
		get{
			return "Assets/GameBundles";
		}
	}

    public static void DebugLog(string s)
    {
        if (logLevel == 0)
        {
            Debug.Log(s);
        }
    }


    // アセットバンドルで使われているファイルの一覧を取得
    public static void GetAssetBundleFiles() {
		// The scan runs once, and later calls keep the first result even if files are added.
		// Because the search is recursive and only file names are stored, bundles with the same
		// name in different folders give a single entry.
		if( assetbundles == null )
		{
			assetbundles = new HashSet<string>();
			// 存在するアセットバンドルの取得のために現在の構成を取得する
			DirectoryInfo	dir = new DirectoryInfo( Application.streamingAssetsPath );
			FileInfo[]		files = dir.GetFiles("*.unity3d", SearchOption.AllDirectories );
			foreach(var file in files)
			{
				assetbundles.Add( Path.GetFileNameWithoutExtension( file.Name ));
			}
		}
    }

    // ファイルが存在するか
    public static bool FindAssetBundleFiles(string s) {
		// The match is exact and case-sensitive against the names as found on disk.
		if( assetbundles != null )
		{
        	return assetbundles.Contains(s);
		}
		return false;
    }

	// AssetBundleの使用をMountして開始
    public static void MountAssetBundle(string files) {
		// Assets/GameBundles/<Assetname> : Debug.logで分かりやすいようにフルパスにしている

		string assetname = files.ToLower();

		// assetpath変数にAssets/GameBundles/<Assetname>を格納
		string assetpath = Application.streamingAssetsPath + "/" + assetname + ".unity3d";

		// isnull is true when the bundle was never mounted or an earlier mount found no file. So a
		// missing bundle is retried on each call, while a bundle that loaded is not loaded twice.
		bool isnull = false;
		if( !assetBundleDB.ContainsKey( assetname ))
		{
			isnull = true;
		}
		else
		{
			isnull = assetBundleDB[assetname] == null ? true : false;
		}
		if( isnull )
		{
			Debug.Log( "Mounted.AssetBundle= " + assetpath );
			if (File.Exists(assetpath)) {
				AssetBundle ab = AssetBundle.LoadFromFile(assetpath);
				assetBundleDB[assetname] = ab;
			}
			else {
				// Storing null records the attempt, so IsAssetBundleDB sees the key but
				// IsAssetBundle still returns false.
				assetBundleDB[assetname] = null;
			}
		}
    }

	/// <summary>
	/// Each name is mounted in order through MountAssetBundle, so bundles that are already loaded
	/// are skipped.
	/// </summary>
	public static void MountAssetBundles( params string[] assetName )
	{
		foreach( var s in assetName )
		{
			MountAssetBundle(s);
		}
	}

	// assetbundleを解除
	public static void UnmountAssetBundle(string files,bool b) {
		// b goes to AssetBundle.Unload: true also destroys objects already loaded from the bundle,
		// false leaves them alive. Removing the key lets a later MountAssetBundle load the bundle
		// again.
		string assetname = files.ToLower();
		if (assetBundleDB.ContainsKey(assetname)) {
			if( assetBundleDB[assetname] != null )
			{
				assetBundleDB[assetname].Unload(b);
			}
			assetBundleDB.Remove(assetname);
		}
	}

	// 保存しているすべてのAssetBundleを解除
	public static void UnmountAssetBundles() {
		// Unload(true) also destroys every object already loaded from these bundles, including the
		// bundle stored by LoadScene.
		foreach (var ab in assetBundleDB.Values) {
			if( ab != null )
			{
				ab.Unload(true);
			}
		}
		assetBundleDB.Clear();
	}

	// アセットファイルをロードする
	public static T LoadOnes<T>(string file) where T : UnityEngine.Object
	{
		// The bundle is opened for this one load and released with Unload(false), so the returned
		// object stays usable but the bundle is not kept in assetBundleDB. For example,
		// "jp/ui/title.png" reads "ui/title.png" from <streamingAssets>/jp.unity3d. A name without
		// '/' gets an empty assetPath, so the result is null and no warning is logged.
		T obj = null;
		if (!String.IsNullOrEmpty(file))
		{
			var path = AssetBundleNames(file);

			if( File.Exists(path.assetPath) )
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(path.assetPath);
				obj = bundle.LoadAsset<T>(path.filePath);
				bundle.Unload(false);
				if( obj == null )
				{
					Debug.LogWarning( path.filePath + "がありません" );
				}
			}
			else
			{
			}
		}
		return obj;
	}

	// アセットファイルをロードする
	public static T LoadOnes<T>( string asset, string file ) where T : UnityEngine.Object
	{
		T obj = null;

		if (!String.IsNullOrEmpty(file))
		{
			// Here asset names the bundle. file must contain '/', because the text before its
			// first '/' is dropped and the rest becomes the asset name.
			var path = AssetBundleNames(file, asset );

			if( File.Exists(path.assetPath) )
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(path.assetPath);
				obj = bundle.LoadAsset<T>(path.filePath);
				bundle.Unload(false);
				if( obj == null )
				{
					Debug.LogWarning( path.filePath + "がありません" );
				}
			}
			else
			{
			}
		}
		return obj;
	}


	public static AssetBundlePaths AssetBundleNames( string file ) {
		var abp = new AssetBundlePaths();

		if (!String.IsNullOrEmpty(file))
		{
			// The count of 2 splits only on the first '/'. For "JP/ui/title.png" this gives
			// assetName "jp", filePath "ui/title.png", fileName "title.png", bundleName
			// "Assets/GameBundles/JP/ui/title.png" and fileResource "JP/ui/title". For null or
			// empty input every field stays null.
			string[] filenames = file.Split(new[] { '/' },2);

			// filenames長が２以上で、２番目にファイルがあるときはAssetBundle
			if( filenames.Length > 1 )
			{
				abp.assetName = filenames[0].Trim().ToLower();
				abp.assetPath = Application.streamingAssetsPath +
							"/" + abp.assetName + ".unity3d";
				abp.filePath = filenames[1].Trim();
				abp.fileName = Path.GetFileName( abp.filePath );
				abp.bundleName = string.Format( "Assets/GameBundles/{0}", file );
				abp.fileResource = Path.ChangeExtension( file, null );
			}
			else
			{
				abp.assetName = string.Empty;
				abp.assetPath = string.Empty;
				abp.filePath = file.Trim();
				abp.fileName = Path.GetFileName( abp.filePath );
				abp.bundleName = string.Empty;
				abp.fileResource = Path.ChangeExtension( file, null );
			}
		}
		return abp;
	}

	public static AssetBundlePaths AssetBundleNames( string file, string asset ) {
		var abp = new AssetBundlePaths();

		string[] filenames = file.Split(new[] { '/' },2);


		// assetName is trimmed and lowercased, but assetPath below uses asset exactly as given.
		abp.assetName = asset.Trim().ToLower();
		abp.assetPath = string.Format( "{0}/{1}.unity3d", Application.streamingAssetsPath, asset );
		abp.filePath = filenames[1].Trim();
		abp.fileName = Path.GetFileName( abp.filePath );
		abp.bundleName = string.Format( "Assets/GameBundles/{0}/{1}", abp.assetName, abp.filePath );
		abp.fileResource = Path.ChangeExtension( filenames[1].Trim(), null );

		return abp;
	}

	public static bool IsAssetBundleDB(string files) {
		string assetname = files.ToLower();

		return assetBundleDB.ContainsKey(assetname);
	}

	/// <summary>
	/// The result is true only for a bundle that was mounted and whose file actually loaded.
	/// </summary>
	public static bool IsAssetBundle(string files) {
		string assetname = files.ToLower();
		if (IsAssetBundleDB(assetname)) {
			AssetBundle ab = assetBundleDB[assetname];
			return ab != null;
		}

		return false;
	}

	public static bool IsAssetBundleExists(string file) {
		// The first segment is used as given here, without lowercasing. A name without '/' is
		// taken whole as the bundle name.
		string[] filenames = file.Split(new[] { '/' },2);
		string assetpath = string.Format( "{0}/{1}.unity3d", Application.streamingAssetsPath,filenames[0] );

		return File.Exists(assetpath);
	}

	public static bool IsFromAssetBundle(string file) {
		string[] filenames = file.Split(new[] { '/' },2);

		// This is true for any key in assetBundleDB, even one holding null, and it decides the
		// Auto route in LoadBytes.
		return IsAssetBundleDB(filenames[0]);
	}

	// リソースファイルからロード
	public static T Resource<T>( string fn ) where T : UnityEngine.Object
	{
		// Resources.Load wants a path without extension, so "ui/title.png" becomes "ui/title".
		string filename = Path.ChangeExtension( fn, null );

		return Resources.Load<T>( filename );
	}

	// AssetBundleからロード
	public static T LoadFromAssetBundle<T>( string file ) where T : UnityEngine.Object
	{
		T obj = null;

		if (!String.IsNullOrEmpty(file))
		{
			// A name without '/' gives an empty assetName and assetPath, so neither branch runs
			// and the warning below is logged.
			AssetBundlePaths path = AssetBundleNames(file);
			if (IsAssetBundle(path.assetName)) {
				obj = assetBundleDB[path.assetName].LoadAsset<T>(path.filePath);
			}
			// メモリにない時は直接メモリに乗せる(これは、むしろ存在しないファイルだった時に、これを呼び出すとエラーを起す為)
			else if( File.Exists(path.assetPath) )
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(path.assetPath);
				obj = bundle.LoadAsset<T>(path.filePath);
				bundle.Unload(false);
			}
		}
		//　最後にログを出してエラー処理をする
		if( obj == null )
		{
			Debug.LogWarning( file + "がありません" );
		}

		return obj;
	}

	// Resourceか、AssetBundleかを自動判別
	public static T LoadFromAuto<T>( string file ) where T : UnityEngine.Object
	{
		Debug.Log( "LoadFromAuto= " + file );
		T obj = null;
		if (!String.IsNullOrEmpty(file))
		{
			// For "jp/ui/title.png": if jp is mounted, "ui/title.png" is read from it; otherwise,
			// if GetAssetBundleFiles listed jp, the bundle is opened just for the call; otherwise
			// Resources.Load("jp/ui/title") runs. A plain "title.png" goes straight to
			// Resources.Load("title").
			AssetLoad.AssetBundlePaths path = AssetBundleNames( file );

			// アセットがマウントされていた場合(Mountだけして、まだメモリにのってなかったとき)
			if( path.assetName != string.Empty && IsAssetBundle(path.assetName) )
			{
				obj = assetBundleDB[path.assetName].LoadAsset<T>(path.filePath);
			}
			// Mountはされていないけれど、Do2のリストにはのっていることがわかっている時は、一時的に乗せる
			else if( path.assetName != string.Empty && FindAssetBundleFiles(path.assetName) )
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(path.assetPath);
				obj = bundle.LoadAsset<T>(path.filePath);
				bundle.Unload(false);
			}
			else	// リソース同梱バージョンはここに来る
			{
				// リソースでロードできるもの
				obj = Resources.Load<T>( path.fileResource );
			}
		}
		//　最後にログを出してエラー処理をする
		if( obj == null )
		{
			Debug.LogWarning( file + "がありません" );
		}

		return obj;
	}

	// リソースファイルからロード
	public static T LoadScene<T>( string file ) where T : UnityEngine.Object
	{
		// The result is null on every path. The effect is the scene load, and the bundle is kept
		// in assetBundleDB under its lowercased name.
		T obj = null;
		if (!String.IsNullOrEmpty(file))
		{
			var path = AssetBundleNames(file);
			if( File.Exists(path.assetPath) )
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(path.assetPath);
				if( bundle != null )
				{
					// The scene is loaded by name only, taken as the file name without its
					// extension. The scene loads next frame, so the bundle stays mounted until
					// UnmountAssetBundle(s) releases it.
					UnityEngine.SceneManagement.SceneManager.LoadScene(Path.GetFileNameWithoutExtension( path.filePath ));
					assetBundleDB[path.assetName] = bundle;
					obj = null;
				}
			}
			else
			{
			}
		}
		return obj;
	}


	// AssetBundleからバイナリデータを得る
	public static byte[] LoadFromAssetBundleToBinary(string fn) {
		// Binary data is read from a bundle as a TextAsset. The result is null when the asset is
		// not found, and LoadFromAssetBundle has already logged the warning.
		TextAsset ta = LoadFromAssetBundle<TextAsset>(fn);
		return ta != null ? ta.bytes : null;
	}

	// streamingAssets以下からファイル読み込み
	public static byte[] LoadFromReadAllBytesToBinary(string fn)
	{
		// fn is relative to streaming assets and used as is, bundle prefix included.
		var path = Application.streamingAssetsPath + "/" + fn;
		byte[] b = null;

		if (File.Exists(path))
		{
			b = File.ReadAllBytes(path);
		}
		else
		{
			DebugLog("!LoadFromReadAllBytesToBinary= " + path);
		}
		return b;
	}

	public static byte[] LoadBytes(string fn, LoadType md)
	{
		switch (md)
		{
			case LoadType.AssetBundle:
				return LoadFromAssetBundleToBinary(fn);
			case LoadType.StreamingAssets:
				return LoadFromReadAllBytesToBinary(fn);
			case LoadType.Auto:
				// For "jp/data/a.bytes": if jp is a key in assetBundleDB, the TextAsset
				// "data/a.bytes" is read from that bundle; otherwise the file
				// <streamingAssets>/jp/data/a.bytes is read.
				if (IsFromAssetBundle(fn))
				{
					return LoadFromAssetBundleToBinary(fn);
				}
				else
				{
					return LoadFromReadAllBytesToBinary(fn);
				}
		}
		return null;
	}

	public static byte[] LoadBytes(string fn)
	{
		return LoadBytes(fn, LoadType.Auto);
	}

	
	// リソースファイルを得る
	public static T Load<T>(string fn, LoadType md) where T : UnityEngine.Object
	{
		switch (md)
		{
			case LoadType.Resources:
				return Resource<T>(fn);
			case LoadType.AssetBundle:
				return LoadFromAssetBundle<T>(fn);
			case LoadType.Auto:
				return LoadFromAuto<T>(fn);
		}
		return null;
	}

	public static T Load<T>(string fn) where T : UnityEngine.Object
	{
		return LoadFromAuto<T>(fn);
	}

	/// <summary>
	/// With b true, the bundle file is opened just for this call and any mount is ignored. With b
	/// false, only a mounted bundle is used first.
	/// </summary>
	public static T Load<T>(string fn, bool b) where T : UnityEngine.Object
	{
		if (b)
		{
			return AssetLoad.LoadOnes<T>(fn);
		}
		else
		{
			return LoadFromAssetBundle<T>(fn);
		}
	}

    /// <summary>
    /// A one-entry cache shared by all calls: the sprites of the last Resources path, reloaded only
    /// when the path changes.
    /// </summary>
    private static Sprite[] spritesCh = null;
    private static string spritesChName = string.Empty;
    /// <summary>
    /// fp is a Resources path to a texture sliced into several sprites, and fn is a sprite name.
    /// Extensions are stripped from both, and null is returned when no sprite matches.
    /// </summary>
    public static Sprite LoadSpriteMultiple(string fp,string fn)
    {
        string filepath = Path.ChangeExtension( fp, null );
        string filename = Path.ChangeExtension( fn, null );

        DebugLog("Load(" + filepath + ")=" + filename);
        if (spritesChName != filepath)
        {
            spritesCh = Resources.LoadAll<Sprite>(filepath);
            spritesChName = filepath;
        }

        return Array.Find(spritesCh, delegate (Sprite sprite) {
            return sprite.name.Equals(filename);
        });
    }

    public static Sprite LoadSpriteMultiple(string fn)
    {
        string filename = Path.ChangeExtension( fn, null );

        // 勝手にくっつく_1~_3の判別処理
        Regex regex = new Regex(@"(?<f>.+)_[0-9]+");
        Match match = regex.Match(filename);
        string assetname = match.Groups["f"].ToString();

        if( !String.IsNullOrEmpty( assetname ))
        {
            // For "chara/face_12" this loads every sprite of the texture at "chara/face" and picks
            // the one named "face_12".
            Sprite[] sprites = Resources.LoadAll<Sprite>(assetname);

            // Sprite names have no folders.
            return Array.Find(sprites, delegate (Sprite sprite) {
                return sprite.name.Equals(Path.GetFileName(filename));
            });
        }

        return null;
    }

    public static Sprite LoadMultiple(string file)
    {
        Sprite spr = null;

        if (!String.IsNullOrEmpty(file))
        {
            var path = AssetBundleNames(file);

            // Only the file name is used, so "jp/ui/icons_3.png" looks up "icons" with its
            // sub-assets inside the mounted bundle jp and picks "icons_3". If jp is not mounted,
            // the result is null and no warning is logged.
            string filename = Path.ChangeExtension( path.fileName, null );

            // 勝手にくっつく_1~_3の判別処理
            Regex regex = new Regex(@"(?<f>.+)_[0-9]+");
            Match match = regex.Match(filename);
            string assetname = match.Groups["f"].ToString();

            if (IsAssetBundle(path.assetName)) {
                Sprite[] sprites = assetBundleDB[path.assetName].LoadAssetWithSubAssets<Sprite>(assetname);

                spr = Array.Find(sprites, delegate (Sprite sprite) {
                    return sprite.name.Equals(filename);
                });

                if( spr == null )
                {
                    Debug.LogWarning( path.filePath + "がありません" );
                }
            }
        }
        return spr;
    }
	/// <summary>
	/// Works like LoadMultiple, but opens the bundle file just for the call; Unload(false) keeps
	/// the returned sprite usable.
	/// </summary>
	public static Sprite LoadMultipleOnes(string file)
	{
		Sprite spr = null;

		if (!String.IsNullOrEmpty(file))
		{
			var path = AssetBundleNames(file);

			string filename = Path.ChangeExtension( path.fileName, null );

			// 勝手にくっつく_1~_3の判別処理
			Regex regex = new Regex(@"(?<f>.+)_[0-9]+");
			Match match = regex.Match(filename);
			string assetname = match.Groups["f"].ToString();

			if( File.Exists(path.assetPath) )
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(path.assetPath);
				Sprite[] sprites = bundle.LoadAssetWithSubAssets<Sprite>(assetname);

				spr = Array.Find(sprites, delegate (Sprite sprite) {
					return sprite.name.Equals(filename);
				});
				bundle.Unload(false);

				if( spr == null )
				{
					Debug.LogWarning( path.filePath + "がありません" );
				}
			}
		}
		return spr;
	}
    // 音楽リソースをロード
    public static AudioClip AudioLoad(string file, LoadType md)
    {
        // The routing is the same as in Load: other LoadType values return null.
        switch (md)
        {
            case LoadType.Resources:
                return Resource<AudioClip>(file);
            case LoadType.AssetBundle:
                return LoadFromAssetBundle<AudioClip>(file);
            case LoadType.Auto:
                return LoadFromAuto<AudioClip>(file);
        }
        return null;
    }
    // 音楽リソースをロード
    public static AudioClip AudioLoad(string file)
    {
		Debug.Log( "AudioLoad= " + file );
        return LoadFromAuto<AudioClip>(file);
    }


	/// <summary>
	/// 2Dテクスチャをパスから読み込む
	/// </summary>
	/// <param name="path">テクスチャパス</param>
	/// <returns>2Dテクスチャ</returns>
	public static Texture2D LoadTexture(string path, LoadType md)
	{
		byte[] texData = null;

		if (texData != null)
		{
			Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			tex.LoadImage(texData);
			tex.anisoLevel = 0;
			tex.filterMode = FilterMode.Bilinear;
			tex.Apply(false, false);
			return tex;
		}

		return null;
	}

	// Spriteの読み込み
    public static Sprite LoadSprite(string file)
    {
        Sprite obj = null;

		// Splits on every '/' and rejoins all segments after the first, untrimmed:
		// "JP/chara/a.bytes" gives bundle "jp" and entry "chara/a.bytes". A name without '/' gives
		// an empty entry.
		string[] filenames = file.Split(new[] { '/' });

		string assetname = filenames[0].ToLower();
		string assetpath = Application.streamingAssetsPath + "/" + assetname + ".unity3d";

		// 特殊。スプライトの場合でも、ファイル名は含む。そして、リネーム後に拡張子を.unity3dに変更するススタイル
		string entryPath = string.Empty;
		for( int i = 1; i < filenames.Length; i++ )
		{
			entryPath += filenames[i];
			if( i != filenames.Length - 1 )
			{
				entryPath += "/";
			}
		}

		DebugLog( "LoadFromAssetBundle= " + assetpath + " > " + entryPath );
	   // Only bundles that are already mounted are used here. If the asset is missing, ta is null
	   // and no sprite is made.
	   if( IsAssetBundle( assetname ) )
	   {
			var ta = assetBundleDB[assetname].LoadAsset(entryPath,typeof(TextAsset)) as TextAsset;
			obj = ta != null ? GetSprite (ta.bytes) : null;
	   }
	   else
		{
			// AssetBundleでの読み込みに失敗
		}

        return obj;
    }

	public static Sprite GetSprite(byte[] datas)
	{
		// Layout: floats at offsets 0, 4 and 8 hold pivot x, pivot y and pixels per unit, and the
		// encoded image starts at offset 12. The data must be at least 12 bytes long, or the array
		// size is negative.
		byte[] imgdata = new byte[datas.Length - 12];
		System.Buffer.BlockCopy(datas, 12, imgdata, 0, imgdata.Length);

		// LoadImage resizes the texture to the decoded image, so the starting size has no effect.
		Texture2D tex = new Texture2D(0, 0);

		tex.LoadImage(imgdata);
		tex.anisoLevel = 0;
		tex.filterMode = FilterMode.Bilinear;
		tex.Apply(false, false);

		float pivot_x = System.BitConverter.ToSingle(datas, 0);
		float pivot_y = System.BitConverter.ToSingle(datas, 4);
		float ppu = System.BitConverter.ToSingle(datas, 8);

		// The sprite covers the whole texture, with no extrusion and a full-rectangle mesh.
		return Sprite.Create(
				tex,
				new Rect(0, 0, tex.width, tex.height),
				new Vector2(pivot_x, pivot_y),
				ppu,
				0,
				SpriteMeshType.FullRect
		);
	}
	// background.jpgなどを既存の関数で無理矢理使いたい用
	public static Sprite GetSprite(byte[] image, Vector2 pivot, float ppu)
	{
		// Here image is a plain encoded file with no 12-byte header; the pivot and pixels per unit
		// come from the caller.
		Texture2D tex = new Texture2D(0, 0);

		tex.LoadImage(image);
		tex.anisoLevel = 0;
		tex.filterMode = FilterMode.Bilinear;
		tex.Apply(false, false);

		return Sprite.Create(
				tex,
				new Rect(0, 0, tex.width, tex.height),
				pivot,
				ppu,
				0,
				SpriteMeshType.FullRect
				);
	}

	//アルファ値がだけ違う差分テクスチャ読み込み
	public static Texture2D LoadDiffTexture(string path)
	{
		// パスから取る場合は、拡張子や_[0-9]の取り扱いが面倒なので、
		//こちらから個別に直接ファイル名から取る方式に変更
		string baseName = Path.GetFileNameWithoutExtension(path);
		// The name must contain an underscore followed by an integer. For "dir/face_3.png" this
		// loads "dir/face.bytes" with key 3. A name without "_" throws at the index below.
		// The folder is joined with '/', as the bundle name is split off on it, also where the
		// system returns it with '\\'.
		string fileName = Path.GetDirectoryName(path).Replace('\\', '/') + "/" + baseName.Split('_')[0]+ ".bytes";
		// Only the first two '_' segments are used: "face_3_b" gives "face" with key 3, while
		// "face_3a" fails to parse.
		int key = int.Parse(baseName.Split('_')[1]);

		Debug.Log("LoadDiffTexture= " + baseName + " > " + fileName + " = " + key);

		return GetDiffTexture(fileName, key);
	}

	//アルファ値がだけ違う差分テクスチャ作成
	public static Texture2D GetDiffTexture(string path, int ix)
	{
		Texture2D tex = null;
		// This goes through LoadFromAuto, so "jp/chara/face.bytes" is read from the mounted bundle
		// jp as "chara/face.bytes", or otherwise from Resources as "jp/chara/face".
		TextAsset asset = Load<TextAsset>(path);

		Debug.Log( "GetDiffTexture= " + path + " = " + asset );
		if (asset != null)
		{
			byte[] data = asset.bytes;
			int pos = 0;
			byte[] image = null;
			// At most 256 records are scanned, and none past the end of the data. If ix is not
			// found, image stays null and the method returns null.
			for (int i = 0; i < 256 && pos + 8 <= data.Length; i++)
			{
				// Each record is an int32 index, an int32 length, then that many bytes of encoded
				// image. A record at pos 0 with length 500 puts the next one at pos 508.
				int recordIndex = BitConverter.ToInt32(data, pos + 0);
				int len = BitConverter.ToInt32(data, pos + 4);
				if (ix == recordIndex)
				{
					image = new byte[len];
					Buffer.BlockCopy(data, pos + 8, image, 0, len);
					break;
				}
				// This advances past the 8-byte header plus the payload.
				pos += 8 + len;
			}
			if (image != null)
			{
				tex = new Texture2D(0, 0);
				tex.LoadImage(image);
				tex.anisoLevel = 0;
				tex.filterMode = FilterMode.Bilinear;
				tex.Apply(false, false);
				return tex;
			}
		}

		return tex;
	}
}
