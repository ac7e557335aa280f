/*
 * Shows a modal help viewer that pages through sprites whose resource names come from a
 * semicolon-separated list passed to SetData. SetData must run before OnOpen. OnOpen resets the
 * page index to 0, loads the first sprite and sets the page counter, then shows the stage, stores
 * its button positions and sets them to zero, and unlocks input. The next and previous callbacks
 * move the index within the list and reload the sprite and the counter. OnClose locks input, hides
 * the stage and restores the stored positions.
 */
using UnityEngine;
using System.Collections;

using CoreSystem;
using UnityEngine.UI;

/// <summary>
/// ヘルプ画面の機能
/// </summary>
public class HelpControl : ControlBase {

	//-----------------------------------------------------------
	//!	パネル
	[SerializeField, SetComponent("Stage")]
	private Image _Panel;
	
	/// <summary>
	/// Stage object that is shown and hidden, and whose button positions are stored and restored
	/// around the modal.
	/// </summary>
	[SerializeField, SetComponent("Stage")] private GameObject _Target;

	//-----------------------------------------------------------
	//!	ページ数
	[SerializeField, SetComponent("Stage/panel/Text")] private valueControl _Text;

	string[] _files;
	/// <summary>
	/// Zero-based index into _files; the counter shows it plus one.
	/// </summary>
	int _counts;

	//-----------------------------------------------------------
	//! 初期化
	private void Start()
	{
		CoreModalControl.Instance.addModal(gameObject);
	}
	//-----------------------------------------------------------
	//! 閉じるボタンのコールバック
	public void OnCloseDone(coreButtonEventData b)
	{
		CoreModalControl.Instance.restorModal(gameObject);
	}
	
	//-----------------------------------------------------------
	//! 次へボタンのコールバック
	public void OnNextDone(coreButtonEventData b)
	{
		// Stops at the last page. With 3 names the index never passes 2, and the counter reads 3
		// of 3.
		if (_counts < _files.Length-1) {
			_counts++;
			_Panel.sprite = BinaryLoad.LoadResources<Sprite>(_files[_counts]);
			_Text.value1 = _counts+1;
			_Text.max1 = _files.Length;
		}
	}

	//-----------------------------------------------------------
	//! 前へボタンのコールバック
	public void OnRevDone(coreButtonEventData b)
	{
		if (_counts > 0) {
			_counts--;
			_Panel.sprite = BinaryLoad.LoadResources<Sprite>(_files[_counts]);
			_Text.value1 = _counts+1;
			_Text.max1 = _files.Length;
		}
	}

	//-----------------------------------------------------------
	//! フレーム更新
	private void Update()
	{
	}

	//-----------------------------------------------------------
	//! モーダル状態へ移行するときに呼ばれる
	/*! @brief モーダル状態への移行アニメーション
	 */
	public override IEnumerator OnOpen()
	{
		//! これからモーダル開始するっていうフラグを建てる
		IsShow = true;
		//! モーダルの開始位置の設定
		_counts = 0;
	    // Reads the first page name, so _files must already have been filled by SetData.
	    _Panel.sprite = BinaryLoad.LoadResources<Sprite>(_files[_counts]);
		_Text.value1 = _counts+1;
		_Text.max1 = _files.Length;
		
		//! メニューウィンドウを見えるように設定
		_Target.SetActive(true);
		
		//! 押せないボタンを記録しておいて押せなく
		StorPositions(_Target);
		//! 押せないボタンを押せるように
		SetPositions(_Target, Vector2.zero);

		//! 入力を再開
		OnUnlockInputFirst();
		//! コルーチン終了
		yield break;
	}

	//-----------------------------------------------------------
	//! モーダル状態へ移行するときの待機動作
	public override IEnumerator OnClose()
	{
		//! 入力を禁止
		OnlockInput();
		
		//! モーダル終了させる世
		IsShow = false;
		//! メニューウィンドウを見えなくする
		_Target.SetActive(false);
		//! 押せるはずのボタンを押せないように、押せなかったボタンを復旧
		RestorPositions(_Target);
		
		//! コルーチン終了
		yield break;
	}
	
	//---------------------------------------------------------
	//!	モード中のキー入力を検出する
	public override void OnKeyUpdate()
	{
		//! ロールバックを検出
		if (Input.GetButtonDown("HelpMode")) {
			// A second press of the HelpMode input triggers the object named HelpCancelButton
			// through the modal controller instead of closing directly.
			CoreModalControl.ExecuteEventClick("HelpCancelButton");
		}
	}
	
	public override void OnRightClick()
	{
		// Right-click makes the same restorModal call as the close button.
		CoreModalControl.Instance.restorModal(gameObject);
	}
	
	public override void OnClick()
	{
	}

	//-----------------------------------------------------------
	//!	モードが被さるときに動作
	public override void OnAddModal()
	{
	}

	public void SetData(string pageNames)
	{
		// Trailing semicolons are dropped so that "a;b;" yields two page names instead of a third
		// empty one.
		pageNames = pageNames.TrimEnd(';');
		_files = pageNames.Split(';');
	}
}
