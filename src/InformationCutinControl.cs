/*
 * Queues cut-in requests in the user data and plays them one at a time as a modal. QueueInfo
 * appends an entry and raises the static isDialog flag. LateUpdate takes the oldest entry only
 * when all of these hold: entries wait, isDialog is set, no load is running, the modal controller
 * is on standby, and nothing is showing. ShowDialog then matches the entry to a stage view by
 * className. OnOpen adds the entry's log line, moves the stage into place, and waits for the
 * view's motion. It then moves the stage down by 1000 and hands control back to the modal
 * controller, telling it whether entries remain.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

using CoreSystem;

using DG.Tweening;


/// <summary>
/// One request: text is the string given to the view's parser, log is an optional active-log line,
/// and className must equal a view's Token.
/// </summary>
[DataContract]
public class InformationCutinQueueData
{
	[DataMember]
	public string text;

	[DataMember]
	public string log;

	[DataMember]
	public string className;

	public InformationCutinQueueData(string t, string l, string c)
	{
		text = t;
		log	= l;
		className = c;
	}
}

/// <summary>
/// A list subtype so the queue can be a data-contract member of the user data; entries are taken
/// from index 0.
/// </summary>
[DataContract]
public class InformationCutinQueueDataQueue:List<InformationCutinQueueData>
{
	public InformationCutinQueueDataQueue()
	{}
}

public class InformationCutinControl: ControlBase {

	[SerializeField, SetComponent("Stage")]
	private RectTransform _Stage;
	
	[SerializeField]
	private List<ViewBase> _cutins;

	/// <summary>
	/// Read from GameDatas user data on each access, so the queue belongs to that data object and
	/// not to this component.
	/// </summary>
	private static InformationCutinQueueDataQueue DialogQueue 
	{
		get { return GameDatas.Instance.userData.DialogQueue; }
	}
	public InformationCutinQueueData execQueue;

	private ViewBase _ViewBase;
	
	/// <summary>
	/// Raised by QueueInfo and cleared by ClearQueue, Awake and Start. While it is false,
	/// LateUpdate shows nothing even when entries wait.
	/// </summary>
	public static  bool isDialog;
	public override void ResetControlComponents()
	{
		// Gathers the ViewBase components on the stage object itself; a cut-in view can be matched
		// only if it is found here.
		ViewBase[] views = _Stage.GetComponents<ViewBase>();
		_cutins = new List<ViewBase>(views);
	}

	public override void SetControlComponents()
	{
		ViewBase[] views = _Stage.GetComponents<ViewBase>();
		_cutins = new List<ViewBase>(views);
	}
	
	//-----------------------------------------------------------
	//! 初期化処理
	private void Awake()
	{
		IsShow =false;
		isDialog = false;
	}

	public override void OnAddModal()
	{
	}

	//-----------------------------------------------------------
	//! インスタンス破棄処理
	private void OnDestroy()
	{
	}
	
	//-----------------------------------------------------------
	//! 初期化
	private void Start()
	{
	    execQueue =	null;
	    isDialog = false;
		CoreModalControl.Instance.addModal(gameObject);
	}

	/// <summary>
	/// True while any entry waits or one is showing.
	/// </summary>
	public bool CheckDialog()
	{
		return (DialogQueue.Count > 0) || IsShow;
	}


	public static bool Quiting = false;
	
	public static void QueueInfo(string text, string log, string className)
	{
		isDialog = true;
		DialogQueue.Add(new InformationCutinQueueData(text, log, className));
		Debug.Log("QueueDialog( " + isDialog + "," + text + "," + log + "," + className + " )= " + DialogQueue.Count);
	}

	public static void ClearQueue()
	{
	    DialogQueue.Clear();
		isDialog = false;
	}

	//-----------------------------------------------------------
	//! ダイアログ表示
	public void ShowDialog(InformationCutinQueueData entry)
	{
		execQueue = entry;
		Debug.Log("ShowDialog= "+execQueue.text);
		// The view is chosen by a Token equal to className. If none matches, the entry is
		// dropped and the queue goes on.
		_ViewBase = _cutins.Find((ViewBase a)=>a.Token == execQueue.className);
		Debug.Log("ShowDialog.tr= "+_ViewBase);
		if (_ViewBase != null) {
			CoreModalControl.Instance.activeModal(gameObject);
		} else {
			execQueue = null;
			IsShow = false;
		}
	}
	
	//-----------------------------------------------------------
	//! フレーム更新
	private void Update() {
	}

	//-----------------------------------------------------------
	//! フレーム更新
	private void LateUpdate() {
		// IsShow is raised before ShowDialog so that later frames take no second entry while this
		// one opens. ShowDialog clears it again when no view matches.
		if ((DialogQueue.Count > 0) && isDialog && !SaveLoadControl.enableLoading && CoreModalControl.Instance.IsStandby && !IsShow) {
			IsShow = true;
			InformationCutinQueueData entry = DialogQueue[0];
			DialogQueue.RemoveAt(0);
			ShowDialog(entry);
		}
	}

	//-----------------------------------------------------------
	//! モーダル状態へ移行するときに呼ばれる
	/*! @brief モーダル状態への移行アニメーション
	 */
	public override IEnumerator OnOpen()
	{
		//! これからモーダル開始するっていうフラグを建てる
		IsShow = true;

		if (!string.IsNullOrEmpty(execQueue.log)) 
		{
			// A null or empty log adds nothing to the active log.
			_userData.activeLogControl.AddActiveLog(execQueue.log);
		}
		
		//! 開始位置の座標を設定
		_Stage.anchoredPosition  = Vector2.zero;
		
		// Waits on the view's coroutine; the matched view must implement ITnfoCutView for this
		// cast.
		yield return ((ITnfoCutView)_ViewBase).OnOpenMotion(execQueue.text);
		
		execQueue = null;
		
		_Stage.anchoredPosition = new Vector2(0, -1000);
		
		// The second argument tells the controller whether more entries are still queued.
		CoreModalControl.Instance.restorModal(gameObject, DialogQueue.Count > 0);
		yield break;
	}
	
	//-----------------------------------------------------------
	//! モーダル状態へ移行するときの待機動作
	public override IEnumerator OnClose()
	{
		//! モーダル終了させる世
		IsShow = false;
		yield break;
	}

	//---------------------------------------------------------
	//!	モード中のキー入力を検出する
	public override void OnKeyUpdate()
	{
	}
	
	public override void OnRightClick()
	{
	}
	
	public override void OnClick()
	{

	}
	
}
