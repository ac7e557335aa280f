/*
 * A text-only cycling selector: the index wraps over a text array, and optional per-option colours
 * tint the button text. OnLeft, OnRight and SetChanged act only while the component is enabled.
 * The NoEvent variants move the index without that check and without raising the change event. The
 * overloads taking coreButtonEventData let button events reach the same logic.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;

public class SideSelectorButton : MonoBehaviour
{
	public int select;
	[SerializeField] string[] _textSelect ;
	[SerializeField] Color[] _colorSelect ;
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
	}
	
	// Update is called once per frame
	void Update () {
		//変更はレフトボタンリフトボタンから呼ばれるのでここでは行わない
	}

	/// 左ボタンが押されたら呼ばれる
	public void OnLeft()
	{
		if( enabled == true )
		{
			select --;
			SetSelect( select );
			SetChanged();
		}
	}
	public void OnLeft(coreButtonEventData e)
	{
		OnLeft();
	}
	public void OnLeftNoEvent(coreButtonEventData e)
	{
		// Moves the index even when the component is disabled, and raises no ButtonSelectorEvent,
		// so listeners are not told.
		select --;
		SetSelect( select );
	}

	/// 右ボタンが押されたら呼ばれる
	public void OnRight()
	{
		if( enabled == true )
		{
			select ++;
			SetSelect( select );
			SetChanged();
		}
	}
	public void OnRight(coreButtonEventData e)
	{
		OnRight();
	}
	public void OnRightNoEvent(coreButtonEventData e)
	{
		select ++;
		SetSelect( select );
	}

	/// セレクトされたらヘルプメッセージが更新される
	public void OnHelpSelect( coreButtonEventData e )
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
		if( enabled == true )
		{
			_OnChanged.Invoke( this.gameObject.name , (float)select );
		}
	}
	
	public bool GetSelectBool()
	{	// 0がデフォルトで、0がfalse。0ではない時はtrue判定になります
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
		// A null or empty option list blanks the text instead of indexing. Otherwise the index
		// wraps, so with 2 options n=-1 gives 1.
		if( _textSelect != null && _textSelect.Length > 0 ){
			if( select < 0 ) select = _textSelect.Length-1 ;
			else if( select > _textSelect.Length-1 ) select = 0 ;
			_ButtonText.text = _textSelect[select] ;		//テキスト設定
			// Options past the end of the colour array fall back to white, so 3 options with 2
			// colours give white at index 2.
			if( select < _colorSelect.Length ) _ButtonText.color = _colorSelect[select] ;
			else _ButtonText.color = Color.white ;
		}
		else{
			_ButtonText.text = string.Empty ;
		}
	}

	/// 文章の更新のみを行う。一時しようとか入門的なことでやる場合。
	public void SetTextSelect( string[] s )
	{
		// Only the options are replaced. The shown text and index stay until SetSelect runs again.
		_textSelect = s ;
	}
}
