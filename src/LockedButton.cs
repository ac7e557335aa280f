/*
 * Shows a lock overlay and disables the target Button while locked, and toggles a separate colour
 * overlay on its own. Start reapplies the serialized islocked value, so the Inspector setting
 * takes effect at startup.
 */
using UnityEngine;
using UnityEngine.UI;

/// ボタンロック管理クラス
[DisallowMultipleComponent]
public class LockedButton : MonoBehaviour
{
	public bool islocked;		// ロック中?
	public bool iscolored;
	[SerializeField] Button _ButtonTarget;
	[SerializeField] GameObject _LockedImage;	// ロック中用のイメージ
	[SerializeField] GameObject _LockedColor;	// ロック中用のイメージ
    [SerializeField] Text _text;

    public string text
    {
        get { return _text.text; }
        set { _text.text = value; }
    }

    public bool interactable
    {
        // Returns islocked, so true means locked. The setter goes through SetButton, so the
        // overlay and Button follow the value.
        get { return islocked; }
        set { SetButton(value);}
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
		if (_ButtonTarget != null)
		{
			// Only the Button component is disabled, not its GameObject, so the button stays
			// visible but stops reacting.
			_ButtonTarget.enabled = !islocked;
		}
		
	}

	public void SetColorLock(bool b)
	{
		iscolored = b;
		if (_LockedColor != null)
		{
			_LockedColor.SetActive(iscolored);
		}
	}

	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}
}
