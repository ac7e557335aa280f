/*
 * A lock helper that also exposes its Button and label text. Locking shows the lock image and
 * disables the Button. The colour lock dims the button through CanvasGroup alpha instead of using
 * an overlay object. Start reapplies the serialized islocked value.
 */
using UnityEngine;
using UnityEngine.UI;

/// ボタンロック管理クラス
[DisallowMultipleComponent]
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(CanvasGroup))]
public class LockedButton2 : MonoBehaviour
{
	public bool islocked;		// ロック中?
	public bool iscolored;
	[SerializeField] Button _ButtonTarget;
	[SerializeField] GameObject _LockedImage;	// ロック中用のイメージ
	[SerializeField] Text _label;

	public Button ButtonTarget
	{
		get { return _ButtonTarget; }
	}

	public string label
	{
		get { return _label.text; }
		set { _label.text = value; }
	}

	public bool buttonEnabled
	{
		get { return islocked; }
		set { SetButton(value);}
	}

	public bool activeSelf
	{
		get { return gameObject.activeSelf; }
	}

	// Use this for initialization
	void Start()
	{
		SetButton(islocked);
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetButton( bool b )
	{
		islocked = b;
		if (_LockedImage != null)
		{
			_LockedImage.SetActive(islocked);
		}
		// The Button is enabled or disabled only when a lock image is assigned. Without one,
		// SetButton records islocked but leaves the Button as it was.
		if (_ButtonTarget != null && _LockedImage != null)
		{
			_ButtonTarget.enabled = !islocked;
		}
	}

	public void SetColorLock(bool b)
	{
		iscolored = b;
		if( _ButtonTarget != null )
		{
			// Locked colour gives alpha 0.5 and unlocked gives 1. The CanvasGroup is fetched from
			// the target Button's GameObject on every call, so that object needs one.
			if( b ) _ButtonTarget.GetComponent<CanvasGroup>().alpha = 0.5f;
			else _ButtonTarget.GetComponent<CanvasGroup>().alpha = 1;
		}
	}

	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}
}
