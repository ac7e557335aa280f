/*
 * Drives a modal settings panel for starting a game. Opening resets the choices, runs a
 * fade-and-scale motion and unlocks input, and each choice button updates a field and redraws the
 * check marks. Starting applies chosen bonuses, sets TitleControl.titleMode to start and restores
 * backObject through CoreModalControl. Return restores this panel unless IsReturnLock is set, and
 * another modal can fill IsReturnLock and backObject before activating this one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CoreSystem;
using CoreSystem.RootManagers;
using DG.Tweening;
using CoreSystem.AdvSystem;

public class GameSettingControl : ControlBase
{
	[SerializeField, SetComponent("Setting")]
	RectTransform _Panel;

	[SerializeField, SetComponent("Setting/Paper/blevel/Level")]
	valueControl _star;

	[SerializeField, SetComponent("Setting/Paper/def/Toggle_2{0}", 6)]
	coreButtonExpander[] _defz;

	[SerializeField, SetComponent("Setting/Paper/week/Toggle_3{0}", 6)]
	coreButtonExpander[] _weekz;

	[SerializeField, SetComponent("Setting/Paper/bonus/Toggle_4{0}", 4)]
	coreButtonExpander[] _bonusz;

	[SerializeField, SetComponent("Setting/ReturnButton")]
	coreButtonExpander _returnButton;

	int _mode;
	int _difficulty;
	int _difficulty2;
	int _week;
	bool[] _bonus = new bool[4];
	public bool IsReturnLock;//repeat時、リターンを無効にするプロパティ
	public GameObject backObject;

	// Use this for initialization
	void Start()
	{
		// The panel stays hidden until OnOpen, and the object is handed to CoreModalControl here.
		_Panel.gameObject.SetActive(false);
		CoreModalControl.Instance.addModal(gameObject);
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnStartDay(coreButtonEventData e)
	{
		OnlockInput();
		InitStart();
	}

	public void OnStartNight(coreButtonEventData e)
	{
		OnlockInput();
		InitStart();
	}

	public void InitStart()
	{
		OnlockInput();

		//ボーナス
		for (int i = 0; i < 4; i++)
		{
			if (_bonus[i]) SetBonus(i);
		}

		// TitleControl reads this mode when it closes, choosing the start motion before it moves
		// to a node.
		TitleControl.titleMode = TitleControl.TitleMode.start;
		CoreModalControl.Instance.restorModal(backObject);
		return;
	}

	public void OnReturn(coreButtonEventData e)
	{
		// While locked, return does nothing, so leaving the panel needs a start button.
		if(!IsReturnLock) 
    	{
			OnlockInput();
			CoreModalControl.Instance.restorModal(gameObject);
		}
	}

	IEnumerator OpenMotion()
	{
		// CloseMotion parks the panel at x=2000, so it is brought back to the origin before being
		// shown.
		_Panel.anchoredPosition = Vector2.zero;

		_Panel.gameObject.SetActive(true);
		canvasGroup.alpha = 0f;
		// Fade and scale both wait 0.5 s and then run for 0.5 s, so the 1 s realtime wait ends
		// with them. A realtime wait also ignores Time.timeScale.
		canvasGroup.DOFade(1, 0.5f).SetDelay(0.5f).SetEase(Ease.Linear);
		_Panel.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		_Panel.DOScale(1f, 0.5f).SetDelay(0.5f).SetEase(Ease.OutQuart);
		yield return new WaitForSecondsRealtime(1f);
	}

	IEnumerator CloseMotion()
	{
		_Panel.DOScale(0.9f, 0.5f).SetEase(Ease.InQuart);
		canvasGroup.DOFade(0, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSecondsRealtime(0.5f);
		_Panel.gameObject.SetActive(false);
		_Panel.anchoredPosition = new Vector2(2000f, 0f);
	}

	public override IEnumerator OnOpen()
	{
		// Each opening starts from difficulty 2, adjustment 0, the first week option and no
		// bonuses.
		_difficulty = 2;
		_difficulty2 = 0;
		_week = 0;
		_bonus = new bool[4];
		OnButtonUpdate();
		IsShow = true;
		yield return StartCoroutine(OpenMotion());
		OnUnlockInputFirst();
	}

	public override IEnumerator OnClose()
	{
		IsShow = false;
		OnlockInput();
		// The close motion is started but not awaited, so OnClose returns while the panel is still
		// fading.
		StartCoroutine(CloseMotion());
		yield break;
	}

	//開ける時に
	public override void OnKeyUpdate()
	{
	}


	//キャンセル
	public override void OnRightClick()
	{
		// Cancel goes through the return button's click, so the IsReturnLock check still applies.
		CoreModalControl.ExecuteEventClick("SettingCanvas/Setting/ReturnButton");
	}

	//決定
	public override void OnClick()
	{

	}

	public override void OnAddModal()
	{
	}


	//ボーナス設定
	//24時間周回
	public void OnBonus(coreButtonEventData e)
	{
		_bonus[e.buttonIndex] = !_bonus[e.buttonIndex];
		OnButtonUpdate();
	}

	//モード設定
	public void OnMode(coreButtonEventData e)
	{
		_mode = e.buttonIndex;
	}

	//難易度設定
	public void OnDifficulty(coreButtonEventData e)
	{
		_difficulty = e.buttonIndex;
		OnButtonUpdate();
	}

	//難易度調整オプション
	public void OnDifficulty2(coreButtonEventData e)
	{
		// buttonIndex acts as a step, and the sum is clamped to 0..9: at 8 a step of 3 gives 9,
		// and at 0 a step of -1 gives 0.
		_difficulty2 += e.buttonIndex;
		_difficulty2 = _difficulty2 < 0 ? 0 : _difficulty2;
		_difficulty2 = _difficulty2 > 9 ? 9 : _difficulty2;
		OnButtonUpdate();
	}

	//トゥルー開始時間
	public void OnStartTime(coreButtonEventData e)
	{
		_week = e.buttonIndex;
		OnButtonUpdate();
	}

	//決定時に設定反映
	public void OnButtonUpdate()
	{
		_star.value1 = _difficulty2;

		for (int i = 0; i < _defz.Length; i++)
		{
			// Only the difficulty and week buttons whose index matches get a check. Bonus checks
			// follow the four flags, so _bonusz must not exceed four entries.
			_defz[i].SetActiveCheck(_difficulty == i);
		}
		for (int i = 0; i < _weekz.Length; i++)
		{
			_weekz[i].SetActiveCheck(_week == i);
		}
		for (int i = 0; i < _bonusz.Length; i++)
		{
			_bonusz[i].SetActiveCheck(_bonus[i]);
		}
		_returnButton.SetActiveCheck(IsReturnLock);
	}

	void SetBonus(int n)
	{
	}
}
