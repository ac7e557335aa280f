/*
 * Manages a row of LockedButton2 tabs in which _SelectButton is the current tab. Only that tab has
 * buttonEnabled set to true. Navigation links the other visible, interactable tabs horizontally
 * and attaches the optional _ToUp and _ToDown objects to them. OnCallBack handles clicks: it moves
 * the selection to the clicked index, rebuilds navigation and then forwards the event to _OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class coreTabExpander : MonoBehaviour
{
    [SerializeField] List<LockedButton2> _button;
    [SerializeField] int _SelectButton;
    [SerializeField] bool _LockButton;
    [SerializeField] GameObject _ToUp;
    [SerializeField] GameObject _ToDown;
    [SerializeField] CoreSystem.coreButtonEvent _OnClick;

    public List<LockedButton2> button { get { return _button; } }
    public bool LockButton { get { return _LockButton; } }

    // Use this for initialization
    void Awake()
    {
        // Button state is set before navigation because SetNavigation leaves out the tab at
        // _SelectButton.
        SetButtonState();
        SetNavigation();
    }

    // Use this for initialization
    void Start()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {

    }

    public void SetButtonState()
    {
        SetButtonState(_SelectButton);
    }

    public void SetButtonState(int n)
    {
        _SelectButton = n;
        for(int i = 0; i< _button.Count; i++)
        {
            // An n outside the list range leaves every tab with buttonEnabled false.
            _button[i].buttonEnabled = i == _SelectButton;
        }
    }

    public void SetNavigation()
    {
        var nlist = new List<GameObject>();
        for (int i = 0; i < _button.Count; i++)
        {
            // The selected tab, inactive tabs and non-interactable tabs get their navigation reset
            // and are left out of the horizontal chain.
            if (i != _SelectButton && _button[i].gameObject.activeSelf && _button[i].ButtonTarget.interactable)
            {
                nlist.Add(_button[i].gameObject);
            }
            else
            {
                CoreSystem.NavigationSetters.ResetNavigation(_button[i].gameObject);
            }
        }

        CoreSystem.NavigationSetters.HorizontalSetter(CoreSystem.NavigationSetters.ToSelectable(nlist));

        if (_ToUp)
            CoreSystem.NavigationSetters.SideSetter(nlist, _ToUp, CoreSystem.PositionSide.Up,nlist.Count);
        if (_ToDown)
            CoreSystem.NavigationSetters.SideSetter(nlist, _ToDown, CoreSystem.PositionSide.Down, nlist.Count);

    }

    public void OnLock(bool b)
    {
        _LockButton = b;
        foreach(var tab in _button)
        {
            // Passes the lock state to every tab for its colour but does not change selection or
            // navigation.
            tab.SetColorLock(_LockButton);
        }
    }

    public void OnCallBack(CoreSystem.coreButtonEventData ev)
    {
        // Navigation is rebuilt after the state change so the newly selected tab drops out of the
        // chain before listeners run.
        SetButtonState(ev.buttonIndex);
        SetNavigation();
        _OnClick.Invoke(ev);
    }
}
