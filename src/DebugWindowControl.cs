/*
 * Runs a debug panel toggled with F12. Each toggle syncs the level dropdown, the eight switch
 * toggles and the sixteen event button labels from GameDatas and DebugFunctionSet. While the panel
 * is shown, the current node's guid is written every frame. Public handlers forward UI events to
 * RootManager node jumps, GameDatas debug settings or a DebugFunctionSet event.
 */
using CoreSystem.AdvSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem.RootManagers;

//デバッグウィンドウ管理
public class DebugWindowControl : MonoBehaviour
{
	/// <summary>
	/// Static, so the shown state outlives this object and Start restores it on any new instance.
	/// </summary>
	public static bool show = false;
	[SerializeField] GameObject _mainpanel;
	[SerializeField] Text _NodeID;
	[SerializeField] Text _NodeName;
	[SerializeField] InputField _NodeJump;
	[SerializeField] Dropdown _debugLevel;
	[SerializeField] InputField _difficulty;
	[SerializeField] InputField _difficulty2;
	[SerializeField] Toggle[] _debugSwitchs;
	[SerializeField] Text _text;

	// Use this for initialization
	void Start()
	{
		_mainpanel.SetActive(show);
	}

	// Update is called once per frame
	void Update()
	{
		// Syncing happens only on the toggling frame, so values changed elsewhere while the panel
		// stays open are not refreshed.
		if (Input.GetKeyUp(KeyCode.F12))
		{
			show = !show;
			_mainpanel.SetActive(show);

			_debugLevel.value = GameDatas.debugLevel;

			// Fixed at eight, so _debugSwitchs and GameDatas.debugSwitch must hold indices 0 to 7.
			// A label missing from the scene is skipped, but its toggle is still set.
			for (int i = 0; i < 8; i++)
			{
				string s = string.Format("DebugCanvasPanel/Posision/Toggle{0}/Label", i);
				GameObject go = GameObject.Find(s);
				if (go != null)
				{
					go.GetComponent<Text>().text = DebugFunctionSet.SwitchMemo[i];
				}
				_debugSwitchs[i].isOn = GameDatas.debugSwitch[i];
			}

			// Buttons 0 to 15 are found by path, and a missing button skips its EventMemo read.
			for (int i = 0; i < 16; i++)
			{
				string s = string.Format("DebugCanvasPanel/Posision/Button{0}/Text", i);
				GameObject go = GameObject.Find(s);
				if (go != null)
				{
					go.GetComponent<Text>().text = DebugFunctionSet.EventMemo[i];
				}
			}
		}

		// The null check lets this run before game data exists.
		if (show && GameDatas.Instance != null)
		{
			//now
			_NodeID.text = GameDatas.Instance.rootManagerSave.currentNode.guid;
		}
	}


	private void UpdateDraw()
	{
		// Rebuilds from empty a block with screen size, mouse position, touch support and count,
		// and two pairs of pad axes.
		_text.text = string.Empty;
		_text.text += string.Format("Screen={0}x{1}\n", Screen.width, Screen.height);
		_text.text += string.Format("mousePosition={0}x{1}\ntouchSupported={2}\ntouchCount={3}\n", Input.mousePosition.x, Input.mousePosition.y, Input.touchSupported, Input.touchCount);
		_text.text += string.Format("pad={0}x{1}\npad2={2}x{3}", Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), Input.GetAxis("Horizontal2"), Input.GetAxis("Vertical2"));
	}

	//入力リセット
	public void OnResets()
	{
		Input.ResetInputAxes();
	}

	//次イベント
	public void OnNext()
	{
		RootManager.Instance.GoNode("next");
	}

	//ジャンプイベント
	public void OnJump()
	{
		RootManager.Instance.GoNode("jump");
	}

	public void OnJump(string s)
	{
		RootManager.Instance.GoNode(s);
	}

	public void OnJump(int n)
	{
		RootManager.Instance.GoNextNode(n);
	}

	public void OnJumpId(string s)
	{
		RootManager.Instance.GoNextNode(int.Parse(s));
	}

	//選択されたアイテムにジャンプ
	public void OnJumpNext()
	{
		GameObject current = EventSystem.current.currentSelectedGameObject;
		RootManager.Instance.GoNode(current.name);
	}
	//選択されたアイテムにジャンプ
	public void OnJumpName()
	{
		GameObject current = EventSystem.current.currentSelectedGameObject;
		RootManager.Instance.GoNextNode(int.Parse(current.name));
	}

	public void SetDebugLevel(int n)
	{
		GameDatas.debugLevel = n;
	}

	//デバッグスイッチ
	public void SetDebugSwitch0(bool b)
	{
		// Each numbered wrapper lets one toggle's bool event write its own slot through
		// SetDebugSwitch.
		SetDebugSwitch(0, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch1(bool b)
	{
		SetDebugSwitch(1, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch2(bool b)
	{
		SetDebugSwitch(2, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch3(bool b)
	{
		SetDebugSwitch(3, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch4(bool b)
	{
		SetDebugSwitch(4, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch5(bool b)
	{
		SetDebugSwitch(5, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch6(bool b)
	{
		SetDebugSwitch(6, b);
	}
	//デバッグスイッチ
	public void SetDebugSwitch7(bool b)
	{
		SetDebugSwitch(7, b);
	}

	//デバッグスイッチ
	public void SetDebugSwitch(int n, bool b)
	{
		GameDatas.debugSwitch[n] = b;
	}

	//デバッグイベント
	public void SetDebugEvent(int n)
	{
		// A new DebugFunctionSet is created for each call and runs event n against the current
		// user data.
		DebugFunctionSet d = new DebugFunctionSet();
		d.OnDebugEvent(n, GameDatas.Instance.userData);
	}

	//難易度
	public void SetDifficulty(string str)
	{
	}
	//難易度
	public void SetDifficulty2(string str)
	{
	}
	//スナップショット
	public void SnapUserData()
	{
	}
	//スナップショット
	public void SnapDatas(int n)
	{
	}
}
