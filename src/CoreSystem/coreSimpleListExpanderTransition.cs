/*
 * Stands at one end of a coreSimpleListExpander and acts when it gets selection: it scrolls the
 * list one step in its direction, or, once the list is already at that end, hands focus to the
 * list's outside neighbour. SetInit must tie it to its list before it can be selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
    /// <summary>
    /// リストのエキスパンダー
    /// </summary>
    [AddComponentMenu("Core/Expander/List/coreSimpleListExpanderTransition")]
    [DisallowMultipleComponent]
    public class coreSimpleListExpanderTransition : Selectable
    {
        /// <summary>
        /// 選択方向
        /// </summary>
        public coreSimpleListExpander.SelectDirect selectDirect;
        /// <summary>
        /// スクロール本体
        /// </summary>
        public coreSimpleListExpander coreSimpleList;
        /// <summary>
        /// アップデート
        /// </summary>
        void Update()
        {
        }
        /// <summary>
        /// 初期化する
        /// </summary>
        /// <param name="c">リストの本体</param>
        public void SetInit(coreSimpleListExpander c)
        {
            transition = Transition.None;
            // Mode None keeps arrow keys from moving off this control by themselves, so selection
            // leaves it only through OnSelect.
            navigation = new Navigation() { mode = Navigation.Mode.None };
            coreSimpleList = c;
        }
        /// <summary>
        /// 選択時
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public override void OnSelect(BaseEventData eventData)
        {
            GameObject o = coreSimpleList.gameObject;
            if (selectDirect == coreSimpleListExpander.SelectDirect.up)
            {
                if (coreSimpleList.IsStart) o = coreSimpleList.NavigationUp != null ? coreSimpleList.NavigationUp : o;
                else coreSimpleList.SetScroll(1f);
            }
            else if (selectDirect == coreSimpleListExpander.SelectDirect.down)
            {
                if (coreSimpleList.IsEnd) o = coreSimpleList.NavigationDown != null ? coreSimpleList.NavigationDown : o;
                else coreSimpleList.SetScroll(-1f);
            }

            // Focus always moves on: to the list's own object, unless a neighbour was picked at
            // the list's end. This control therefore never keeps selection.
            CoreModalControl.SetfocusActiveSelect(o);
        }
    }
}
