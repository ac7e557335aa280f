using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;

/// テキスト変更クラス
public class TextChangeSelector : MonoBehaviour
{
	[SerializeField] Text _ButtonText ;
	[SerializeField] string _Text = "{0:0.0}秒";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// 値がチェンジした
	public void OnChanged( float f )
	{
		// _Text is a composite format string where {0} receives the value; the default gives one
		// decimal, e.g. 2.5 prints "2.5秒".
		_ButtonText.text = string.Format( _Text, f );
	}
}
