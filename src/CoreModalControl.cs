/*
 * Runs a stack of modal UI windows, each a registered GameObject with a ControlBase and a
 * GraphicRaycaster, and routes clicks, cancel and key input to the one active window. Awake
 * registers the windows already in the scene. LoadSceneTimeOut then loads extra scenes, waits for
 * registration, calls OnAddModal and queues the start window. Open, close, reopen and switch
 * requests are not run at once: each is queued as a coroutine in _modalCue. ModalUpdater starts at
 * most one of them per frame, and only in Standby; every step ends with SetStandby, so steps run
 * one at a time and in order. _modalStack holds the open windows, with the active one on top.
 * _modalButton holds the object to select when the window above closes. _LockInput enables, when
 * true, the active window's raycaster and EventSystem navigation, and Update reapplies it every
 * frame.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

/// <summary>
/// ゲーム内モーダルを制御します
/// </summary>
[AddComponentMenu("Core/CoreModalControl")]
public class CoreModalControl : MonoBehaviour  {      

    /// <summary>
    /// Standby is the only state in which ModalUpdater starts a queued step. Update also handles
    /// right-click, Cancel and per-window key input only in Standby.
    /// </summary>
    public enum State
    {
        Start,      // 初期起動
        Setting,    // 初期データ読み込み中
        Standby,    // 入力待ち     
        modeling,   // モーダル制御中 
        Open,       // モーダル開放中
        Close,      // モーダル閉锁中
        OpenClose,  // モーダル開閉中        
        Execute     // モーダル処理中
    }

    //モーダル状態
    private State _State;
    /// <summary>
    /// Read-only. The state is changed by Awake, LoadSceneTimeOut, the queued steps and SetStandby.
    /// </summary>
    public State ModalState {
        get{return _State;}
    }


    //インスタンス
    static CoreModalControl _instance = null;

    #region EventSystem
    //イベントシステム
    [SerializeField]
    private EventSystem _EventSystemTarget;

    /// <summary>
    /// Must be set in the inspector, because Awake and Update write sendNavigationEvents on it and
    /// the selection helpers read and write its selection.
    /// </summary>
    public EventSystem EventSystemTarget {
        get{return _EventSystemTarget;}
    }
    #endregion

    //グラフィックレイキャスター
    private GraphicRaycaster _graphicRaycaster;

    /// <summary>
    /// NonSerialized keeps this list out of the inspector and scene data, so it starts empty on
    /// every load.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> destroyPrefab = new List<GameObject>();

    #region List NowModals
    //モーダルリスト
    private HashSet<GameObject> _controlList = new HashSet<GameObject>();

    //リストをビューする
    public GameObject[] controlList {
        // Returns a copy, so changing the array does not change registration. HashSet order is
        // unspecified.
        get{return _controlList.ToArray();}
    }

    //モーダル履歴
    private Stack<GameObject> _modalStack = new Stack<GameObject>();

    //モーダルスタック
    public GameObject[] modalStack {
        // Stack.ToArray lists the top first, so index 0 is the most recently opened window.
        get{return _modalStack.ToArray();}
    }

    //モーダルボタン 次モーダルへの移行ボタン
    private Stack<GameObject> _modalButton  = new Stack<GameObject>();

    /// <summary>
    /// Gets one push per opened window, in step with _modalStack. The copy lists the latest push
    /// first.
    /// </summary>
    public GameObject[] modalButton {
        get{return _modalButton.ToArray();}
    }
    #endregion

    #region CueModals
    //キュー
    public class CueModals{
        public String id;
        public GameObject obj;
        /// <summary>
        /// Creating the iterator captures its arguments at enqueue time, but its body runs only
        /// when ModalUpdater starts it. Values read inside the body, such as backupSelectTarget,
        /// are therefore read later.
        /// </summary>
        public IEnumerator action;

        /// <summary>
        /// A null or empty id is replaced by a new GUID string, so every entry gets an id. This
        /// class always passes String.Empty.
        /// </summary>
        public CueModals(GameObject obj, IEnumerator action, String id){
            this.obj = obj;
            this.action = action;
            if (string.IsNullOrEmpty(id)){
                this.id = System.Guid.NewGuid().ToString();
            } else {
                this.id = id;
            }
        }
    }

    //モーダルキューリスト
    private Queue<CueModals> _modalCue  = new Queue<CueModals>();
    /// <summary>
    /// Copy in dequeue order: the next step to run comes first.
    /// </summary>
    public CueModals[] modalCue {
        get{return _modalCue.ToArray();}
    }
    #endregion
    /// <summary>
    /// Set in Awake. It is null before any Awake runs, and if several instances exist the last one
    /// to wake wins.
    /// </summary>
    public static CoreModalControl Instance {
        get {
            return _instance;
        }
    }

    #region インプットのロック制御
    /// <summary>
    /// Copied into _LockInput in Awake. True means the active window starts with pointer and
    /// navigation input enabled.
    /// </summary>
    public bool startLockInput   = true;
    /// <summary>
    /// Passed back into SetFocusActive every frame, and overwritten by the ControlBase.focusActive
    /// of each window that opens or reopens.
    /// </summary>
    public bool focusActive      = true;
    /// <summary>
    /// Only stored and returned through SetMasterLock and GetMasterLock here.
    /// </summary>
    private bool _masterLockInput = false;
    /// <summary>
    /// When true, the active raycaster and EventSystem navigation are enabled. Update also handles
    /// right-click, Cancel and keys only while it is true.
    /// </summary>
    private bool _LockInput = false;
    /// <summary>
    /// A one-shot flag: the next SetLock(true), in any of its three forms, is ignored and clears
    /// the flag.
    /// </summary>
    private bool _UnLockInputCancel = false;

    public bool isLockInput {
        get{return _LockInput;}
    }

    public static GameObject prevSelectTarget {get;set;}    

    private static int _waitForSecondsCounter = 0; //System Count
    //待ち時間
    public static int WaitForSecondsCounter {
        // Static, so the counter is shared across instances and scene loads.
        get {return _waitForSecondsCounter;}
        // Negative values are clamped, for example -3 becomes 0. Update also resets the counter to
        // 0 on any input.
        set {_waitForSecondsCounter = (value < 0) ? 0 : value;}
    }

    public static void ResetWaitForSecondsCounter(){
        _waitForSecondsCounter = 0;
    }

    #endregion

    #region Select関係

    //バックアップの選択モーダル
    public GameObject backupSelectTarget {
        get {return CoreSystem.coreExpanderEventBase.backupSelectTarget;}
    }

    /// <summary>
    /// A pending selection. The next SetFocusActive call, which Update makes every frame, moves it
    /// into backupSelectTarget and clears it.
    /// </summary>
    public static GameObject StackSelectTarget = null;
    /// <summary>
    /// While true, SetFocusActive reselects the backup target even when the current selection is
    /// valid.
    /// </summary>
    static bool focusActiveSelect = false;
    public static void SetfocusActiveSelect(){
        focusActiveSelect = true;
    }
    /// <summary>
    /// GameObject.Find only finds active objects. A name it cannot find changes nothing.
    /// </summary>
    public static void SetfocusActiveSelect(string objectName){
        GameObject target = GameObject.Find(objectName);
        if (target != null){SetfocusActiveSelect(target);}
    }
    public static void SetfocusActiveSelect(GameObject g){
        StackSelectTarget = g;
    }
    /// <summary>
    /// True when the EventSystem's current selection is the GameObject of one of the entries. An
    /// empty array gives false.
    /// </summary>
    public static bool IsCheckSelect(Selectable[] selectables){
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        foreach(Selectable selectable in selectables){
            if (selected == selectable.gameObject){return true;}
        }
        return false;
    }

    #endregion
    public static bool IsTouch {
        get{return Input.touchCount > 0;}
    }

    #region ScreenSize

    /// < シーン中のCanvasScalerめっせーじモード指定 >
    private void SetCanvasScaler()
    {
        // シーン中の全てのCanvasScalerコンポーネントを取得
        var scalers = GameObject.FindObjectsOfType<CanvasScaler>();

        // CanvasScalerの設定を変更する
        foreach (var scaler in scalers)
        {
            // UI Scale Modeを設定する。
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

            // Reference Resolution に画面サイズを設定する。
            scaler.referenceResolution = m_ScreenSize;

            // Screen Match Modeを設定する。
            scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        }
    }

    /// <summary>
    /// The reference resolution SetCanvasScaler gives every CanvasScaler, together with
    /// ScaleWithScreenSize and Expand matching.
    /// </summary>
    [SerializeField]
    Vector2 m_ScreenSize = new Vector2(1280, 720);
    #endregion

    //モーダル制御
    void Awake(){
        AssetLoad.GetAssetBundleFiles();
        _State = State.Start;
        Debug.Log("--------------------->State.Start");

        // Set before the prefabs are instantiated below. Unity runs their Awake inside
        // Instantiate, so they can already reach Instance.
        _instance = this;

        GameDatas.GetInstance();
        _graphicRaycaster = null;
        _LockInput = startLockInput;
        _modalStack.Clear();

        //default
        GameObject dialogPrefab = (GameObject)Resources.Load("DefaultDialogPrefab");
        // Named Dialog so that GetModal<DialogControl>("Dialog") in OnApplicationQuit can find it
        // once it is registered.
        GameObject dialog = Instantiate(dialogPrefab);
        dialog.name = "Dialog";

        //デフォルトコントロール
        ControlBase[] controls = GameObject.FindObjectsOfType<ControlBase>(); 
        // Registers every active ControlBase found. Each one must also carry a GraphicRaycaster,
        // or the disable step below throws.
        _controlList.Clear();      
        foreach(ControlBase control in controls){
            control.findSelectable();
            _controlList.Add(control.gameObject);
            //事前のGraphicRaycasterを非活性にする
            GraphicRaycaster raycaster = control.GetComponent<GraphicRaycaster>();
            // Starts disabled, so no window takes pointer input until it becomes the active one
            // and Update enables its raycaster.
            raycaster.enabled = false;
        }
        //debug
        GameObject debugPrefab = null;
        // The debug canvas is created only in development builds.
        if (UnityEngine.Debug.isDebugBuild) { debugPrefab = (GameObject)Resources.Load("DebugCanvasPrefab") ;}
        if (debugPrefab != null) { 
            GameObject debugCanvas = Instantiate(debugPrefab);
            debugCanvas.name = "DebugCanvas";
        }
        // Navigation stays off until Update copies _LockInput onto it.
        EventSystemTarget.sendNavigationEvents = false;
        WaitForSecondsCounter = 0;
    }
    /// <summary>
    /// Compares names against every loaded scene, so a scene that is already loaded is not loaded
    /// again additively.
    /// </summary>
    bool ContainsScene(string sceneName){
        for(int n = 0;n < SceneManager.sceneCount;n++){
            if (SceneManager.GetSceneAt(n).name == sceneName){
                return true;
            }            
        }
        return false;
    }
    public string[] addSceneList;
    void Start()
    {
        // Waits up to five seconds of real time for the windows in the loaded scenes to be
        // registered.
        StartCoroutine(LoadSceneTimeOut(5.0f));
    }

    IEnumerator LoadSceneTimeOut(float timeout)
    {               
        _State = State.Setting;
        Debug.Log("--------------------->State.Setting");
        foreach(String sceneName in addSceneList){
            if (ContainsScene(sceneName) == false){
                // An additive load takes effect on the next frame. Yielding once per scene lets it
                // land before the next load and before the controls are collected.
                SceneManager.LoadScene(sceneName,LoadSceneMode.Additive);
                yield return null;
            }
        }

        // realtimeSinceStartup is not affected by Time.timeScale, so a paused game still times
        // out.
        float waitEnd = Time.realtimeSinceStartup + timeout;
        // A snapshot taken once: controls created after this point are not waited for.
        ControlBase[] controls = GameObject.FindObjectsOfType<ControlBase>();
        // Waits up to the timeout for every enabled ControlBase to be registered in _controlList.
        // Setting waitEnd to 0 ends the wait early.
        while (Time.realtimeSinceStartup < waitEnd)
        {
            bool allAdded = true;
            foreach(ControlBase control in controls){
                if (control.enabled && (_controlList.Contains(control.gameObject) == false)){
                    allAdded = false;
                }
            }
            waitEnd = (allAdded) ? 0 : waitEnd;
            yield return null;
        }


        // OnAddModal is called on every registered window, including those added earlier through
        // addModal.
        foreach(GameObject modal in _controlList){
            ControlBase control = modal.GetComponent<ControlBase>(); 
            control.OnAddModal();
        }
        Debug.Log("OnAddModal.call= " + _controlList.Count);   

        //初期モーダルを実行する
        if (!string.IsNullOrEmpty(startGameObject)){
            Debug.Log("activeModal= " + startGameObject);
            // This only queues the opening. The step cannot start until the state becomes Standby
            // below. An unregistered name gives null, which activeModal ignores.
            activeModal(startGameObject);
        }

        _State = State.Standby;
        Debug.Log("--------------------->State.Stanby");

    }

    /// <summary>
    /// Example: with the queue [close B, reopen A], one frame starts close B and the state becomes
    /// Close. Nothing is dequeued until B's OnClose ends and SetStandby runs. A later frame then
    /// starts reopen A.
    /// </summary>
    public void ModalUpdater(){

        if ((_modalCue.Count > 0) && (_State == State.Standby) ){
            StartCoroutine(_modalCue.Dequeue().action);
        }
    }

    /// <summary>
    /// Scans every active component and keeps those that cast to T, in FindObjectsOfType order. If
    /// none match, the result is an empty array.
    /// </summary>
    public T[] FindObjectOfInterfaces<T>() where T : class
    {
        var objects = new List<T>();
        Component[] coms = FindObjectsOfType<Component>(); 

        foreach (Component com in coms) {
            T t = com as T;

            if (t != null) {
                objects.Add(t);
            }
        }

        T[] array = new T[objects.Count];
        int index = 0;
        foreach (T obj in objects) {
            array[index] = obj;
            index++;
        }

        return array;
    }

    //PointerEventDataを作成
    public static PointerEventData GetPointerEventData(){
        // -1 matches no case below, so the button keeps PointerEventData's default.
        return GetPointerEventData(-1);
    }

    //PointerEventDataを作成
    public static PointerEventData GetPointerEventData(int n){
        // n values 0, 1 and 2 map to left, right and middle. Any other value leaves the button
        // unset.
        PointerEventData pointData = new PointerEventData(EventSystem.current);
        switch(n){
            case 0:
                pointData.button = PointerEventData.InputButton.Left;
                break;
            case 1:
                pointData.button = PointerEventData.InputButton.Right;
                break;
            case 2:
                pointData.button = PointerEventData.InputButton.Middle;
                break;
        }
        return pointData;
    }
    public static PointerEventData GetPointerEventDataLeft(){
        PointerEventData pointData = new PointerEventData(EventSystem.current);
        pointData.button = PointerEventData.InputButton.Left;
        return pointData;
    }

    /// <summary>
    /// Instance forms of the static helpers. Their bool results are discarded.
    /// </summary>
    public void ExecuteClick(GameObject o){
        ExecuteEventClick(o);
    }
    public void ExecuteEnter(GameObject o){
        ExecuteEventEnter(o);
    }    
    public void EventSubmit(GameObject o){
        ExecuteEventSubmit(o);
    }

    //指定イベントを実行
    public static bool ExecuteEventClick(string s){
        // An unfound name gives null, so the result is false.
        return ExecuteEventClick(GameObject.Find(s),0);
    }
    public static bool ExecuteEventClick(string s, int n){
        return ExecuteEventClick(GameObject.Find(s),n);
    }
    public static bool ExecuteEventClick(GameObject s){
        return ExecuteEventClick(s,0);
    }
    /// <summary>
    /// True only when a pointer-click handler on g itself received the event. Execute does not walk
    /// up to the parents. A null g gives false.
    /// </summary>
    public static bool ExecuteEventClick(GameObject g, int n){
        bool executed = false;
        if (g != null){
            executed = ExecuteEvents.Execute(g, GetPointerEventData(n), ExecuteEvents.pointerClickHandler);
        }        
        return executed;
    }
    public static bool ExecuteEventEnter(GameObject g){
        bool executed = false;
        if (g != null){
            executed = ExecuteEvents.Execute(g, GetPointerEventData(0), ExecuteEvents.pointerEnterHandler);
        }        
        return executed;
    }    
    public static bool ExecuteEventSubmit(GameObject g){
        bool executed = false;
        if (g != null){
            // Submit is sent with no event data.
            executed = ExecuteEvents.Execute(g, null, ExecuteEvents.submitHandler);
        }        
        return executed;
    }    
    public void SetSelectFind(string s){
        GameObject target = GameObject.Find(s);
        if(target){
            SetSelect(target);
        }
    }

   public void ClearSelect(){
        _EventSystemTarget.SetSelectedGameObject(null, null);
    }
    
    /// <summary>
    /// Null or destroyed objects are ignored. Selecting the object that is already selected is
    /// skipped.
    /// </summary>
    public void SetSelect(GameObject obj){
        if (obj){
            if (_EventSystemTarget.currentSelectedGameObject != obj){
                _EventSystemTarget.SetSelectedGameObject(obj);
            }
        }
    }

    public GameObject GetSelect(){
        return _EventSystemTarget.currentSelectedGameObject;
    }
    public bool GetSelect(GameObject g){
        return _EventSystemTarget.currentSelectedGameObject == g;
    }
    public GameObject SelectedGameObject {
        get {
            return _EventSystemTarget.currentSelectedGameObject;
        }
    }

    /// <summary>
    /// Example: SetfocusActiveSelect(g) sets StackSelectTarget. On the next frame this call copies
    /// g into backupSelectTarget and sets focusActiveSelect. On the frame after, because
    /// focusActiveSelect is true, g is selected and the flag is cleared.
    /// </summary>
    public void SetFocusActive(bool b){
        focusActive = b;
        if (focusActive){
            if(!SelectedGameObject || !SelectedGameObject.activeSelf || focusActiveSelect){
                if(CoreSystem.coreExpanderEventBase.backupSelectTarget){
                    focusActiveSelect = false;
                    //該当が無ければバックアップ 
                    SetSelect(CoreSystem.coreExpanderEventBase.backupSelectTarget);
                }
            }
        }
        if (StackSelectTarget != null){
            //バックアップターゲットを上書きさせてしまう
            focusActiveSelect = true;
            // Overwrites the shared backup target, so later fallbacks and activeModalExec pushes
            // use it.
            CoreSystem.coreExpanderEventBase.backupSelectTarget = StackSelectTarget;
            StackSelectTarget = null;
        }
    }

    /// <summary>
    /// 控えたボタンを一旦解除する
    /// </summary>
    public void ResetFocus()
    {
        SetSelect(null);
    }    

    #region 終了
    /// <summary>
    /// When DialogControl.Quiting is true, system data is saved and the quit proceeds. Otherwise
    /// the Dialog window's quitDialog is called and the quit is cancelled.
    /// </summary>
    void OnApplicationQuit() {
        if (DialogControl.Quiting){
            GameDatas.Instance.SaveSystemDatas();
            Application.Quit();
        } else {
            DialogControl dc = GetModal<DialogControl>("Dialog");
            if (dc != null) {
                dc.quitDialog();
            }
            Application.CancelQuit();
        }
    }        
    #endregion

    //レンダー定義ループ
    void Update(){
        //現在表示モードチェック
        GameDatas.FullScreenCheck();

        // Run every frame, so a lost or inactive selection falls back to the backup target.
        SetFocusActive(focusActive);

        //システム終了
        if (Input.GetButtonDown("Quit")){
            Application.Quit();
        }

        //モーダル処理
        ModalUpdater();

        // Any key press, downward scroll (a negative axis value) or any touch counts as a click
        // for the active window and resets the wait counter.
        if(Input.anyKeyDown || Input.GetAxisRaw("Mouse ScrollWheel") < 0.0d || IsTouch){
            callClick();
            if (_waitForSecondsCounter != 0){_waitForSecondsCounter = 0;}
        }

        //強制ロック
        if (_graphicRaycaster){
            // Reapplied every frame so the raycaster and navigation follow _LockInput, whatever
            // else has changed them.
            _graphicRaycaster.enabled = _LockInput;
        }
        EventSystemTarget.sendNavigationEvents = _LockInput;  

        //右クリック、ESCでの処理 
        if (_LockInput && (_State == State.Standby)){
            // Right-click and Cancel are handled only while the application has focus.
            if (_hasFocus){
                //右クリック
                if (!Input.GetMouseButton(0) && Input.GetMouseButtonDown(1) && !Input.GetMouseButton(2)){
                    // A right button pressed this frame counts only while left and middle are not
                    // held.
                    callRightClick();
                //キャンセル（入力欄選択中は除く）
                } else if (Input.GetButtonDown("Cancel") && !Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2)
                    && (EventSystem.current.currentSelectedGameObject == null || EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() == null)){
                    // Cancel is routed to the same right-click handler.
                    callRightClick();
                } else {
                    //キー入力判定
                    callKeyUpdate();
                }
            }
        }

    }
    
    void LateUpdate(){
    }

    void FixedUpdate() {
    }
    /// <summary>
    /// 起動中判定
    /// </summary>
    /// <param name="focusStatus"></param>    
    bool _hasFocus = true;
    /// <summary>
    /// Unity calls this when the application gains or loses focus.
    /// </summary>
    void OnApplicationFocus(bool focusStatus) {
        _hasFocus = focusStatus ;
    }
    #region Lock
    //グラレイを設定する
    public void setGraphicRaycaster(GameObject obj){
        // A null object, or one without a GraphicRaycaster, keeps the previous raycaster as the
        // one to drive.
        if(obj){
            GraphicRaycaster g = obj.GetComponent<GraphicRaycaster>();
            if(g){
                _graphicRaycaster = g;
            }
        }
    }

    //グラレイを設定する
    public void SetLock(bool b){

        //ロックキャンセルードで、かつ設定がロックの場合は、処理を省く
        if (_UnLockInputCancel && b){
            _UnLockInputCancel = false;
            return ;
        }

        // Example: SetUnLockInputCancel() is followed by SetLock(true), which is ignored and
        // clears the flag. A second SetLock(true) then applies.
        _LockInput = b;

        if (_graphicRaycaster){
            _graphicRaycaster.enabled = _LockInput;
        }
        EventSystemTarget.sendNavigationEvents = _LockInput;
    }

    //グラレイを設定する
    public void SetLock(bool b, GameObject obj){

        //ロックキャンセルードで、かつ設定がロックの場合は、処理を省く
        if (_UnLockInputCancel && b){
            _UnLockInputCancel = false;
            return ;
        }

        // The early return above also skips the selection, which the check inside SetLock alone
        // would not do.
        SetLock(b);
        if (obj != null){
            SetSelect(obj);
        }
    }
    public void setLock(bool b, string str){
        //ロックキャンセルードで、かつ設定がロックの場合は、処理を省く
        if (_UnLockInputCancel && b){
            _UnLockInputCancel = false;
            return ;
        }

        SetLock(b);
        if (str != null && !string.IsNullOrEmpty(str)){
            // Selection by name runs only after the lock is applied. A null or empty name leaves
            // the selection unchanged.
            SetSelectFind(str);
        }
    }

    //グラレイ状態を返す
    public bool GetLock() {
        return _LockInput;
    }

    public void SetMasterLock(bool b){
        // Stored only. Nothing in this class reads it except GetMasterLock.
        _masterLockInput = b;
    }
    public bool GetMasterLock() {
        return (_masterLockInput);
    }


    /// <summary>
    ///  ロックキャンセルを設定
    /// </summary>
    public void SetUnLockInputCancel() {
        // Affects only the next SetLock(true).
        _UnLockInputCancel = true;
    }
    #endregion 

    //開始GameObject文字列
    public string startGameObject;
    //アクティブオブジェクト
    public GameObject avtiveGameObject;

    //モーダルのアクティブ判定
    public bool IsActive(GameObject obj){
        // Compares references. Both being null counts as active.
        return (avtiveGameObject == obj);
    }
    public bool IsActive(string str){
        // Looks up the first registered window with that name. An unregistered name gives false
        // even if an active window has that name.
        GameObject g = _controlList.FirstOrDefault(a =>a.name == str);
        if (g != null){
            // Compares by name; false when no window is active.
            return (avtiveGameObject != null && avtiveGameObject.name == g.name);
        }
        return false;
    }


    //モーダル開始
    public void activeModal( GameObject obj){
        activeModal(obj, null);
    }
    public void activeModal(string s){
        // Names are resolved among registered windows. An unknown name gives null, which is then
        // ignored.
        activeModal(GetModal(s),null);
    }
    public void activeModal(string s, GameObject o){
        activeModal(GetModal(s),o);
    }
    public void activeModal(string s, string o){
        activeModal(GetModal(s),GetModal(o));
    }
    //モーダル開始
    public void activeModal(GameObject obj, GameObject robj){

        // Any queued entry for this window blocks a new open, including a pending close or reopen.
        if (_modalCue.Any(a => a.obj == obj)){
            return;
        }

        if (_controlList.Contains(obj)){
            // Input is switched off at once, before the queued step runs. Unregistered objects
            // change nothing at all.
            SetLock(false);

            //キュー登録
            _modalCue.Enqueue(new CueModals(obj, activeModalExec(obj,robj),String.Empty));
            Debug.Log("activeModal.add= " + obj.name + "/" + robj +"= "+ _modalCue.Count);    
        }        
    }

    //モーダル開始
    IEnumerator activeModalExec( GameObject obj, GameObject robj){

        // The state leaves Standby at once, so no other queued step starts during the wait; waiting
        // one frame lets the current Update finish before the window opens.
        _State = State.Open;
        yield return null;

        GameDatas.isLoaded = false;

        Debug.Log("activeModal.start= " + _modalStack.Count);

        // The object pushed here is what reactiveModalExec selects in the window below when this
        // window closes. The backup target is read when the step runs, not when it was queued.
        if (robj != null){
            _modalButton.Push(robj);
        } else {
            _modalButton.Push(CoreSystem.coreExpanderEventBase.backupSelectTarget);
        }
        // Pushing and activating in one statement keeps the stack top equal to the active window.
        _modalStack.Push(avtiveGameObject = obj);

        setGraphicRaycaster(avtiveGameObject);
        focusActive = avtiveGameObject.GetComponent<ControlBase>().focusActive;

        // The state stays Open until the window's OnOpen coroutine finishes, so the next queued
        // step waits for it.
        yield return StartCoroutine(obj.GetComponent<ControlBase>().OnOpen());

        SetStandby();
    }

    //モーダル終了 指定なしは現在のモーダル 再開はできない
    public void restorModalEvent(System.Action ac){
        // With null, every open window is closed, and then the action runs as the last queued
        // step.
        restorModal(null, ac);
    }
    public void restorModalGoScene(string sceneName){
        restorModal(null, new System.Action( () => {
				// A non-additive load replaces all loaded scenes once every window has closed.
				UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
			})
		);
    }
    //モーダル終了 指定なしは現在のモーダル 再開はできない
    public void restorModal() {
        restorModal(avtiveGameObject);
    }
    //モーダル終了 指定なしは現在のモーダル 再開はできない
    public void restorModal(string s) {
        // A name that Find does not resolve gives null, which restorModal treats as closing every
        // window.
        GameObject obj = GameObject.Find(s);
        restorModal(obj);
    }
    //モーダル終了 指定なしは現在のモーダル 再開はできない
    public void restorModal(GameObject obj){
        restorModal(obj, null);
    }
    
    //モーダル終了 指定なしは現在のモーダル
    public void restorModal(GameObject obj, bool b){
        //無制限解除キャンセルの設定を出さない
        if (b){
            // The next SetLock(true) after this call is ignored.
            SetUnLockInputCancel();
        }
        restorModal(obj, null);
    }

    //モーダル終了 指定なしは現在のモーダル
	public void restorModal(GameObject obj, System.Action ac){

        // Example: with the stack A, B, C (C on top) and the buttons a0, b0, c0, restorModal(B)
        // queues close C and drops c0. It then queues close B and reopen A with b0, and stops. The
        // stack is left as A with a0.
        Debug.Log("restorModal= " + obj + "/" + ac);

        SetLock(false);

        // Acts only for a window that is both registered and open, or for null, which pops every
        // window.
        if ((_controlList.Contains(obj) && _modalStack.Contains(obj)) || (obj == null)){

            while(_modalStack.Count > 0){
                //close実行
                GameObject closeModal = _modalStack.Pop();
                _modalCue.Enqueue(new CueModals(closeModal, restorModalExec(closeModal),String.Empty));

                //モーダル存在
                if ((_modalStack.Count > 0) && (closeModal == obj)){
                    //open実行
                    _modalCue.Enqueue(new CueModals(_modalStack.Peek(), reactiveModalExec(_modalStack.Peek(),_modalButton.Pop()),String.Empty));
                    Debug.Log("restorModal.add= " + _modalStack.Count);    
                    break;
                }
                // Drops the button that belongs to the popped window, so both stacks keep the same
                // depth.
                _modalButton.Pop();
            }
            
            //最終判定
            if (_modalStack.Count == 0){
                // The history is cleared now, while the queued close steps still have to run. Each
                // close restores the active window to null afterwards.
                resetModal();
                if (ac != null){
                    // Queued after the closes, so the action runs only after the last OnClose has
                    // finished.
                    _modalCue.Enqueue(new CueModals(null, NodeActionExec(ac),String.Empty));
                }
            }
            Debug.Log("_modalCue.total= " + _modalCue.Count);    

        }
    }

    //３DNode連携用
    IEnumerator LoadSceneExec(string scene)
    {

        Debug.Log("restorModalExec.LoadScene= " + _modalStack.Count);

        SceneManager.LoadScene(scene);

        Debug.Log("restorModalExec.end");

        // Nothing yields before yield break, so the whole body runs inside StartCoroutine and
        // Standby returns in the same frame.
        SetStandby();
        yield break;
    }

    //３DNode連携用
    IEnumerator NodeActionExec(System.Action ac)
    {

        Debug.Log("restorModalEvent.NodeActionExec= " + _modalStack.Count);

        // Like the scene step, this runs within the StartCoroutine call itself.
        ac.Invoke();

        Debug.Log("restorModalEvent.end");

        SetStandby();
        yield break;
    }

    //モーダル終了
    IEnumerator restorModalExec( GameObject obj){

        Debug.Log("restorModalExec.start= " + obj.name);

        // Close keeps the queue waiting until OnClose has finished.
        _State = State.Close;

        // The closing window becomes the active one while it closes, so clicks and keys during the
        // close go to it; the one active before it is set back afterwards.
        GameObject prev = avtiveGameObject;
        avtiveGameObject = obj;

        SetLock(false);

        // A destroyed or null window skips OnClose but still restores the previous active window.
        if (avtiveGameObject) {
            yield return StartCoroutine(avtiveGameObject.GetComponent<ControlBase>().OnClose());
        }
        avtiveGameObject = prev;

        Debug.Log("restorModalExec.end");

        SetStandby();
    }

    //現モーダルへ
    IEnumerator reactiveModalExec(GameObject obj, GameObject robj){

        Debug.Log("reactiveModalExec.start= " + obj.name + "/" + robj + "= " + _modalStack.Count);

        _State = State.Open;

        // restorModal already popped the windows above, so obj is the stack top again.
        avtiveGameObject = obj;
        setGraphicRaycaster(avtiveGameObject);
        focusActive = avtiveGameObject.GetComponent<ControlBase>().focusActive;

        yield return StartCoroutine(avtiveGameObject.GetComponent<ControlBase>().OnOpen());

        // Selected only after OnOpen has finished, so the window's own selection on open is
        // overridden by the saved button.
        if (robj != null){
            //床揃えで書き換え
            SetSelect(robj);
        }

        Debug.Log("reactiveModalExec.end= " + avtiveGameObject.name + " =" + _modalStack.Count);

        SetStandby();

    }

    //モーダル入れ替え
    public void switchModal(string s){
        // Find finds any active object by name. One that is not registered makes switchModal do
        // nothing.
        GameObject modal = GameObject.Find(s);
        switchModal(modal, null);
    }

    //モーダル入れ替え
    public void switchModal(GameObject obj, GameObject robj){
        // Requires at least one open window: Pop on an empty stack throws
        // InvalidOperationException. Example: with the stack A, B, switching to C queues close B,
        // reopen A with b0 and open C, leaving A, C.
        if (_controlList.Contains(obj)){
            //close実行
            GameObject closeModal = _modalStack.Pop();
            _modalCue.Enqueue(new CueModals(closeModal, restorModalExec(closeModal),String.Empty));
            //open実行
            GameObject button = _modalButton.Pop();
            // The reopen step is queued only when a window remains beneath the one being closed.
            if (_modalStack.Count > 0){
                _modalCue.Enqueue(new CueModals(_modalStack.Peek(), reactiveModalExec(_modalStack.Peek(), button),String.Empty));
            }
            //activemodal呼び出し
            _modalCue.Enqueue(new CueModals(obj, activeModalExec(obj,robj),String.Empty));
        }
    }

    public void SetStandby(){
        // Every queued step ends here, which lets ModalUpdater start the next one.
        _State = State.Standby;
        Debug.Log("SendWaitUnlocked= " + _State);

    }

    public bool IsStandby {
        get{return (_State == State.Standby);}

    }

    //モーダルヒストリリセット
    public void resetModal(){   
        // Clears the history and the active window without running any window's OnClose.
        _modalStack.Clear();
        avtiveGameObject = null;
        Debug.Log("resetModal= " + _modalStack.Count);

    }

    //モーダル追加
    public void addModal(GameObject obj){
        // Duplicates are ignored. The object must carry both a GraphicRaycaster and a ControlBase,
        // or the calls below throw.
        if (_controlList.Contains(obj) == false){
            _controlList.Add(obj);
            //事前のGraphicRaycasterを非活性にする
            GraphicRaycaster gr = obj.GetComponent<GraphicRaycaster>();
            gr.enabled = false;
            //setting
            ControlBase control = obj.GetComponent<ControlBase>();            
            control.OnAddModal();            
        }
    }
    //モーダル削除
    public void delModal(GameObject obj){
        if (_controlList.Contains(obj)){
            // Removes registration only. A window that is still on _modalStack stays there.
            _controlList.Remove(obj);
            Debug.Log("addModal(" + obj +")= " + _controlList.Count);
        }
    }

    //モーダルを取得
    public GameObject GetModal(string str){
        //コントローラーリストで取得
        GameObject modal = _controlList.FirstOrDefault(a => a.name.Equals(str));     
        // An exact, case-sensitive name match. If names repeat, the match depends on the
        // unspecified HashSet order.
        Debug.Log("GetModal= " + str + "=>" + modal);
        return modal;
    }
    public T GetModal<T>(string str){
        //コントローラーリストで取得
        GameObject modal = _controlList.FirstOrDefault(a => a.name.Equals(str));     
        // When the name is not found, the default of T is returned, which is null for reference
        // types.
        T t = default(T);
        Debug.Log("GetModal= " + str + "=>" + modal);
        if (modal != null){
            t = modal.GetComponent<T>();
        }

        return t;
    }

    //モーダルを開く
    public void callOpen(string str){
        //コントローラーリストで取得
        GameObject modal = _controlList.FirstOrDefault(a => a.name.Equals(str));     
        if (modal != null){
            // Only queues the opening through activeModal, with its duplicate and registration
            // checks.
            activeModal(modal);
            Debug.Log("callOpen= " + modal);
        }
    }

    //モーダルを閉じる
    public void callClose(string str){
    
        GameObject modal = _controlList.FirstOrDefault(a => a.name.Equals(str));     
        if (modal != null){

            // Goes through restorModal, so any windows stacked above this one are closed too.
            restorModal(modal);
            Debug.Log("callClose= " + modal);

        }

    }

    #region CallBack
    void callKeyUpdate(){
        if (avtiveGameObject){
            avtiveGameObject.GetComponent<ControlBase>().OnKeyUpdate();
        }
    }

    //右クリック＋ESC（仮）
    void callRightClick(){
        if (avtiveGameObject){
            // Reached from both a right-click and Cancel in Update.
            avtiveGameObject.GetComponent<ControlBase>().OnRightClick();
        }
        Debug.Log("callRightClick= " + _modalStack.Count);         

    }

    //何か入力（仮）
    void callClick(){
        if (avtiveGameObject){
            // Called on any key, downward scroll or touch, whatever the state.
            avtiveGameObject.GetComponent<ControlBase>().OnClick();
        }
    }

    public ControlBase GetAvtiveControl(){
        if (avtiveGameObject == null){
            return null;
        }
        // Null when no window is active.
        return avtiveGameObject.GetComponent<ControlBase>();
    }

    public void CallUpdateDrawEvent(){
        ControlBase cb = GetAvtiveControl();
        if (cb != null){
            cb.CallUpdateDrawEvent();
        }
    }

    public static void CheckPause(){
        CheckPause(string.Empty);
    }
    public static void CheckPause(string s){
    }

    #endregion
}
