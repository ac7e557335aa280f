/*
 * Holds the game's save state as a lazily created singleton. GetInstance builds it: the
 * constructor works out save paths under Documents/company/product/SaveDatas, reads the append
 * text files from StreamingAssets, and loads or recreates the option and system files; the user
 * sections are then bound. User saves go through the flg holder: saveUserDatas writes
 * userdata<n>.dat, LoadUserDatasExec reads one back, and SetUserDatasExec must follow any
 * replacement of flg's data so the cached fields point into it again. Stor and Restor keep a
 * one-level in-memory snapshot used for rewinding. DataFlagSet stores typed values as strings, and
 * GameDatasDataBase<T> is the generic holder that loads and saves one zipped binary file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ゲーム内データを保管.
/// </summary>
public class GameDatas
{
    /// <summary>
    /// Set to true by loadProcess, loadProcessStart and RecallProcess once a save or a start has
    /// been entered; nothing in this class clears it.
    /// </summary>
    public static bool isLoaded = false;
	
    /// <summary>
    /// デバッグに必要なオプションを隠すアレ
    /// </summary>
    public static bool[] debugSwitch = new bool[8];

    /// <summary>
    /// インスタンス.
    /// </summary>
    private static GameDatas instance;

	/// <summary>
	/// システム保管用オブジェクト.
	/// </summary>
	public GameDataSystem	sflg;

    /// <summary>
    /// システムとオプション保管オブジェクト
    /// </summary>
    public GameDataOption optionflg;

    /// <summary>
    /// ゲーム内データ保管オブジェクト
    /// </summary>
    public GameDataValue	flg;

    /// <summary>
    /// セーブディレクトリ
    /// </summary>
    public string dirName;
    /// <summary>
    /// システムファイル名
    /// </summary>
    public string fileName;
    /// <summary>
    /// オプションファイル名
    /// </summary>
    public string optionfileName;
	
    /// <summary>
    /// システムデータ
    /// </summary>
    private SystemDataSet _systemData;

    /// <summary>
    /// オプションデータ
    /// </summary>
    private OptionDataSet _optoinData;

    /// <summary>
    /// バックアップ用ユーザーデータ
    /// </summary>
    private UserDataSet _userDataBackup;

    /// <summary>
    /// ユーザーデータ
    /// </summary>
	private UserDataSet _userData;

    /// <summary>
    /// ユーザーが拡張で使えるリスト
    /// </summary>
    private Dictionary<string,object> _extData = new Dictionary<string, object>();

    /// <summary>
    /// View flags; replaced by the loaded save's savedViewData in SetUserDatasExec, so this initial
    /// empty set is only seen before the first bind.
    /// </summary>
    private DataFlagSet _viewData = new DataFlagSet();

    /// <summary>
    /// Reference into flg's current data, set by SetUserDatasExec and the restore methods; it
    /// points at the old object whenever flg or its data is replaced, until one of those runs
    /// again.
    /// </summary>
    [DebugDataMonitor]
    private CoreSystem.RootManagers.RootManagerSaveSet _rootManagerSave;
    
	/// <summary>
	/// ユーザーセーブに付帯する情報
	/// </summary>
	private UserSavedataAttach _savedataAttach;

    /// <summary>
    /// One entry per save slot 0..149, indexed by slot number; entries stay null until a scan or a
    /// save fills them, and an index of 150 or more throws.
    /// </summary>
    private SaveLoadAttach[] _savedataList = new SaveLoadAttach[150];

    /// <summary>
    /// Slot boundary: saving to slots 1..100 records the slot as the current user in the option
    /// data, while slot 0 or anything above 100 is written without that; loading records any slot
    /// below 100.
    /// </summary>
    private int m_SaveDataAuto = 100;
    
    public string systemVersion = "1.7.0";
	
	// -------------------

    /// <summary>
    /// ゲームのアプリケーションバージョン
    /// </summary>
    public string gameVersion;

    /// <summary>
    /// ゲームバージョンのパッチ識別
    /// </summary>
    public string patchVersion;

    /// <summary>
    /// AVGシステムデータ
    /// </summary>
    private CoreSystem.AdvSystem.AdvDataControlUser _avgDataUser;
    
    /// <summary>
    /// ゲーム開始時間
    /// </summary>
    public DateTime startPlayTimes;
    /// <summary>
    /// Play time taken from the loaded save's attach data; SetUserDatasExec copies it and restarts
    /// startPlayTimes at the current time.
    /// </summary>
    public long gamePlayTimes;

    /// <summary>
    /// デバッグ表示レベル
    /// </summary>
    public static int debugLevel;

    #region ScreenSize

    /// <summary>
    /// Width/height pairs; option windowSize n selects entries 2n and 2n+1, so n=2 gives 1920x1080.
    /// There are six sizes, so n must be 0..5.
    /// </summary>
    public static int[] ScreenSizeValue = new int[]
    {
            1280,720,
            1600,900,
            1920, 1080,
            2560, 1440,
            3200, 1800,
            3840, 2160
    };
    
    /// <summary>
    /// Indexed by the option targetFrameRate (0 gives 30, 1 gives 60); -1 lets Unity use the
    /// platform's default rate.
    /// </summary>
    public static int[] SetFps = new int[]
    {
        30,
        60,
        -1
    };

    /// <summary>
    /// Applies the stored frame-rate and window-size options. Before the singleton exists, only the
    /// size check runs, using size index 0.
    /// </summary>
    public static void FullScreenCheck()
    {
        int sizeno = 0;
        if(instance != null)
        {
            sizeno = instance.optoinData.defaultOption.windowSize;
            int fpssizeno = instance.optoinData.defaultOption.targetFrameRate;
            if (Application.targetFrameRate != SetFps[fpssizeno])
            {
                Application.targetFrameRate = SetFps[fpssizeno];
            }            
        }
        int tw = ScreenSizeValue[sizeno * 2];
        int th = ScreenSizeValue[(sizeno * 2) + 1];
        // If the display is smaller than the chosen size in either dimension, fall back to
        // 1280x720 windowed; for example, 2560x1440 chosen on a 1920x1080 display. Otherwise the
        // chosen size is set, keeping the current fullscreen state, and only when it differs from
        // the present size.
        if( Screen.currentResolution.width < tw || Screen.currentResolution.height < th )
        {
            Screen.SetResolution(ScreenSizeValue[0], ScreenSizeValue[1], false);
        } else
        {
            if (Screen.width != tw || Screen.height != th)
            {
                Screen.SetResolution(tw, th, Screen.fullScreen);
            }
        }
        
    }

    /// <summary>
    /// True when the display is smaller than the smallest entry, 1280x720, in either dimension.
    /// </summary>
    public static bool IsFullScreenCheckMinSize()
    {
        int tw = ScreenSizeValue[0];
        int th = ScreenSizeValue[1];
        return (Screen.currentResolution.width < tw || Screen.currentResolution.height < th);
    }

    #endregion

    #region AppendFile

    public List<Dictionary<string, string>> appendDatas = null;

    public string AppendVersion = string.Empty;

    public string LoadVersionFile(string file)
    {
        string spath = UnityEngine.Application.streamingAssetsPath + "/" + file;
        if (System.IO.File.Exists(spath))
        {
            return System.IO.File.ReadAllText(spath);
        }
        return string.Empty;
    }

    /// <summary>
    /// Every .txt under StreamingAssets whose name contains "append" (case-sensitive) becomes one
    /// dictionary, in the order GetFiles returns them. Each non-empty line is split at ':' into key
    /// and value. Text after a second ':' is dropped, a line without ':' throws, and a key repeated
    /// within one file throws from Add.
    /// </summary>
    public List<Dictionary<string,string>> LoadAppendFile()
    {
        List<Dictionary<string, string>> appends = new List<Dictionary<string, string>>();

        DirectoryInfo dir = new DirectoryInfo(UnityEngine.Application.streamingAssetsPath);
        FileInfo[] txts = dir.GetFiles("*.txt", SearchOption.AllDirectories);
        for (int i = 0; i < txts.Length; i++)
        {
            if (txts[i].Name.IndexOf("append") != -1)
            {
                // 解析できる
                string[] lines = System.IO.File.ReadAllLines(txts[i].FullName);
                Dictionary<string, string> entries = new Dictionary<string, string>();
                foreach(var line in lines)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        string[] fields = line.Split(':');
                        entries.Add(fields[0], fields[1]);
                    }
                }

                appends.Add(entries);
                Debug.Log($"LoadAppendFile({appends.Count})= {txts[i].Name}");
            }
        }

        return appends;
    }

    /// <summary>
    /// Collects the token's value from each append file that has it, in file order; the array is
    /// empty when none do. It relies on appendDatas, which the constructor fills.
    /// </summary>
    public string[] GetAppendToken(string token)
    {
        List<string> values = new List<string>();
        foreach(var append in appendDatas)
        {
            if (append.ContainsKey(token))
            {
                values.Add(append[token]);
            }
        }

        return values.ToArray();
    }

    /// <summary>
    /// True for any non-empty patchVersion.
    /// </summary>
    public bool isPatch()
    {
        return string.IsNullOrEmpty(patchVersion) == false;
    }

    #endregion
    
    // GameDatas初期化
    public void GameDatasInit()
    {
        // エディタでは読み込みしない
        if (!UnityEngine.Application.isPlaying)
        {
            // Outside play mode this returns before anything loads, leaving optoinData and
            // systemData null.
            return;
        }		
        // Options load first. If the file is missing, or LoadData throws because of a corrupt or
        // changed format, defaults replace it and are written straight back, so the next start
        // finds a readable file.
        if (System.IO.File.Exists(optionfileName))
        {
            try
            {
                optionflg.LoadData(optionfileName);
                UnityEngine.Debug.Log("loadSystem = " + optionflg);
            }
            catch (Exception e)
            {                
                optionflg.SetInstance();
                optionflg.SaveData(optionfileName,false);
                UnityEngine.Debug.Log("破損もしくは仕様差異のため再生成します.optionflg = " + e);
            }
        }
        else
        {
            optionflg.SetInstance();
            optionflg.SaveData(optionfileName, false);
            UnityEngine.Debug.Log("NewloadSystem = " + optionflg);
        }
        // Bound only after the load or reset, because both LoadData and SetInstance replace
        // optionflg.datas; binding earlier would keep the discarded object.
        _optoinData = optionflg.datas;

        // The same load-or-recreate step as above, for the system file.
        if (System.IO.File.Exists(fileName))
        {
            try
            {
                sflg.LoadData(fileName);
                UnityEngine.Debug.Log("loadSystemdatas = " + sflg);
            }
            catch (Exception e)
            {                
                sflg.SetInstance();
                sflg.SaveData(fileName,false);
                UnityEngine.Debug.Log("破損もしくは仕様差異のため再生成します.sflg = " + e);
            }
        }
        else
        {
            sflg.SetInstance();
            sflg.SaveData(fileName,false);
            UnityEngine.Debug.Log("NewloadSystemdatas = " + sflg);
        }
        _systemData = sflg.datas;		
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public GameDatas()
    {
        
        // The save folder is created if it is missing, so later writes and directory scans find
        // it.
        dirName = Environment.GetFolderPath( System.Environment.SpecialFolder.MyDocuments)
            + "/" + UnityEngine.Application.companyName
                + "/" + UnityEngine.Application.productName + "/SaveDatas";
        fileName = dirName + "/systemdata.dat";
        optionfileName = dirName + "/system.dat";
        if( !Directory.Exists( dirName ) )
        {
            Directory.CreateDirectory( dirName );
        }
		
        sflg = new GameDataSystem();
		
        optionflg = new GameDataOption();
        flg = new GameDataValue();
        
        startPlayTimes = DateTime.Now;

        // Append files load before GameDatasInit. Each file must have a "name" key or the lookup
        // throws KeyNotFoundException; two files named a and b give AppendVersion "+a +b ", with a
        // trailing space.
        appendDatas = LoadAppendFile();
        foreach(var v in appendDatas)
        {
            AppendVersion += $"+{v["name"]} ";
        }

        // Loads the option and system files only; user sections are bound afterwards by
        // GetInstance, and the static instance is still null during this call.
        GameDatasInit();        
        
        Debug.Log( "Create GameDatas instance." );
    }

    /// <summary>
    /// システムデータ
    /// </summary>
    public SystemDataSet systemData
    {
        get { return _systemData; }
    }

    public OptionDataSet optoinData
    {
        get { return _optoinData; }
    }

    /// <summary>
    /// ユーザーデータ
    /// </summary>
    public UserDataSet userData
    {
        get { return _userData; }
    }

    /// <summary>
    /// 拡張データ
    /// </summary>
    public Dictionary<string,object> extData
    {
        get { return _extData; }
    }
    /// <summary>
    /// Default target name for saveInitUserDatas(), used as StreamingAssets/data/&lt;name&gt;.dat.
    /// </summary>
    public string initSaveDataName = "\u0073\u0074\u0061\u0072\u0074\u0075\u0073\u0065\u0072";
    /// <summary>
    /// CHをクリアしているかのダミーフラグリスト
    /// </summary>
    public DataFlagSet viewData
    {
        get { return _viewData; }
    }

    public CoreSystem.RootManagers.RootManagerSaveSet rootManagerSave
    {
        get { return _rootManagerSave; }
    }
    
    /// <summary>
    /// セーブデータに埋め込む追加情報
    /// </summary>
    public UserSavedataAttach savedataAttach
    {
        get { return _savedataAttach; }
    }

    /// <summary>
    /// セーブデータに埋め込む追加情報
    /// </summary>
    public SaveLoadAttach[] savedataList
    {
        get { return _savedataList; }
    }

    public CoreSystem.AdvSystem.AdvDataControlUser advDataUser
    {
        get { return _avgDataUser; }
    }

    // インスタンス取得
    public static GameDatas Instance
    {
        // Null until GetInstance first runs; unlike GetInstance, this never creates the object.
        get { return instance; }
    }

    // インスタンスを取得する
    public static GameDatas GetInstance()
    {
        // The first call builds the object, binds the default user data from flg, then calls
        // Start() on it. SetUserDatasExec must come before Start because _userData is null until
        // it runs.
        if (instance == null)
        {
            instance = new GameDatas();
            instance.SetUserDatasExec();
            instance.userData.Start();
        }
        return instance;
    }

    /// <summary>
    /// データセットの取得
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> GetExtDatas<T>() where T: class
    {
        // The key is the short type name, so two types with the same name in different namespaces
        // share one entry. Returns null when nothing is stored or the stored value is not a
        // List<T>.
        string tname = typeof(T).Name;
        if (_extData.ContainsKey(tname))
        {
            return _extData[tname] as List<T>; 
        }
        return null;
    }
    
    /// <summary>
    /// データをロード
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public void loadDataSet<T>() where T : class
    {
        // Reads StreamingAssets/data/<TypeName>.bytes into _extData. If the key already exists,
        // the existing entry wins and the file is not read.
        string tname = typeof(T).Name;
        string spath = UnityEngine.Application.streamingAssetsPath + "/data/" + tname + ".bytes";
        UnityEngine.Debug.Log("データをロード= " + spath);
        if (tname != null)
        {
            // ユーザーデータ優先
            if (_extData.ContainsKey(tname))
            {

            }
            else
            {
                List<T> o = BinaryLoad.LoadFromBinaryFile<List<T>>(spath);
                UnityEngine.Debug.Log("データカウント:" + o + "= " + o.Count);
                _extData[tname] = o;
            }
        }
    }
    /// <summary>
    /// データをロード
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static List<T> loadDataSetDynamic<T>() where T : class
    {
        // Loads by type name; unlike loadDataSet, nothing is cached, so each call reads the file
        // again.
        string tname = typeof(T).Name;
        UnityEngine.Debug.Log("データを動的ロード= " + tname);
        return loadDataSetDynamic<T>(tname);
    }

    /// <summary>
    /// ネームを定義して読み込む
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="nm"></param>
    /// <returns></returns>
    public static List<T> loadDataSetDynamic<T>(string nm) where T : class
    {
        // Reads StreamingAssets/data/<nm>.bytes and hands the list straight to the caller without
        // storing it.
        string spath = UnityEngine.Application.streamingAssetsPath + "/data/" + nm + ".bytes";
        if (nm != null)
        {
            List<T> o = BinaryLoad.LoadFromBinaryFile<List<T>>(spath);
            UnityEngine.Debug.Log("データカウント= " + o.Count);
            return o;
        }
        return null;
    }
	
    /// <summary>
    /// SetUserData.
    /// </summary>
    public void SetUserData( UserDataSet ud )
    {
        // Replaces only the cached field; flg's data keeps its own userDataSet, and the next
        // SetUserDatasExec rebinds to that one.
        this._userData = ud;
    }
	
    /// <summary>
    /// フラグSystem保存.
    /// </summary>
    public void SaveFlagSystems()
    {
        // 現在のデバイス状況に設定を上書きする
        _optoinData.SetSystemInfo();
        optionflg.SaveData(optionfileName,true);
    }

    /// <summary>
    /// フラグ保存.
    /// </summary>
    public void SaveFlagSystemDatas()
    {        
        sflg.SaveData(fileName,true);
    }

    /// <summary>
    /// システムデータまとめて
    /// </summary>
    public void SaveSystemDatas()
    {
        // Writes the option file, then the system file.
        SaveFlagSystems();
        SaveFlagSystemDatas();
        UnityEngine.Debug.Log("saveSystemdatas= " + string.Format("{0}/{1}", optionflg,sflg));
    }

    /// <summary>
    /// オプションデータまとめて
    /// </summary>
    public void SaveOptionDatas()
    {
        // Writes only the option file; the system file is left as it is.
        SaveFlagSystems();
        UnityEngine.Debug.Log("saveSystemdatas= " + optionflg);
    }


    /// <summary>
    /// ユーザー情報のスナップを作る
    /// </summary>
    public void snapUserSavedatas()
    {
    }

    public void saveInitUserDatas()
    {
        saveInitUserDatas(initSaveDataName);
    }
    public void saveInitUserDatas(string s)
    {
        // The attach data is filled with the init flag set to true, and the route node guid
        // becomes "init", before the attach is copied into flg. The file goes under
        // StreamingAssets/data rather than the save folder.
        _savedataAttach.setData(this,true);
        _rootManagerSave.currentNode.guid = "init";
        flg.datas.productName = UnityEngine.Application.productName;
        flg.datas.SetAttache(_savedataAttach);
        string spath = UnityEngine.Application.streamingAssetsPath + "/data/" + s + ".dat";
        flg.SaveData(spath);
        UnityEngine.Debug.Log("saveUserDatas = " + $"{s}({flg})");
    }

    /// <summary>
    /// それぞれデータセーブ
    /// </summary>
    /// <param name="n"></param>
    public void saveUserDatasCall(int n)
    {
        // The thumbnail is loaded as the resource autosaveImage_<n>.png, so n=3 uses
        // autosaveImage_3.png.
        saveUserDatasCall(n, $"autosaveImage_{n}.png");
    }
    public void saveUserDatasCall(int n, string file)
    {
        // Order: write the slot, update the in-memory slot list so menus show it without a rescan,
        // then save the option and system files, which also stores the current slot that
        // saveUserDatas recorded.
        saveUserDatas(n, AssetLoad.Resource<Texture2D>(file));
        saveloadUserCheckAdd(n);
        SaveSystemDatas();
    }

    public void saveUserDatas(int n, Texture2D sp)
    {
        byte[] dt = null;
        // A null texture gives null bytes, which keeps the image already held in flg's data.
        if (sp != null)
        {
            dt = sp.EncodeToJPG();
        }
        saveUserDatas(n, dt);
    }
    /// <summary>
    /// それぞれデータセーブ
    /// </summary>
    /// <param name="n"></param>
    public void saveUserDatas(int n,byte[] sp)
    {
        // The attach data is refreshed and then copied in, since SetAttache stores a copy. The
        // product name is stamped so CheckSaveUnique can later match it when listing saves.
        _savedataAttach.setData(this,false);
        flg.datas.productName = UnityEngine.Application.productName;
        flg.datas.SetAttache(_savedataAttach);
        // Without a new image, the image already in flg's data stays and is written again.
        if(sp != null)
        {
            flg.datas.image = sp;            
        }
        // Slots 0 and 120 go to userdata0.dat and userdata120.dat with the options untouched. Slot
        // 5 sets currentUserNo and newUserNo to 5 and writes userdata5.dat. Slot 100 takes the
        // second branch because the test is strictly greater than 100.
        if(n > m_SaveDataAuto || n == 0)
        {
            string sname = "userdata" + n;
            string spath = dirName + "/" + sname + ".dat";
            flg.SaveData(spath);
        }
        else
        {
            _optoinData.currentUserNo = n;
            _optoinData.currentUserName = dirName + "/userdata" + _optoinData.currentUserNo + ".dat";
            _optoinData.newUserNo = _optoinData.currentUserNo;
            flg.SaveData(_optoinData.currentUserName);
        }
        UnityEngine.Debug.Log("saveUserDatas = " + flg);
    }

    /// <summary>
    /// セーブデータからスナップをとるやつ。
    /// </summary>
    /// <returns></returns>
    public Sprite loadSaveSnapImage(int n, int w, int h)
    {
        // Reads userdata<n>.jpg from the save folder and returns null if it is absent; the sprite
        // covers w by h, with its pivot at the lower-left corner.
        string spath = dirName + "/" + "userdata" + n + ".jpg";
        if(File.Exists(spath))
        {
            byte[] bytes = File.ReadAllBytes(spath);
            Texture2D texture = new Texture2D(w, h);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0, 0, w, h), Vector2.zero);
        }
        return null;
    }

    /// <summary>
    /// それぞれデータロード
    /// </summary>
    /// <returns></returns>
    public void loadUserDatas( int n, bool sp )
    {
        // With sp true the file is read from the StreamingAssets root; otherwise it is read from
        // the save folder.
        string spath;
        if (sp)
        {
            spath = UnityEngine.Application.streamingAssetsPath + "/userdata" + n + ".dat";
        }
        else
        {
            spath = dirName + "/userdata" + n + ".dat";
        }
        LoadUserDatasExec( spath, n );
    }
    public void LoadUserDatasExec( string fn, int n )
    {
        UnityEngine.Debug.Log("load= " + fn);
        // BGM stops before the existence check, so it stops even when the file is missing and
        // nothing else changes.
        SoundManager5.Instance.StopBgm();
        if (System.IO.File.Exists(fn))
        {
            // Any slot below 100, slot 0 included, becomes the current user slot in the option
            // data.
            if( n < m_SaveDataAuto )
            {
                _optoinData.currentUserNo = n;
                _optoinData.currentUserName = fn;
            }
            // LoadData replaces flg's data, so SetUserDatasExec must follow to repoint the cached
            // fields.
            flg.LoadData(fn);
            SetUserDatasExec();
            UnityEngine.Debug.Log("loadUserDatas = " + fn + "= " + flg);
        }
    }

    /// <summary>
    /// Copies each section of flg's current data into the fields, so the rest of the game works on
    /// the same objects flg will save. The play-time clock restarts here, and Awake runs on every
    /// rebind, including after a load or a restore.
    /// </summary>
    public void SetUserDatasExec()
    {

        if (flg != null)
        {
            _rootManagerSave = flg.datas.rootManagerSaveSet;
            _avgDataUser = flg.datas.advDataControlUser;
            _savedataAttach = flg.datas.GetAttache();
            startPlayTimes = DateTime.Now;
            gamePlayTimes = _savedataAttach.playTime;
            _viewData = flg.datas.savedViewData;
            _userData = flg.datas.userDataSet;
            _userData.Awake();
            UnityEngine.Debug.Log("GameDatas.flg = " + flg);
        }
    }

    #region データスタック/リストアス愚

    /// <summary>
    /// Takes the in-memory snapshot; a later call overwrites it, so only one level is kept.
    /// </summary>
    public void SetFlgStor()
    {
        flg.datas.Stor();
        UnityEngine.Debug.Log("----------SetFlgStor");

    }

    /// <summary>
    /// トレースのみ
    /// </summary>
    public void SetFlgStorP()
    {
        UnityEngine.Debug.Log("----------SetFlgStorP");
    }

    /// <summary>
    /// セーブデータ上書きリストア
    /// </summary>
    public void loadUserDatasRestor()
    {
        // Restor replaces the data object only when a snapshot exists; the rebind and OnRestor run
        // in either case.
        flg.datas.Restor();

        SetUserDatasExec();
        UnityEngine.Debug.Log("loadUserDatasRestor = " + flg);
        _userData.OnRestor();
    }
    /// <summary>
    /// トレースのみ
    /// </summary>
    public void loadUserDatasRestorP()
    {
        // Rebinds only the user data, route, adv data and view flags; attach data and play time
        // are left as they were, and Awake is not called.
        flg.datas.Restor();

        _userData = flg.datas.userDataSet;
        _rootManagerSave = flg.datas.rootManagerSaveSet;
        _avgDataUser = flg.datas.advDataControlUser;
        _viewData = flg.datas.savedViewData;
        UnityEngine.Debug.Log("loadUserDatasRestorP = " + flg);
        _userData.OnRestor();
    }

    #endregion

    /// <summary>
    /// データを削除
    /// </summary>
    /// <param name="n"></param>
    public void deleteSaveUserDatas( int n )
    {
        // A missing file does nothing, and the matching _savedataList entry is not cleared here.
        string spath = dirName + "/userdata" + n + ".dat";
        if (File.Exists(spath))
        {
            File.Delete(spath);
        }
    }

    /// <summary>
    /// 全てのセーブを参照。
    /// </summary>
    public void saveloadUserCheckAll()
    {

        // One temporary value is reused to load every slot.
        GameDataValue tflg = new GameDataValue();
        Dictionary<string, string> savePaths = new Dictionary<string, string>();
        DirectoryInfo dir = new DirectoryInfo(dirName);
        FileInfo[] files = dir.GetFiles("*.dat", SearchOption.AllDirectories);
        foreach (FileInfo f in files)
        {
            // Keys are bare file names taken from all subfolders, so two .dat files with the same
            // name in different folders make Add throw.
            savePaths.Add(f.Name, f.FullName);
        }
        UnityEngine.Debug.Log("save.db.count= " + savePaths.Count);
        // Checks slots 0..149, matching the array size; a slot without a file keeps whatever entry
        // it already had.
        for ( int i = 0; i < 150; i++ )
        {
            string saveFile = string.Format("userdata{0}.dat", i);
            if (savePaths.ContainsKey(saveFile))
            {
                try
                {
                    tflg.LoadData(savePaths[saveFile]);
                    // Saves from another product are skipped, except in debug builds and the
                    // editor, where every readable save is listed.
                    if (CheckSaveUnique(tflg) || UnityEngine.Debug.isDebugBuild)
                    {
                        _savedataList[i] = new SaveLoadAttach(tflg.datas.GetAttache(), tflg.datas.image);
                    }
                }
                catch (Exception)
                {
                    // An unreadable file is logged and its slot is left unchanged.
                    UnityEngine.Debug.LogWarning("セーブデータの破損または差異= " + saveFile);
                }
            }
        }

    }

    /// <summary>
    /// チェック用をdictionaryにのっける
    /// </summary>
    public void saveloadUserCheckAdd( int i)
    {
        if (_savedataList.Length == 0)
        {
            return;
        }
        // Copies the current attach data and image into slot i right after a save; i must be
        // 0..149.
        _savedataList[i] = new SaveLoadAttach(flg.datas.GetAttache(), flg.datas.image);
    }
    /// <summary>
    /// Reads one slot fresh from disk. Returns null when the file is missing or belongs to another
    /// product in a release build; load errors propagate because nothing catches them.
    /// </summary>
    public SaveLoadAttach saveloadUserCheckSingle( int i)
    {
        GameDataValue tflg = new GameDataValue();
        SaveLoadAttach tret = null;
        string filename = dirName + "/userdata" + i + ".dat";
        if (System.IO.File.Exists(filename))
        {
            UnityEngine.Debug.Log("ck = " + filename);
            tflg.LoadData(filename);

            if (CheckSaveUnique(tflg) || UnityEngine.Debug.isDebugBuild)
            {
                tret = new SaveLoadAttach(tflg.datas.GetAttache(), tflg.datas.image);
            }
        }
        return tret;

    }

    /// <summary>
    /// 一言で参照全部
    /// </summary>
    /// <returns></returns>
    public List<SaveLoadAttach> saveloadUserCheck( int ib, int ie)
    {
        // Builds one page of save slots. Element 0 is always slot 0, followed by ie slots starting
        // at ib*ie+1. For ib=2 and ie=10 it reads userdata21..userdata30 and returns 11 entries,
        // with null for missing or foreign slots. Load errors propagate.
        string filename = "";
        List<SaveLoadAttach> cks = new List<SaveLoadAttach>();
        GameDataValue tflg = new GameDataValue();
        SaveLoadAttach sa = null;
        filename = dirName + "/userdata0.dat";
        if (System.IO.File.Exists(filename))
        {
            UnityEngine.Debug.Log("ckx = " + filename);
            tflg.LoadData( filename );

            if (CheckSaveUnique(tflg) || UnityEngine.Debug.isDebugBuild)
            {
                sa = new SaveLoadAttach(tflg.datas.GetAttache(), tflg.datas.image);
            }
        }

        // Slot 0 is added even when it is null, so a page's slots always start at index 1.
        cks.Add(sa);
        for ( int i = ib * ie; i < ((ib * ie)+ie); i++ )
        {
            sa = null;
            filename = dirName + "/userdata" + (i + 1) + ".dat";
            if (System.IO.File.Exists(filename))
            {
                UnityEngine.Debug.Log("ck = " + filename);
                tflg.LoadData(filename);

                if (CheckSaveUnique(tflg) || UnityEngine.Debug.isDebugBuild)
                {
                    sa = new SaveLoadAttach(tflg.datas.GetAttache(), tflg.datas.image);
                }
            }
            cks.Add(sa);
        }
        return cks;
    }

    public void loadProcess(int n)
    {
        // Loads slot n from the save folder, then calls StartProcess(1). If the file is missing,
        // the process starts anyway on the current data.
        loadUserDatas(n,false);
        isLoaded = true;
        CoreModalControl.Instance.resetModal();
        CoreSystem.RootManagers.RootManager.Instance.StartProcess(1);
    }
    public void loadProcessStart()
    {
        // Starts the process on the current data without loading anything.
        isLoaded = true;        
        CoreModalControl.Instance.resetModal();
        UnityEngine.Debug.Log("started");
        // 次に回します
        CoreSystem.RootManagers.RootManager.Instance.StartProcess();
    }
        
    /// <summary>
    /// プロセス初期化処理
    /// </summary>
    public void ProcessInit()
    {                    
        // Route state survives the reset: it is read before flg is replaced and put into the fresh
        // value, then the rebind and Start run, so everything else begins from defaults.
        CoreSystem.RootManagers.RootManagerSaveSet rootManagerSaveSet = flg.datas.rootManagerSaveSet;
        flg = new GameDataValue();
        flg.datas.datas.rootManagerSaveSet = rootManagerSaveSet;
        SetUserDatasExec();
        _userData.Start();               
    }

    public void ProcessStart( string n)
    {        
        // The start node is chosen by guid n before the manager starts.
        _rootManagerSave.currentNode.guid = n;
        CoreModalControl.Instance.resetModal();
        UnityEngine.Debug.Log("started= " + _rootManagerSave.currentNode.guid);
        // 次に回します
        CoreSystem.RootManagers.RootManager.Instance.StartProcess();
    }

    /// <summary>
    /// 巻き戻したのを再起動
    /// </summary>
    public void RecallProcess()
    {
        // The snapshot is restored and rebound first. If no RootManager exists, only the data is
        // restored.
        loadUserDatasRestor();
        isLoaded = true;
        CoreModalControl.Instance.resetModal();
        if (CoreSystem.RootManagers.RootManager.Instance != null)
        {
            CoreSystem.RootManagers.RootManager.Instance.StartProcess();
        }
    }
    public void init()
    {
    }

    /// <summary>
    /// Deep copy made by a DataContractSerializer round trip in memory; T must be data-contract
    /// serialisable, and any exception reaches the caller unchanged.
    /// </summary>
    public static T CloneObject<T>(T source) where T : class
    {
        T target;
        try
        {
            System.Runtime.Serialization.DataContractSerializer ser =
                new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                ser.WriteObject(ms, source);
                ms.Position = 0;

                target = ser.ReadObject(ms) as T;
            }
        }
        catch (Exception)
        {
            throw;
        }
        return target;
    }

    public bool CheckSaveUnique( GameDataValue g )
    {
        // Same-product test used to filter save listings; it compares the stored product name with
        // the running application's name.
        return g.datas.productName == UnityEngine.Application.productName;
    }

    /// <summary>
    /// Entry in the slot list: the attach info and the raw image bytes for one save.
    /// </summary>
    public class SaveLoadAttach
    {
        public UserSavedataAttach datas;
        public byte[] image;
        public SaveLoadAttach( UserSavedataAttach d, byte[] i )
        {
            datas = d;
            image = i;
        }
    }
}

/// <summary>
/// Values are stored as "&lt;type full name&gt;!&lt;value text&gt;": true becomes
/// "System.Boolean!True" and 3 becomes "System.Int32!3". Bool, int, float and double parse back to
/// their types; any other type comes back as a string.
/// </summary>
[System.Runtime.Serialization.DataContract]
public class DataFlagSet
{
    /// <summary>
    /// Only data is a DataMember; the separator field is not.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public Dictionary<string, string> data;

    private char token = '!';
    public DataFlagSet()
    {
        data = new Dictionary<string, string>();
    }

    /// <summary>
    /// Copies every entry into a new dictionary; d must not be null.
    /// </summary>
    public DataFlagSet( DataFlagSet d )
    {
        data = new Dictionary<string, string>();
        foreach(KeyValuePair<string,string> kp in d.data )
        {
            data.Add(kp.Key, kp.Value);
        }
    }

    /// <summary>
    /// 配列アクセス用(Object返し)
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public object this[string name]
    {
        // The getter throws KeyNotFoundException for a missing key; GetValue returns a fallback
        // instead.
        get { return ToObjectValues(data[name]); }
        set { SetValues(name, value); }

    }

    /// <summary>
    /// Keys.
    /// </summary>
    /// <value>The keys.</value>
    public Dictionary<string, string>.KeyCollection Keys
    {
        get
        {
            return data.Keys;
        }
    }

    /// <summary>
    /// A null set is ignored; a key that is already present makes Add throw ArgumentException.
    /// </summary>
    public void AddFlag(DataFlagSet d)
    {
        if (d != null)
        {
            foreach (KeyValuePair<string, string> kp in d.data)
            {
                data.Add(kp.Key, kp.Value);
            }
        }
    }

    /// <summary>
    /// The cast unboxes, so T must match the stored type exactly: a stored Int32 read as long
    /// throws InvalidCastException. A missing key returns the given fallback.
    /// </summary>
    public T GetValue<T>(string name, T value)
    {
        if (data.ContainsKey(name))
        {
            return (T)ToObjectValues( data[name] );
        }
        return value;
    }

    public bool ContainsKey(string str)
    {
        return data.ContainsKey(str);
    }

    /// <summary>
    /// Sets the value only when the name already exists; it never adds a key.
    /// </summary>
    public void ContainsKeyValue(string name, object value)
    {
        if (data.ContainsKey(name))
        {
            SetValues(name, value);
        }
    }

    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        foreach (KeyValuePair<string, string> kp in data)
        {
            values.Add(kp.Key, ToObjectValues( kp.Value ) );
        }
        return values;
    }

    /// <summary>
    /// The target must not already hold any of these keys, or Add throws.
    /// </summary>
    public void ToObjectCopy( Dictionary<string,object> target )
    {
        foreach (KeyValuePair<string, string> kp in data)
        {
            target.Add(kp.Key, ToObjectValues(kp.Value));
        }
    }

    private void SetValues( string name, object value )
    {
        // The value must not be null, because GetType is called on it.
        data[name] = string.Format("{0}{1}{2}", value.GetType(), token, value);
    }

    private object ToObjectValues( string str )
    {
        // Splits at the first '!' only, so a value containing '!' stays whole; a string with no
        // '!' makes index 1 throw.
        string[] typeAndValue = str.Split( token, 2 );
        switch (typeAndValue[0])
        {
            case "System.Boolean":
                return bool.Parse(typeAndValue[1]);
            case "System.Int32":
                return int.Parse( typeAndValue[1] );
            case "System.Single":
                return float.Parse( typeAndValue[1] );
            case "System.Double":
                return double.Parse( typeAndValue[1] );

        }
        return typeAndValue[1];
    }
}

/// <summary>
/// Generic holder for one data object; the constructor starts it with a fresh default T.
/// </summary>
public class GameDatasDataBase<T> where T: class,IGameDatasDataBase, new()
{
    public T datas;

    public GameDatasDataBase()
    {
        SetInstance();
    }

    /// <summary>
    /// ダミー
    /// </summary>
    public void SetInstance()
    {
        datas = new T();
    }

    /// <summary>
    /// データロード.
    /// </summary>
    public void LoadData( string name )
    {
        // Replaces the datas object, and read errors propagate (GameDatasInit catches them);
        // OnLoadDataEnd runs after each successful read.
        datas = BinaryLoad.LoadFromBinaryFileZip<T>(name);
        datas.OnLoadDataEnd();
        Debug.Log("loadData(" + name + ")= " + datas);
    }
    
    /// <summary>
    /// セーブ処理.
    /// </summary>
    /// <param name="name">Name.</param>
    public void SaveData( string name )
    {
		SaveData(name,false);
	}
	
    /// <summary>
    /// セーブ処理.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="d">If set to <c>true</c> d.</param>
	public void SaveData( string name, bool d )
	{
		// The write is the same whichever value of d is passed.
		BinaryLoad.SaveToBinaryFileZip<T>(datas, name);

		Debug.Log( "saveData(" + name + ")= " + datas );
	}
}

/// <summary>
/// フラグ保存処理.
/// </summary>
[System.Runtime.Serialization.DataContract]
public class GameDatasValues : IGameDatasDataBase
{
    /// <summary>
    /// The section that Stor snapshots and Restor replaces.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public GameDatasValuesData datas;

    // Stor領域（CloneObjectは遅いので使わない）
    [System.Runtime.Serialization.DataMember]
    public byte[] backup;

    /// <summary>
    /// Thumbnail bytes saved with the slot; saveUserDatas fills them from a JPEG encoding.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public byte[] image;

    [System.Runtime.Serialization.DataMember]
    public UserSavedataAttach attache;

    /// <summary>
    /// Set together with eqCode by SetSeriale.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public string gameSeriale;
    [System.Runtime.Serialization.DataMember]
    public string eqCode;
    [System.Runtime.Serialization.DataMember]
    public string productName;

    [System.Runtime.Serialization.DataContract]
    public class GameDatasValuesData
    {
        [System.Runtime.Serialization.DataMember]
        public UserDataSet userDataSet;
        [System.Runtime.Serialization.DataMember]
        public CoreSystem.RootManagers.RootManagerSaveSet rootManagerSaveSet;

        /// <summary>
        /// AVGシステムデータ
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public CoreSystem.AdvSystem.AdvDataControlUser advDataControlUser;

        /// <summary>
        /// CHか選択肢をクリアしているかのフラグを保存
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DataFlagSet savedViewData;

        public GameDatasValuesData()
        {
            rootManagerSaveSet = new CoreSystem.RootManagers.RootManagerSaveSet();
            advDataControlUser = new CoreSystem.AdvSystem.AdvDataControlUser();
            userDataSet = new UserDataSet();
            savedViewData = new DataFlagSet();
        }

    }

    /// <summary>
    /// These read through datas, so after Restor they return the new object's sections.
    /// </summary>
    public UserDataSet userDataSet
    {
        get { return datas.userDataSet; }
    }

    public CoreSystem.RootManagers.RootManagerSaveSet rootManagerSaveSet
    {
        get { return datas.rootManagerSaveSet; }
    }

    public CoreSystem.AdvSystem.AdvDataControlUser advDataControlUser
    {
        get { return datas.advDataControlUser; }
    }
    
    public DataFlagSet savedViewData
    {
        get { return datas.savedViewData; }
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public GameDatasValues()
    {
        datas = new GameDatasValuesData();
        backup = null;
        image = null;
        attache = null;
        gameSeriale = string.Empty;
        eqCode = string.Empty;
        productName = string.Empty;
    }

    /// <summary>
    /// ロード後にバイナリファイル作成時に減った部分を再初期化するために使います
    /// </summary>
    public void OnLoadDataEnd()
    {

    }

    public object OnTestOutPut()
    {
        return this;
    }

    public void SetSeriale(string s, string n)
    {
        gameSeriale = s;
        eqCode = n;
    }

    public void SetAttache(UserSavedataAttach c)
    {
        // Stored as a copy, so later changes to the caller's object do not alter the saved attach.
        attache = new UserSavedataAttach(c);
    }
    public UserSavedataAttach GetAttache()
    {
        // Created on first read when none was loaded, so callers never get null.
        attache = attache ?? new UserSavedataAttach();
        Debug.Log("get =>" + attache);
        return attache;
    }
    public void Stor()
    {
        // Snapshots only the inner data, not the image, attach or product name.
        backup = BinaryLoad.ObjectToMagPack<GameDatasValuesData>(datas);
        Debug.Log("Stor= " + backup.Length);
    }

    public void Restor()
    {
        Debug.Log("Restor= " + (backup != null ? backup.Length : 0));
        // A null or empty backup leaves datas unchanged.
        if(backup != null && backup.Length > 0)
        {
            datas = BinaryLoad.MagPackToObject<GameDatasValuesData>(backup);
        }
    }
}

/// <summary>
/// フラグ保存処理.
/// </summary>
[System.Runtime.Serialization.DataContract]
public class GameDatasValuesSystem : ICloneable
{
    /// <summary>
    /// システム設定を保存.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public SystemDataSet		systemData;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public GameDatasValuesSystem()
    {
        systemData = new SystemDataSet();
    }
	
	/// <summary>
	/// Shallow copy: the clone shares the same SystemDataSet object.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
}
