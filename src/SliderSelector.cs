using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;

/// スライダーセレクタークラス
public class SliderSelector : MonoBehaviour
{
	public float select;
	[SerializeField] Slider _sliderButton ;		// スライダー
	[SerializeField] Text _HelpText ;			// ヘルプ
	[SerializeField] string _HelpMess ;			// ヘルプメッセージ
	[SerializeField] ButtonSelectorEvent _OnChanged;		// チェンジした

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

	// 変化した
	public void OnChanged( float f )
	{
		// The value is also written back into the slider, which must already hold it to avoid a
		// loop.
		SetSelect( f );
		SetChanged();
	}

	public void SetChanged()
	{
		_OnChanged.Invoke( this.gameObject.name , select );
	}
	
	/// 値を取得
	public float GetSelect()
	{
		return select ;
	}

	// 値をセットする
	public void SetSelect( float f )
	{
		select = f ;
		_sliderButton.value = select ;
	}
}
