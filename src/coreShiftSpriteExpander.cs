using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;

[ AddComponentMenu( "Core/Expander/coreShiftSpriteExpander")]
public class coreShiftSpriteExpander : MonoBehaviour
{
	#if UNITY_EDITOR
	[ SerializeField]
	[ Tooltip( "_Selectの値に変化する絵"
	)]
	private Image _image0;
	[ SerializeField]
	[ Tooltip( "_Selectの値に連動して変化する絵のそれぞれのSprite"
	)]
	private Sprite[] _sprite0;
	[ SerializeField]
	[ Tooltip( "_Selectの値に変化する絵"
	)]
	private Image _image1;
	[ SerializeField]
	[ Tooltip( "_Selectの値に連動して変化する絵のそれぞれのSprite"
	)]
	private Sprite[] _sprite1;
	[ SerializeField]
	[ Tooltip( "_Selectの値に変化する絵"
	)]
	private Image _image2;
	[ SerializeField]
	[ Tooltip( "_Selectの値に連動して変化する絵のそれぞれのSprite"
	)]
	private Sprite[] _sprite2;

	[ SerializeField]
	[ Tooltip( "上のSpritesの引き金になる値"
	)]
	private int _select;
	#else
	[ SerializeField]
	private Image _image0;
	[ SerializeField]
	private Sprite[] _sprite0;
	[ SerializeField]
	private Image _image1;
	[ SerializeField]
	private Sprite[] _sprite1;
	[ SerializeField]
	private Image _image2;
	[ SerializeField]
	private Sprite[] _sprite2;

	[ SerializeField]
	private int _select;
	#endif

	public int Select
	{
		get
		{
			return _select;
		}

		set
		{
			_select = value;
			SetButtonState( _select);
		}
	}

	void Awake()
	{
		SetButtonState( _select);
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetButtonState( int n)
	{
		_image0.sprite = _sprite0[ n];
		if( _image1 != null)
		{
		_image1.sprite = _sprite1[ n];
		}
		if( _image2 != null)
		{
		_image2.sprite = _sprite2[ n];
		}
	}
}
