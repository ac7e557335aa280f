/*
 * A cycling selector whose left and right buttons move an index through text options, wrapping at
 * both ends. The button text shows the chosen option, and a row of marker images highlights it.
 * Each left or right press raises ButtonSelectorEvent with this GameObject's name and the index as
 * a float. Markers beyond the option count are hidden in Start and whenever the options are
 * replaced. Selecting the control shows its help message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;

/// 左右ボタン（が単独で使われた）選択クラス
[System.Serializable]
public class ButtonSelectorEvent : UnityEvent<string, float> { }

public class SideSelector : MonoBehaviour
{
	public int select;
	[SerializeField] string[] _textSelect ;
	[SerializeField] UnityEngine.UI.Image[] _subSelect ;
	[SerializeField] GameObject _leftButton;
	[SerializeField] GameObject _rightButton;
	[SerializeField] Text _ButtonText ;
	[SerializeField] Text _HelpText ;
	[SerializeField] string _HelpMess ;
	[SerializeField] ButtonSelectorEvent _OnChanged;
	[SerializeField] Selectable _Button;

	public Selectable Button
	{
		get{ return _Button ; }
	}

	// Use this for initialization
	void Start () {
		for( int a=0;a<_subSelect.Length;a++ ){
			if( a < _textSelect.Length) _subSelect[a].gameObject.SetActive(true );
			else _subSelect[a].gameObject.SetActive(false );
		}
	}
	
	// Update is called once per frame
	void Update () {
		//変更はレフトボタンリフトボタンから呼ばれるのでここでは行わない
	}

	/// 選択のマーキング
	public void SetSelectMark( int n )
	{
		for( int a=0; a<_subSelect.Length; a++ ){
			_subSelect[a].color = new Color(0.5f,0.5f,0.5f,0.8f);
		}
		// Every marker is first dimmed to grey, then the chosen one is lit white. n must index
		// into _subSelect, so there must be at least as many markers as options.
		_subSelect[ n ].color = new Color(1.0f,1.0f,1.0f,0.8f);
	}

	/// 左ボタンが押されたら呼ばれる
	public void OnLeft()
	{
		{
			select --;
			SetSelect( select );
			SetChanged();
		}
	}

	/// 右ボタンが押されたら呼ばれる
	public void OnRight()
	{
		{
			select ++;
			SetSelect( select );
			SetChanged();
		}
	}

	/// セレクトされたらヘルプメッセージが更新される
	public void OnHelpSelect( coreButtonEventData ev )
	{
		{
			if( _HelpText )
			{
				_HelpText.text = _HelpMess ;
			}
		}
	}

	public void SetChanged()
	{
		// The GameObject name tells one listener which selector changed.
		_OnChanged.Invoke( this.gameObject.name , (float)select );
	}
	
	public bool GetSelectBool()
	{
		// Zero or below counts as false and any positive index as true, matching SetSelect(bool),
		// which writes 1 or 0.
		if( select <= 0 ) return false ;
		return true ;
	}
	
	public int GetSelect()
	{
		return select ;
	}

	public void SetSelect( bool n )
	{
		if( n ) SetSelect( 1 );
		else SetSelect( 0 );
	}
	public void SetSelect( int n )
	{
		select = n ;
		// The index wraps: below 0 goes to the last option and past the end goes back to 0. For
		// example, with 3 options, 3 becomes 0 and -1 becomes 2.
		if( select < 0 ) select = _textSelect.Length-1 ;
		else if( select > _textSelect.Length-1 ) select = 0 ;
		SetSelectMark( select );
		_ButtonText.text = _textSelect[select] ;		//テキスト設定
	}

	public void SetTextSelect( string[] s )
	{
		// Only the options and marker visibility change here. The current index and button text
		// stay until the next SetSelect.
		_textSelect = s ;
		for( int a=0;a<_subSelect.Length;a++ ){
			if( a < _textSelect.Length) _subSelect[a].gameObject.SetActive(true );
			else _subSelect[a].gameObject.SetActive(false );
		}
	}
}
