/*
 * Base for screens on a Canvas with a CanvasGroup: subclasses supply open and close coroutines and
 * key handling, and the base adds input-lock helpers, lazy access to the shared "Dialog" modal,
 * and yes/no confirmation wrappers. findSelectable collects ICallUpdareDraw components from the
 * children, which CallUpdateDrawEvent later notifies, so it must run before that call. The lock
 * helpers pass through modalControl, and the first-target variant also records that target in
 * CoreSystem's backup. A right click is forwarded as a click on ReturnSelected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(CanvasGroup))]
public abstract class ControlBase : ComponentsBase, IEventSystemHandler
{
    public GameObject firstSelected;
    public GameObject ReturnSelected;

    [System.NonSerialized]
    public List<Selectable> selectableList;
    public List<ICallUpdareDraw> callUpdareDrawList;
    
	//================================================================================
	// オーバーライドメソッド
	//================================================================================
	abstract public IEnumerator OnOpen();
	abstract public IEnumerator OnClose();
	abstract public void OnKeyUpdate();
    //================================================================================
    // ベース：イベント系
    //================================================================================
    public bool focusActive = true;
    public virtual void OnAddModal()
    {
    }
    public virtual void OnRightClick()
    {
        // With ReturnSelected unset, whatever ExecuteEventClick does with null applies; subclasses
        // override this to change the back action.
        CoreModalControl.ExecuteEventClick(ReturnSelected);
    }
    public virtual void OnClick()
    {
    }
    
    public DialogControl dialogcontrol
    {
        get
        {
            // Unity's overloaded bool test is false for a missing or destroyed object, so the
            // lookup is retried on every get until a dialog is found, then cached.
            if(!_dialogControl)
            {
                var dialog = CoreModalControl.Instance.GetModal<DialogControl>("Dialog");
                if(dialog != null)
                {
                     _dialogControl = dialog;
                }
            }
            return _dialogControl;
        }
    }
    private DialogControl _dialogControl;
    private void FixedUpdate()
    {
    }
    
    private int pixelQuality = 4;
    /// <summary>
    /// Values 0–5 turn pixelPerfect off and 6–8 turn it on; any other value leaves the Canvas
    /// unchanged.
    /// </summary>
    public void SetQualityPixel(int quality)
    {
    	// 解像度を小さくすると、ピクセルパーフェクトをオフにして、解像度Uｐのためのおまじない
        switch (quality)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                this.GetComponent<Canvas>().pixelPerfect = false;
                break;
            case 6:
            case 7:
            case 8:
                this.GetComponent<Canvas>().pixelPerfect = true;
                break;
        }
    }
    public void findSelectable(){
        var children = GetAllChildren.GetAll(this.gameObject);
    	selectableList = new List<Selectable>();
        callUpdareDrawList = new List<ICallUpdareDraw>();
        // The scan includes every child returned by GetAllChildren.GetAll, and each child
        // contributes at most one ICallUpdareDraw.
        foreach(var child in children){
            var updateDraw = child.GetComponent<ICallUpdareDraw>();
    		if(updateDraw != null){
                callUpdareDrawList.Add(updateDraw);
    		}
        }
    }
    public void CallUpdateDrawEvent()
    {
        // Throws if findSelectable has not run yet, since the list is only created there.
        foreach(var updateDraw in callUpdareDrawList)
        {
            updateDraw.OnCallUpdareDraw();
        }
    }
    protected void OnUnlockInputFirst()
    {
        OnUnlockInputFirst(firstSelected);
    }
    protected void OnUnlockInputFirst(GameObject selectTarget)
    {
        // SetLock runs first even when selectTarget is null.
        modalControl.SetLock(true, selectTarget);
        if(selectTarget){
            // The backup target changes only for a non-null selectTarget, so a null keeps the previous
            // backup.
            CoreSystem.coreExpanderEventBase.backupSelectTarget = selectTarget;
        }
    }
    protected void OnUnlockInput()
    {
        modalControl.SetLock(true);
    }
    protected void OnlockInput()
    {
        modalControl.SetLock(false);
    }
    /// <summary>
    /// Shows a YesNo dialog; on yes, an empty chk runs ac with obj, otherwise chk is shown as a
    /// Check dialog and ac is not run.
    /// </summary>
    public void DialogFunction(string chk, object obj, Action<object> ac, string txt, bool show, ControlBase cb)
    {
        dialogcontrol.QueueDialogSwitch(txt,
        (bool b) =>
        {
            if(b){
                if(chk == string.Empty){
                    ac(obj);
                }else{
                    dialogcontrol.QueueDialog(chk, null, DialogControl.Mode.Check);
                }
            }
        },
        DialogControl.Mode.YesNo, show, cb);
    }
    public void DialogFunction(Action ac, string txt, bool show, ControlBase cb)
    {
        dialogcontrol.QueueDialogSwitch(txt,
        (bool b) =>
        {
            if(b){
                ac();
            }
        },
        DialogControl.Mode.YesNo, show, cb);
    }

    /// <summary>
    /// Same check without confirmation; on success cb is reopened by starting its OnOpen coroutine
    /// on cb itself.
    /// </summary>
    public void DialogFunction(string chk, object obj, Action<object> ac, ControlBase cb)
    {
        if(chk == string.Empty){
            ac(obj);
            if(cb != null){
                cb.StartCoroutine(cb.OnOpen());
            }
        }else{
            dialogcontrol.QueueDialog(chk, null, DialogControl.Mode.Check);
        }
    }

    /// <summary>
    /// Returns the previous parent so callers can restore it, or null when tar is null. The moved
    /// object is centered on its anchors and its scale is reset to one.
    /// </summary>
    public Transform SetParentObject(RectTransform tar, Transform parent)
    {
        Transform previousParent = null;
        if(tar != null)
        {
            previousParent = tar.parent;
            tar.parent = parent;
            tar.anchoredPosition = Vector2.zero;
            tar.localScale = Vector3.one;
        }
        return previousParent;
    }

}
[System.Obsolete]
public abstract class ControlBaseT<T>: ControlBase
{
    /// <summary>
    /// The SetComponent attribute is given "this" as its argument; ViewBase gives read-only access
    /// to the stored value.
    /// </summary>
    [SerializeField, SetComponent("this")]
	protected T _ViewBase;
	public T ViewBase {
		get { return _ViewBase; }
	}
}
