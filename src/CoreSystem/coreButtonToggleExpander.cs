/*
 * Turns a Button into a toggle that can show a panel, show a check object and swap the button
 * sprite. A toggle can also join a group led by another instance. In Awake each member registers
 * with its leader through _ToggleGroup.AddSelect. A click then calls the leader's SetToggleGroup,
 * which turns on only the clicked member and turns off every other registered one. The leader
 * keeps its members in a HashSet, so a member added twice is stored once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
  [RequireComponent( typeof( Button )) ]
  [DisallowMultipleComponent]
  public class coreButtonToggleExpander : coreExpanderBase<Button> { 

    private GameObject goFocusSelect;

    [SerializeField]
    private GameObject _Panel;
    [SerializeField]
    private bool _IsPanel;
    public bool IsPanel { get{ return _IsPanel; }}

    [SerializeField]
    private GameObject _Toggle;
    /// <summary>
    /// Holds the sprite found on the button in Awake; SetActiveOn(false) puts it back when _swap is
    /// set.
    /// </summary>
    Sprite _swapOrig;
    [SerializeField]
    private Sprite _swap;

    [SerializeField]
    private bool _IsOn;
    public bool IsOn { get{ return _IsOn; }}

    [SerializeField]
    private coreButtonToggleExpander _ToggleGroup;
    public coreButtonToggleExpander SelectToggleGroup;
    /// <summary>
    /// Filled only on the leader instance; the leader itself is in the list only if its own
    /// _ToggleGroup points to itself.
    /// </summary>
    HashSet<coreButtonToggleExpander> _ToggleGroupList = new HashSet<coreButtonToggleExpander>();
    public void AddSelect(coreButtonToggleExpander s)
    {
      _ToggleGroupList.Add(s);
    }
    protected override void Awake()
    {
      // The sprite must be stored before SetActiveOn runs below, or turning a toggle off would
      // restore null.
      _swapOrig = m_ButtonTarget.image.sprite;      


      if(_ToggleGroup != null)
      {
        _ToggleGroup.AddSelect(this);
      }
      // The panel and on states from the inspector are applied during Awake, so they are shown
      // from the first frame.
      SetActivePanel(_IsPanel);
      SetActiveOn(_IsOn);
    }
    
    protected override void Start()
    {
      
    }

    public void SetActivePanel(bool b)
    {
      _IsPanel = b;
      if(_Panel!=null)
      {
        _Panel.SetActive(_IsPanel);
      }
    }

    public void SetActiveOn(bool b)
    {
      _IsOn = b;
      if(_Toggle!=null)
      {
        _Toggle.SetActive(_IsOn);
      }
      if(_swap!=null)
      {
        if(b)
        {
          m_ButtonTarget.image.sprite = _swap;
        }else{
          m_ButtonTarget.image.sprite = _swapOrig;
        }
      }
    }

    public void ResetToggleGroup()
    {
      foreach(coreButtonToggleExpander c in _ToggleGroupList)
      {
        c.SetActiveOn(false);
      }

    }
    public void SetToggleGroup(coreButtonToggleExpander s)
    {
      SelectToggleGroup = s;
      // For members A, B and C with s = B, only B ends on; passing null turns every member off.
      foreach(coreButtonToggleExpander c in _ToggleGroupList)
      {
        c.SetActiveOn(c == SelectToggleGroup);
      }
    }

    
    public override void OnPointerClick(PointerEventData eventData)
    {   
      base.OnPointerClick(eventData);

      if(_ToggleGroup != null)
      {
        _ToggleGroup.SetToggleGroup(this);
      }
    }
  }
}
