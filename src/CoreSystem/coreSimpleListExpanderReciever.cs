/*
 * Forwards selection of the UI element it sits on to a coreSimpleListExpander. Set must be called
 * first to link the expander; until then OnSelect does nothing. On selection, it passes the
 * GameObject's Selectable to the expander's selectedEventExpander. GetSelectDirection returns the
 * neighbour of a Selectable in the configured navigation direction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

namespace CoreSystem
{
    /// <summary>
    /// リストのエキスパンダー
    /// </summary>
    [AddComponentMenu("Core/Expander/List/coreSimpleListExpanderReciever")]
    [DisallowMultipleComponent]
    public class coreSimpleListExpanderReciever : MonoBehaviour, ISelectHandler
    {
        /// <summary>
        /// エキスパンダー
        /// </summary>
        private coreSimpleListExpander _reciever;
        /// <summary>
        /// レクトトランスフォーム
        /// </summary>
        private RectTransform _rectTransform;
        /// <summary>
        /// 方向
        /// </summary>
        public coreSimpleListExpander.SelectDirect selectDirection;
        /// <summary>
        /// リストインデックス
        /// </summary>
        public int listIndex = -1;
        /// <summary>
        /// データ送信
        /// </summary>
        /// <param name="o">エキスパンダー</param>
        public void Set(coreSimpleListExpander o)
        {
            // Also caches the RectTransform of the GameObject.
            _reciever = o;
            _rectTransform = GetComponent<RectTransform>();
        }
        /// <summary>
        /// 選択時
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public void OnSelect(BaseEventData eventData)
        {
            if (_reciever != null)
            {
                // If the GameObject has no Selectable, GetComponent gives null and null is passed
                // on.
                Selectable s = GetComponent<Selectable>();
                _reciever.selectedEventExpander.SetSelect(s);
            }
        }
        /// <summary>
        /// 選択する
        /// </summary>
        /// <param name="s">選択オブジェクト</param>
        /// <returns></returns>
        Selectable GetSelectDirection(Selectable s)
        {
            // A null input gives null. A selectDirection value outside the four handled cases
            // returns s itself.
            if (s == null) return null;
            switch (selectDirection)
            {
                case coreSimpleListExpander.SelectDirect.up:
                    return s.navigation.selectOnUp;
                case coreSimpleListExpander.SelectDirect.down:
                    return s.navigation.selectOnDown;
                case coreSimpleListExpander.SelectDirect.left:
                    return s.navigation.selectOnLeft;
                case coreSimpleListExpander.SelectDirect.right:
                    return s.navigation.selectOnRight;
            }
            return s;
        }
    }
}
