/*
 * Runs a queue of text cues on top of ViewBase, using the same AddCue, ExecCue and callback flow,
 * but it does not drive itself. Update is empty, so a subclass must call UpdateCall each frame. A
 * custom tag goes to OnExecCue and holds the queue only while it keeps _callCounter raised through
 * StartSynchronized or StartCoroutineSynchronized. A second counter, _tagCounter, lets a waitTag
 * cue hold the queue until every StartTagSynchronized has been matched by EndTagSynchronized.
 * _isState is inherited from ViewBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class ViewCueBase : ViewBase{
  
    private Queue<string> _cueList;
  public Queue<string> cueList
  {
    get {
      if (_cueList == null){
        _cueList = new Queue<string>();
      }
      return _cueList;
    }
  }
  private bool _isCueExec;
  public bool isCueExec { get { return _isCueExec; } }

  /// <summary>
  /// _waitCounter holds the seconds left when positive, -1 for a pause until WaitReleaser, or -2
  /// while waiting for _tagCounter to reach zero.
  /// </summary>
  private float _waitCounter;
  private int _callCounter;
  private int _tagCounter;
  
  private bool _isStandBy = true;
  public bool isStandBy { 
    get { 
      return _isStandBy; 
    } 
    set{ 
      _isStandBy = value; 
    }
  }
  /// <summary>
  /// Subclasses can change the separator that GetParse splits each cue on.
  /// </summary>
  protected char SplitToken = ' ';
  /// <summary>
  /// タグが渡ってきたらクエ登録する関数
  /// タグ、登録クエ数
  /// </summary>
  /// <param name="tag">タグ情報.</param>
  public virtual void OnExecCue(string[] tag)
  {
  }
  private void Awake()
  {
    
  }

  /// <summary>
  /// 初回フレーム更新メソッド
  /// </summary>
  void Start()
  {
    
  }

  
  protected void UpdateCall()
  {
     // Nothing runs unless a subclass calls this method, and it does nothing until ExecCue has
     // been called and while isStandBy is false.
     if(_isCueExec&&_isStandBy)
      ExecCueUpdate();
  }

  /// <summary>
/// 毎フレーム更新メソッド
/// </summary>
  void Update(){
  }
  

  void LateUpdate(){    
  }

  void FixedUpdate()
  {
    
  }


  /// <summary>
/// クエリをいったんリセットしてｽﾄｯﾌﾟ
/// </summary>
  public void ResetCue()
  {
    Debug.Log("ViewBase.ResetCue");
    cueList.Clear();
    _isCueExec = false;
    _waitCounter = 0;
    _callCounter = 0;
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
    callback = cb;
    _isCueExec = true;
    Debug.Log("ViewBase.ExecCue= "+cb+" _isCueExec="+_isCueExec+" _isStandBy="+_isStandBy);
  }
  public void ExecCue()
  {
    ExecCue(null);
  }
  protected void ExecCueStopEnd()
  {
    Debug.Log("ViewBase."+gameObject.name+".ExecCueUpdate.End= "+callback);
    _isCueExec = false;
    ResetCue();
    if(callback!=null)
      callback();

    _isState = ViewStatus.StandBy;
  }

  /// <summary>
  /// 一行をパース
  /// </summary>
  /// <returns>タグ情報</returns>
  /// <param name="s">クエ文字列</param>
  protected string[] GetParse(string s)
  {
    // As with a space separator, the result has a fixed 20 slots: missing arguments read as null,
    // and more than 20 parts throw.
    string[] strA = s.Split(SplitToken );
    string[] dStrA = new string[20];
    for(int i=0;i<strA.Length;i++)
    {
      if(strA[i]!=null)
        dStrA[i] = strA[i].Trim();
    }
    return dStrA;
  }

  


  

  
  protected Coroutine StartCoroutineSynchronized(IEnumerator e)
  {
    Debug.Log("StartCoroutineSynchronized= "+e);
    // Raises _callCounter when e starts and lowers it when e finishes, so the queue waits for the
    // whole coroutine. If the wrapper is stopped early, the count stays raised until
    // ResetSynchronized, ResetCue or WaitReleaser zeroes it.
    return StartCoroutine( CoroutineSynchronized(e) );
  
  }
  private IEnumerator CoroutineSynchronized(IEnumerator e)
  {
    StartSynchronized();
    yield return StartCoroutine(e);
    EndSynchronized();
  }
  /// <summary>
  /// タグ演出カウンター　0でアニメ終了
  /// </summary>
  /// <value>The call counter.</value>
  /// 
  public void ResetSynchronized()
  {
    _callCounter = 0;
    Debug.Log("ResetSynchronized= "+ _callCounter);
  }
  public int StartSynchronized()
  {
    Debug.Log("StartSynchronized= "+ _callCounter);
    return _callCounter+=1;
  }
  
  
  public int EndSynchronized()
  {
    Debug.Log("EndSynchronized= "+ _callCounter);
    // Returns the count before the decrement and never goes below zero: from 1 it returns 1 and
    // leaves 0, and from 0 it returns 0.
    return (_callCounter>0)?_callCounter--:0;
  }

  /// <summary>
  /// タグ演出カウンター　0でアニメ終了
  /// </summary>
  /// <value>The call counter.</value>
  /// 
  public void ResetTagSynchronized()
  {
    _tagCounter = 0;
    Debug.Log("ResetTagSynchronized= "+ _tagCounter);
  }
  public int StartTagSynchronized()
  {
    Debug.Log("StartTagSynchronized= "+ _tagCounter);
    return _tagCounter+=1;
  }
  
  
  public int EndTagSynchronized()
  {
    Debug.Log("EndTagSynchronized= "+ _tagCounter);
    // Floors at zero like EndSynchronized, so an extra call cannot let a later waitTag pass too
    // early.
    return (_tagCounter>0)?_tagCounter--:0;
  }

  
  
  /// <summary>
  /// 待機解除メソッド
  /// クエリーの待機状態を解除して進む
  /// </summary>
  public void WaitReleaser()
  {
    // Releases any Wait state, including wait, waitTime and waitTag; for waitTag the -2 becomes 0,
    // so the queue moves on even while _tagCounter is above zero.
    if(_isState == ViewStatus.Wait )
    {
      _isWait         = false;
      _waitCounter    = 0;
      _callCounter    = 0;
    }

  }
  
  private bool _isWait;

  protected void ExecCueUpdate()
  {
    if(_callCounter > 0){//アニメ中
        return ;
    }
    // A waitTag wait resumes in this same frame once every tag effect has ended, because the
    // checks below then fall through to the queue.
    if(_waitCounter == -2 && _tagCounter == 0)
    {
      _waitCounter = 0;
    }

    // Both -1 from waitunlock pause and -2 while tag effects are still running hold the queue
    // here.
    if(_waitCounter < 0){//ウェイト中断
        return ;
    }

    if(_waitCounter > 0){//時間待ち中
      _waitCounter -= Time.deltaTime;
      if(_waitCounter < 0)
        _waitCounter = 0;
      return ;
    }
    if(cueList.Count == 0){
      ExecCueStopEnd();
      return;
    }
    Debug.Log("ViewBase."+ this.gameObject.name+".ExecCueUpdate= "+cueList.Count);

    _isState = ViewStatus.Processing;
    // Counts from effects still running when a new batch starts are dropped here.
    _callCounter = 0;
    _waitCounter = 0;
    _isWait = false;
    // The loop stops after any tag that returns true, including a custom one that called
    // StartSynchronized; the raised count then holds the later cues.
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
    switch(s[0])
    {
      case "stop":
      ExecCueStopEnd();
      return true;
      case "wait":
      // With no argument, wait and pause change nothing and only end the batch for this frame.
      if(!string.IsNullOrEmpty(s[1]))
      {
        _waitCounter = float.Parse(s[1]);
        _isWait = false;
        _isState = ViewStatus.Wait;
        Debug.Log("ViewBase.wait= "+_callCounter+" time= "+_waitCounter);
      }
      return true;      
    
      case "pause":
      if(!string.IsNullOrEmpty(s[1]))
      {
        _waitCounter = float.Parse(s[1]);
        _isWait = true;
        _isState = ViewStatus.Wait;
        Debug.Log("ViewBase.pause= "+_callCounter+" time= "+_waitCounter);
      }
      return true;      
      case "waitTagReset":
      // Returns true, so the cue after it runs on a later frame.
      ResetTagSynchronized();
      Debug.Log("ViewBase.waitTagReset= "+_tagCounter+" time= "+_waitCounter);      
      return true;
      case "waitTag":
      // With _tagCounter at 0 the queue continues on the next update; with two tag effects running
      // it waits for two EndTagSynchronized calls.
      _waitCounter = -2;
      _isState = ViewStatus.Wait;
      Debug.Log("ViewBase.waitTag= "+_tagCounter+" time= "+_waitCounter);
      return true;
      case "waitunlock":
      if(!string.IsNullOrEmpty(s[1]))
      {
        if(s[1] == "pause")
          _waitCounter = -1;
        else
          _waitCounter = float.Parse(s[1]);
      }
      _isWait = true;
      _isState = ViewStatus.Wait;        
      Debug.Log("ViewBase.waitTime= "+_callCounter+" time= "+_waitCounter);
      return true;
      case "waitTime":
      _waitCounter = float.Parse(s[1]);
      _isState = ViewStatus.Wait;
      Debug.Log("ViewBase.waitTime= "+_callCounter+" time= "+_waitCounter);
      return true;
      case "Lock":
      // Both spellings are accepted for lock and for unlock.
      case "lock":
      CoreModalControl.Instance.SetLock(false);
      return true;

      case "unLock":
      case "unlock":
      CoreModalControl.Instance.setLock(true, s[1]);
      return true;

      default:
      OnExecCue(s);
      // Custom cues block only when the subclass calls StartSynchronized to make the queue wait.
      return _callCounter > 0;
    }
  }
}
