/*
 * Groups up to ten Toggles and keeps one bool per toggle in select. OnChanged_0 to OnChanged_9 fix
 * the index for single-argument bool callbacks. Each one stores the state, sets the matching
 * toggle to it, and raises ButtonSelectorEvent named after the object and index, with 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;

public class ToggleSelector : MonoBehaviour
{
	public bool[] select;
	[SerializeField] Toggle[] _toggleButton ;
	[SerializeField] Text _HelpText ;
	[SerializeField] string _HelpMess ;
	[SerializeField] ButtonSelectorEvent _OnChanged;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// セレクトされたらヘルプメッセージが更新される
	public void OnHelpSelect( coreButtonEventData ev )
	{
		if( _HelpText )
		{
			_HelpText.text = _HelpMess ;
		}
	}

	public void OnChanged( int n , bool b )
	{
		SetSelect( n , b );
		SetChanged( n );
	}
	
	public void OnChanged_0( bool b ){ OnChanged( 0 , b ); }
	public void OnChanged_1( bool b ){ OnChanged( 1 , b ); }
	public void OnChanged_2( bool b ){ OnChanged( 2 , b ); }
	public void OnChanged_3( bool b ){ OnChanged( 3 , b ); }
	public void OnChanged_4( bool b ){ OnChanged( 4 , b ); }
	public void OnChanged_5( bool b ){ OnChanged( 5 , b ); }
	public void OnChanged_6( bool b ){ OnChanged( 6 , b ); }
	public void OnChanged_7( bool b ){ OnChanged( 7 , b ); }
	public void OnChanged_8( bool b ){ OnChanged( 8 , b ); }
	public void OnChanged_9( bool b ){ OnChanged( 9 , b ); }

	public bool GetSelect( int n )
	{
		return select[ n ] ;
	}

	/// 状態が変化した時、呼ばれる
	public void SetChanged( int n )
	{
		// The index is added to the object's name, so an object named Sound with toggle 2 on sends
		// Sound_2 and 1.
		string eventName = this.gameObject.name + "_" + n.ToString();
		float value = select[n]?1:0 ;
		_OnChanged.Invoke( eventName , value );
	}

	public void SetSelect( int n , bool b )
	{
		// Both select and _toggleButton need an entry at n. Setting isOn to its current value does
		// not raise onValueChanged again, so calling this from the toggle's own callback does not
		// loop.
		select[ n ] = b ;
		_toggleButton[ n ].isOn = select[ n ];
	}
}
