/*
 * Runs the title screen modal. Buttons record a TitleMode in the static titleMode, lock input, and
 * then either open the settings modal or restore through CoreModalControl. OnClose picks a view
 * motion from titleMode and sends RootManager to the node named after the mode. OnOpen unlocks
 * input and resets the mode to standby, and OnAddModal resets game data and marks the option and
 * save/load modals as used from the title.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using CoreSystem.RootManagers;
using CoreSystem;
using CoreSystem.AdvSystem;

public class TitleControl : ControlBase
{
	[SerializeField, SetComponent("this")]
	TitleView _ViewBase;

	[SerializeField, SetComponent("Debug")]
	GameObject _Debug;

	public static TitleMode titleMode;

	void Awake()
	{
		titleMode = TitleMode.standby;

		// The debug object is shown only in debug builds.
		_Debug.SetActive(UnityEngine.Debug.isDebugBuild);

		AdventureDataControl.RecollectionMode = false;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnInitStart(coreButtonEventData e)
	{
		OnlockInput();
		titleMode = TitleMode.setting;
		// The settings motion is started without waiting, and the settings modal is activated at
		// once.
		_ViewBase.OnStartSettingMotion(null);
		CoreModalControl.Instance.activeModal("SettingCanvas");
		return;
	}

	public IEnumerator InitStart()
	{
		yield return _ViewBase.OnStartSettingMotion(null);
		CoreModalControl.Instance.activeModal("SettingCanvas");
	}

	public enum TitleMode
	{
		standby,
		setting,
		start,
		directstart,
		extra,
		tutorial,
		debug
	}

	public void OnDebugStart()
	{
		OnlockInput();
		titleMode = TitleMode.debug;

		Debug.Log("start.root");
		AdventureDataControl.advMode = AdvMode.normal;
		CoreModalControl.Instance.restorModal();
	}

	public void OnSceneRecollection(coreButtonEventData e)
	{
		OnlockInput();
		titleMode = TitleMode.extra;
		AdventureDataControl.RecollectionMode = true;
		CoreModalControl.Instance.restorModal();
	}

	public void OnSceneTutorial(coreButtonEventData e)
	{
		OnlockInput();
		titleMode = TitleMode.tutorial;
		// Tutorial also turns RecollectionMode on, as the recollection entry does.
		AdventureDataControl.RecollectionMode = true;
		CoreModalControl.Instance.restorModal();
	}

	public IEnumerator SceneTutorial()
	{
		OnlockInput();
		yield return _ViewBase.OnCloseMotion(null);
		Debug.Log("start.root");
		titleMode = TitleMode.tutorial;
	}

	public void onQuit()
	{
		Application.Quit();
	}

	public void OnInitSaveSave()
	{
		Debug.Log("init Save...startuser");
		// User data is reset before saving, so the saved initial data is the reset state.
		GameDatas.Instance.userData.OnDataReset();
		GameDatas.Instance.saveInitUserDatas();
	}

	//オープンなし
	//モーションを終了させて止める
	//非表示から表示させるの防止
	//表示開始時とした中で呼応してる間にCloseされるのを防ぐ
	public override IEnumerator OnOpen()
	{
		// When already shown, input is unlocked first, and the settings back motion plays only if
		// setting mode is still recorded. The opening motion runs only on the first open.
		if (IsShow)
		{
			OnUnlockInput();
			if (titleMode == TitleMode.setting)
			{
				yield return _ViewBase.OnStartSettingBackMotion(null);
			}
		}
		else
		{
			IsShow = true;
			yield return _ViewBase.OnOpenMotion(null);
			OnUnlockInputFirst();
		}

		// Every open ends in standby, so a mode chosen before reopening is not kept.
		titleMode = TitleMode.standby;
	}

	//クローズイベント
	//Openの反対
	//クローズ中にOnCloseになるのを防ぐ
	//クローズ処理把握
	public override IEnumerator OnClose()
	{
		IsShow = false;
		OnlockInput();

		switch (titleMode)
		{
			case TitleMode.start:
				yield return _ViewBase.OnStartMotion(null);
				break;

			case TitleMode.directstart:
				// Rewritten to start, so direct start plays its own motion but sends RootManager
				// to the same node as start.
				titleMode = TitleMode.start;
				yield return _ViewBase.OnDirectStartMotion(null);
				break;

			case TitleMode.extra:
			case TitleMode.tutorial:
				yield return _ViewBase.OnCloseMotion(null);
				break;

			// Debug mode skips any motion. Standby and setting have no case and go straight to the
			// node jump.
			case TitleMode.debug:
				break;
		}
		Debug.Log("start.root");
		// The node name comes from the mode through Enum2String, read after any rewrite above.
		RootManager.Instance.GoNode(ComponentsBase.Enum2String<TitleMode>(titleMode));
	}

	//開ける時に
	public override void OnKeyUpdate()
	{
	}


	//キャンセル
	public override void OnRightClick()
	{
	}

	//決定
	public override void OnClick()
	{
	}

	public override void OnAddModal()
	{
		// Process data and recollection mode are reset and extra pages cleared before the option
		// and save/load modals are flagged for title use.
		GameDatas.Instance.ProcessInit();
		AdventureDataControl.RecollectionMode = false;
		ExtraMainControl.ResetPages();
		var option = CoreModalControl.Instance.GetModal<OptionControl>("OptionScene");
		if (option != null)
		{
			option.IsTitle = true;
		}

		var saveload = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
		if (saveload != null)
		{
			saveload.IsTitle = true;
		}

		_ViewBase.SetInitialize(null);
		CoreModalControl.Instance.activeModal(this.gameObject);
	}

	//セーブ表示
	public void OnLoadShow(coreButtonEventData e)
	{
		var saveload = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
		if (saveload != null)
		{
			// Load mode is set before activation, so the modal opens as a load screen.
			saveload.setMode(SaveLoadControl.ModeType.Load);
			CoreModalControl.Instance.activeModal(saveload.gameObject);
		}
	}

	//オプション表示
	public void OnOptionShow(coreButtonEventData e)
	{
		CoreModalControl.Instance.activeModal("OptionScene");
	}

	public void OnStartDay(coreButtonEventData e)
	{
		OnlockInput();
		// Direct start is recorded for OnClose, which plays the direct start motion for it.
		titleMode = TitleMode.directstart;
		CoreModalControl.Instance.restorModal(gameObject);
	}
}
