/*
 * Abstract view base that runs a queue of space-separated text commands, called cues, from Update.
 * Callers fill the queue with AddCue and start it with ExecCue. The optional callback runs when a
 * stop cue or an empty queue ends the run. Each frame, ExecCueUpdate waits while m_callCounter is
 * positive or a timed wait is counting down, then dequeues cues until a built-in tag asks to
 * pause. Any other tag goes to the subclass's OnExecCue and raises m_callCounter, which the
 * subclass lowers with EndSynchronized or OnSubCounter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class ViewBaseC : ComponentsBase {
  
  public enum ViewStatus{
    StandBy,
    Processing,
    Wait
  };    
   
  /// <summary>
  /// Set to Processing when a batch starts, to Wait by the wait tags, and to StandBy when a run
  /// ends.
  /// </summary>
  private ViewBaseC.ViewStatus m_isState;
  public ViewBaseC.ViewStatus isState{ get { return m_isState; } }
  
  private Queue<string> m_cueList;
  public Queue<string> cueList
  {
    get {
      if (m_cueList == null){
        m_cueList = new Queue<string>();
      }
      return m_cueList;
    }
  }
  private bool m_isCueExec;
  public bool isCueExec { get { return m_isCueExec; } }

  /// <summary>
  /// m_waitCounter holds the seconds left when positive, or -1 for a pause only WaitReleaser or
  /// ResetCue clears; m_callCounter counts custom cues still running.
  /// </summary>
  private float m_waitCounter;
  private int m_callCounter;
  
  /// <summary>
  /// Update drives the queue only while this is true, so setting it false suspends a run without
  /// losing queued cues.
  /// </summary>
  private bool m_isStandBy = true;
  public bool isStandBy { 
    get { 
      return m_isStandBy; 
    } 
    set{ 
      m_isStandBy = value; 
    }
  }

  protected IEnumerator nowCoroutine;

  /// <summary>
  /// タグが渡ってきたらクエ登録する関数
  /// タグ、登録クエ数
  /// </summary>
  /// <param name="tag">タグ情報.</param>
  public abstract void OnExecCue(string[] tag);

  private void Awake()
  {
    
  }

  /// <summary>
  /// 初回フレーム更新メソッド
  /// </summary>
  void Start()
  {
    
  }
  /// <summary>
  /// 毎フレーム更新メソッド
  /// </summary>
  private void Update()
  {
    if(m_isCueExec&&m_isStandBy)
      ExecCueUpdate();
  }

  void FixedUpdate()
  {
    
  }

  [System.Obsolete("Update()を使ってください")]
  protected virtual void UpdateView()
  {
  }


  /// <summary>
  /// 外部から初期化コールするメソッド
  /// </summary>
  public void SetInitialize()
  {
    SetInitialize(null);
  }

/// <summary>
/// 外部から初期化オブジェクト付きでコールするメソッド
/// </summary>
/// <param name="obj">Object.</param>
  public abstract void SetInitialize(object obj);

  public abstract void DrawUpdate();
  

/// <summary>
/// クエリをいったんリセットしてｽﾄｯﾌﾟ
/// </summary>
  public void ResetCue()
  {
    Debug.Log("ViewBase.ResetCue");
    // Clears the queue and counters but leaves m_isState and callback as they are.
    cueList.Clear();
    m_isCueExec = false;
    m_waitCounter = 0;
    m_callCounter = 0;
  }
  public void AddCue(string s)
  {
    Debug.Log("ViewBase.AddCue= "+s);
    cueList.Enqueue(s);
  }

  public void AddCue(string[] str)
  {
    foreach(string s in str)
    {
      AddCue(s);
    }
  }

  public UnityEngine.Events.UnityAction callback;
  /// <summary>
  /// クエリ解析開始
  /// </summary>
  /// <param name="cb">終了時のコールバック</param>
  public void ExecCue(UnityEngine.Events.UnityAction cb)
  {
    Debug.Log("ViewBase.ExecCue= "+cb);
    callback = cb;
    // Only sets flags; no cue runs until the next Update.
    m_isCueExec = true;
  }
  public void ExecCue()
  {
    ExecCue(null);
  }
  protected List<Coroutine> CoroutineList = new List<Coroutine>();
  public void ResetCoroutineList()
  {
    // Called at the start of every batch, so coroutines added through AddCoroutineList last only
    // until the next batch begins.
    foreach(Coroutine c in CoroutineList)
    {
      StopCoroutine(c);
    }
    CoroutineList.Clear();
  }
  public void AddCoroutineList(IEnumerator c)
  {
    CoroutineList.Add( StartCoroutine( c ));
  }
  public void ExecCueStop()
  {
    // Stops every coroutine on this behaviour, completes all DOTween tweens without their
    // callbacks and empties the queue, without invoking callback.
    StopAllCoroutines();
    DG.Tweening.DOTween.CompleteAll(false);
    CoroutineList.Clear();
    ResetCue();
  }
  protected void ExecCueStopEnd()
  {
    Debug.Log("ViewBase."+gameObject.name+".ExecCueUpdate.End= "+callback);
    m_isCueExec = false;
    // The queue and flag are cleared before callback runs, so the callback can queue cues and call
    // ExecCue to start a new run.
    ResetCue();
    if(callback!=null)
      callback();
    m_isState = ViewStatus.StandBy;
  }
  public void ExecStop()
  {
    StopAllCoroutines();
  }

  /// <summary>
  /// 一行をパース
  /// </summary>
  /// <returns>タグ情報</returns>
  /// <param name="s">クエ文字列</param>
  protected string[] GetParse(string s)
  {
    // Splits on single spaces into a fixed 20-slot array, so a missing argument reads as null:
    // "wait" gives s[1] null. More than 20 words throws IndexOutOfRangeException, and repeated
    // spaces give empty entries.
    string[] strA = s.Split(' ');
    string[] dStrA = new string[20];
    for(int i=0;i<strA.Length;i++)
    {
      if(strA[i]!=null)
        dStrA[i] = strA[i].Trim();
    }
    return dStrA;
  }

  /// <summary>
  /// タグ確認
  /// </summary>
  /// <returns><c>true</c>, if check was taged, <c>false</c> otherwise.</returns>
  /// <param name="s">Strings.</param>
  /// <param name="d">D.</param>
  protected bool TagCheck(string[] s,string d)
  {
    return s[0].Equals(d);
  }




  protected int OnSubCounter()
  {
    // Returns the count before decrementing and does not stop at zero; a negative count passes the
    // > 0 check in ExecCueUpdate like zero.
    return m_callCounter--;
  }

  /// <summary>
  /// カウンター減少メソッド
  /// </summary>
  /// <returns>The synchronized.</returns>
  protected int EndSynchronized()
  {
    Debug.Log("EndSynchronized= "+ m_callCounter);
    return m_callCounter--;
  }
  
  
  /// <summary>
  /// 待機解除メソッド
  /// クエリーの待機状態を解除して進む
  /// </summary>
  public void WaitReleaser()
  {
    // Acts only while the state is Wait and a waitunlock cue has set m_isWait; it zeroes both
    // counters so the next Update moves to the following cue.
    if(m_isState == ViewStatus.Wait && m_isWait)
    {
      m_isWait         = false;
      m_waitCounter    = 0;
      m_callCounter    = 0;
    }

  }
  
  private bool m_isWait;
  private IEnumerator ExecCueUpdateLoop()
  {
    if(m_isCueExec&&m_isStandBy)
      ExecCueUpdate();

    startExecCueUpdateLoop = true;

    while(startExecCueUpdateLoop)
      {
    if(m_isCueExec&&m_isStandBy)
    {
  if(m_callCounter > 0){//アニメ中
        yield return null;
      continue;
    }
    if(m_waitCounter == -1){//ウェイト中断
        yield return null;
      continue;
    }

    if(m_waitCounter > 0){//時間待ち中
      yield return new WaitForSecondsSkip( m_waitCounter );
    }else if(cueList.Count == 0){
      ExecCueStopEnd();
        yield return null;
      continue;
    }
    Debug.Log("ViewBase."+ this.gameObject.name+".ExecCueUpdate= "+cueList.Count);

    m_isState = ViewStatus.Processing;
    ResetCoroutineList();
    m_callCounter = 0;
    m_waitCounter = 0;

    while(cueList.Count > 0){
     if( ExecTagPrimitive(cueList)){
       yield return null;
     }
    }

  }
        yield return null;
      }    
  }


  private bool startExecCueUpdateLoop;

  protected void ExecCueUpdate()
  {
    if(m_callCounter > 0){//アニメ中
      return ;
    }
    if(m_waitCounter == -1){//ウェイト中断
      return ;
    }

    // A timed wait counts down by frame time and stops at zero, and the next cue runs on the
    // following frame, so "wait 0.5" holds for at least 0.5 s plus one frame.
    if(m_waitCounter > 0){//時間待ち中
      m_waitCounter -= Time.deltaTime;
      if(m_waitCounter < 0)
        m_waitCounter = 0;
      return ;
    }
    // A run with no cues finishes and calls back on the first Update after ExecCue.
    if(cueList.Count == 0){
      ExecCueStopEnd();
      return;
    }
    Debug.Log("ViewBase."+ this.gameObject.name+".ExecCueUpdate= "+cueList.Count);

    m_isState = ViewStatus.Processing;
    // Zeroing both counters here forgets custom cues still pending from the previous batch.
    ResetCoroutineList();
    m_callCounter = 0;
    m_waitCounter = 0;
    
    // Custom tags return false, so consecutive custom cues all start in one frame: "move a", "move
    // b", "wait 1" starts both moves and sets a 1 s wait that starts counting only after
    // m_callCounter returns to zero.
    while(cueList.Count > 0){
     if( ExecTagPrimitive(cueList))
       return;
    }
    
  }
  

  
  /// <summary>
  /// 基本タグ処理
  /// </summary>
  /// <returns><c>true</c> if this instance exec tag primitive the specified s; otherwise, <c>false</c>.</returns>
  /// <param name="s">S.</param>
  protected virtual bool ExecTagPrimitive(Queue<string> cl)
  {
    string[] s = GetParse(cl.Dequeue());

    Debug.Log("ViewBase."+this.gameObject.name+".ExecCueUpdate.tag= "+s[0]);
    // stop ends the run at once, discards the cues left in the queue and calls back.
    if(s[0]=="stop")
    {
      ExecCueStopEnd();
      return true;
      
    }else if(s[0]=="wait")
    {
      // Without an argument the counter stays at the zero set when the batch started, so the wait
      // only ends the batch for one frame.
      if(!string.IsNullOrEmpty(s[1]))
        m_waitCounter = float.Parse(s[1]);
      m_isState = ViewStatus.Wait;
      Debug.Log("ViewBase.waitTime= "+m_callCounter+" time= "+m_waitCounter);
      return true;      
    }else if(s[0]=="waitunlock")
    {
      if(!string.IsNullOrEmpty(s[1]))
      {
        // "pause" sets -1, which holds the queue until WaitReleaser; a number acts like wait but
        // can also be released early.
        if(s[1] == "pause")
          m_waitCounter = -1;
        else
          m_waitCounter = float.Parse(s[1]);
      }
      m_isWait = true;
      m_isState = ViewStatus.Wait;        
      Debug.Log("ViewBase.waitTime= "+m_callCounter+" time= "+m_waitCounter);
      return true;
    }else if(s[0]=="waitTime")
    {
      // No argument check here: with s[1] null, float.Parse throws ArgumentNullException.
      m_waitCounter = float.Parse(s[1]);
      m_isState = ViewStatus.Wait;
      Debug.Log("ViewBase.waitTime= "+m_callCounter+" time= "+m_waitCounter);
      return true;
    }else if( s[0] == "Lock" )
    {
      CoreModalControl.Instance.SetLock(false);
      return true;
    }else if( s[0] == "unLock" )
    {
      CoreModalControl.Instance.setLock(true, s[1]);
      return true;

    }else{
      // Every tag not handled above goes to the subclass and counts as one running custom cue.
      OnExecCue(s);
      m_callCounter++;
      
      return false;
    }
  }
}
