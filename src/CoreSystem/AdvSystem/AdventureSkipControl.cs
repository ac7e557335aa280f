/*
 * Gives the scene-skip overlay its panel and info text, and tracks only whether it is open through
 * IsShow; its click, key and modal hooks do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem
{
    public class AdventureSkipControl : ControlBase
    {

        [SerializeField]
        [SetComponent("SkipImage")]
        public GameObject sceneSkipPanel;

        [SetComponent("SkipImage/TextInfo")]
        public Text sceneSkipInfo;


        private void Start()
        {
        }

        private void Update()
        {

        }

        /// <summary>
        /// OnOpen and OnClose end at once with yield break, so a caller running either coroutine
        /// sees only the IsShow change, with no frames spent.
        /// </summary>
        public override IEnumerator OnOpen()
        {
            IsShow = true;
            yield break;
        }

        public override IEnumerator OnClose()
        {
            IsShow = false;
            yield break;
        }

        public override void OnRightClick()
        {
        }

        public override void OnClick()
        {
        }

        public override void OnAddModal()
        {
        }

        public override void OnKeyUpdate()
        {
        }
    }
}
