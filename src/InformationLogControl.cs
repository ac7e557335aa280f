/*
 * Shows a scrolling log of short lines. Each queued string becomes a line object instantiated
 * under a container, sliding in from the left or the right, and lines are removed oldest first
 * once they time out. The control and its line handlers share state. A handler raises the
 * control's moveLogs while its line slides in, and sets its own isTimeOut TimeOut seconds after
 * that. Update adds at most one queued line per frame. Otherwise, when no line is sliding and no
 * removal runs, it checks the top line; a timed-out top line is faded, the container slides up one
 * row, and the line is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

using CoreSystem;



public class InformationLogControl: ComponentsBase {

	/// <summary>
	/// Copied to each new line; when true, lines slide in from the right side.
	/// </summary>
	public bool isRight;
	

	[SerializeField]
	private GameObject m_LogLine;

	[SerializeField]
	private GameObject m_LogLines;

	/// <summary>
	/// Lines in display order; index 0 is the oldest and the only one checked for expiry.
	/// </summary>
	List<GameObject> Logs = new List<GameObject>();

    public float TimeOut = 5f;

	public class DialogQueueData
	{
		public string text;
		
		public DialogQueueData(string t)
		{
			text = t;
		}
	}
		
	Queue<DialogQueueData> DialogQueue = new Queue<DialogQueueData>();

	/// <summary>
	/// The running removal, or null. While it is set, Update neither adds lines nor starts another
	/// removal.
	/// </summary>
	private System.Collections.IEnumerator coroutine;
	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
	}
	
	//-----------------------------------------------------------
	//! 初期化処理
	private void Awake()
	{
		IsShow = true;
		coroutine = null;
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
	}

	/// <summary>
	/// Stops a running removal; one stopped halfway leaves its flag set and the block slid up, so
	/// both are put back.
	/// </summary>
	void StopRemoval()
	{
		if (coroutine != null)
			StopCoroutine(coroutine);
		coroutine = null;
		isMotion = false;
		m_LogLines.GetComponent<RectTransform>().DOKill();
		m_LogLines.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
	}

	public void ClearLog()
	{
		StopRemoval();
		for (int i = 0; i < Logs.Count; i++)
			Destroy(Logs[i]);
		Logs.Clear();
		// Zeroed because destroyed lines stop their coroutines and never reach their decrement.
		moveLogs = 0;
	}

	public void ClearCue()
	{
		// The line a running removal hid is taken by the next one.
		if (coroutine != null)
			Logs[0].GetComponent<InformationLogHandler>().isTimeOut = true;
		StopRemoval();
		DialogQueue.Clear();
	}

	public void QueueDialog(string t)
	{
		DialogQueue.Enqueue(new DialogQueueData(t));
		Debug.Log("QueueDialog( " + IsShow + "," + t + ")= " + DialogQueue.Count);
	}
	
	//-----------------------------------------------------------
	//! ダイアログ表示
	public void ShowDialog(DialogQueueData entry)
	{
		GameObject line = (GameObject)UnityEngine.GameObject.Instantiate(m_LogLine);
		line.transform.parent = m_LogLines.transform;    // parentの子として生成
		line.name = "log" + Logs.Count;
		Logs.Add(line);
		InformationLogHandler handler = line.GetComponent<InformationLogHandler>();
		handler.isRight = isRight;
		handler.TimeOut = TimeOut;
		handler.control = this;
		// Logs.Count after adding gives the line a 1-based row, and row r sits at y = r * -24.
		handler.Show(entry, Logs.Count);
	}

	/// <summary>
	/// Number of this log's lines still sliding in. Expiry waits while it is above zero.
	/// </summary>
	public int moveLogs =0;

	public void LogTimeOut()
	{
		// Only the oldest line is checked, so lines that time out earlier still wait behind it.
		if ((coroutine == null) && Logs[0].GetComponent<InformationLogHandler>().isTimeOut)
		{
			coroutine = LogTimeOutMotion();
			StartCoroutine(coroutine);
		}
	}

	private IEnumerator LogTimeOutMotion()
	{
		if (isMotion) {
			yield break;
		}
		isMotion = true;
		if (Logs.Count > 0) {
			Logs[0].GetComponent<InformationLogHandler>().Hide();
		}
		// The container slides up one 24-unit row over 0.3s while the top line fades over the same
		// 0.3s.
		m_LogLines.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 24), 0.3f).SetEase(Ease.Linear);
		yield return new WaitForSecondsSkip(0.3f);
		if (Logs.Count > 0) {
			Destroy(Logs[0]);
			Logs.RemoveAt(0);
		}
		// The container snaps back, and SideDown shifts each remaining line up 24, so the view
		// matches the end of the slide; a line at y -48 moves to -24.
		m_LogLines.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		for (int i = 0; i < Logs.Count; i++) {
			Logs[i].GetComponent<InformationLogHandler>().SideDown();
		}
		coroutine = null;
		isMotion = false;
		yield break;
	}

	//-----------------------------------------------------------
	//! フレーム更新
	void Update() {
		if ((DialogQueue.Count > 0) && startCue && (coroutine == null)) {
			DialogQueueData entry = DialogQueue.Dequeue();
			ShowDialog(entry);
		} else if (Logs.Count > 0 && moveLogs == 0 && coroutine == null) {
			LogTimeOut();
		}
	}

	/// <summary>
	/// Update adds queued lines only while this is true.
	/// </summary>
	public bool startCue = true;

}

/// <summary>
/// Drives one log line. ShowExec slides the line into its row and later marks it timed out; Hide
/// fades it through its CanvasGroup and clears that mark.
/// </summary>
public class InformationLogHandler: ComponentsBase {

	public InformationLogControl.DialogQueueData Data;

	public bool isTimeOut;
    public bool isRight;
	public InformationLogControl control;

    public float TimeOut = 5f;

	[SerializeField]
	private Text m_Text;

	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
        m_Text = SetCheckComponents<Text>(m_Text, "Text");
	}
	

	//-----------------------------------------------------------
	//! 初期化
	private void Start()
	{
	}
	
	//-----------------------------------------------------------
	//! フレーム更新

	void Update() {
	}

	public void Show(InformationLogControl.DialogQueueData entry, int row)
	{
		isTimeOut = false;
		Data = entry;
		StartCoroutine(ShowExec(row));
	}

	public void Hide()
	{
		isTimeOut = false;
		GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetEase(Ease.Linear);
	}

	public void SideDown()
	{ 
		Vector2 pos = GetComponent<RectTransform>().anchoredPosition;
		pos.y +=24;
		GetComponent<RectTransform>().anchoredPosition = pos;
	}

	private IEnumerator ShowExec(int row)
	{
		control.moveLogs++;
		m_Text.text = Data.text;
		yield return new WaitForEndOfFrame();
		// Waiting for the end of the frame lets the Text's size reflect the new string before it
		// is read; 20 is added to the measured width.
		float width = m_Text.GetComponent<RectTransform>().sizeDelta.x + 20;
		float y = row * -24;
		float startPos = 0;
		float endPos = -width;

		if (isRight) {
			// From the right, a line slides from -(1280+width) to -1280. From the left it slides from
			// 0 to -width; with width 200 it ends at -200.
			startPos = -(1280 + width);
			endPos = -1280;
		}

		GetComponent<RectTransform>().sizeDelta = new Vector2(width, 24);
		GetComponent<RectTransform>().anchoredPosition = new Vector2(startPos, y);
		GetComponent<RectTransform>().DOAnchorPos(new Vector2(endPos, y), 0.3f).SetEase(Ease.OutCubic);
		// The 0.4s wait outlasts the 0.3s slide before moveLogs drops, so a removal does not start
		// mid-slide.
		yield return new WaitForSecondsSkip(0.4f);
		control.moveLogs--;
		// The timeout counts from the end of that wait; with TimeOut 5, a line expires 5.4s after
		// Show.
		yield return new WaitForSecondsSkip(TimeOut);
		isTimeOut = true;
		yield break;
	}

}
