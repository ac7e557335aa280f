using System.Collections;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
    /// <summary>
    /// Choice list of the story screen: a modal over it while the choices are shown. A choice
    /// hands its position in the list to AdventureDataModel.onSelected.
    /// </summary>
    public class CanvasSelectHandler : ControlBase
    {
        [SerializeField]
        [SetComponent("./AdvMain/AdvPlayer")]
        private AdventureDataModel _advDataModel;

        [SerializeField]
        [SetComponent("Panel")]
        private GameObject _Target;

        /// <summary>
        /// One button a choice (Select_0 to Select_6); each button's buttonIndex is its place here.
        /// </summary>
        [SerializeField]
        [SetComponent("Panel/Button{0}", 7)]
        private coreButtonExpander[] _button = new coreButtonExpander[7];

        private void Start()
        {
            CoreModalControl.Instance.addModal(gameObject);
        }

        public void selectReset()
        {
            _Target.SetActive(false);
            foreach (var b in _button)
            {
                b.gameObject.SetActive(false);
            }
        }

        public void selectSet(int n, string text, Color color)
        {
            _button[n].LabelTarget.text = text;
            _button[n].LabelTarget.color = color;
            _button[n].gameObject.SetActive(true);
        }

        /// <summary>
        /// Hiding ends the choice: the modal closes and the story screen gets the input back.
        /// </summary>
        public void selectShow(bool b)
        {
            _Target.SetActive(b);
            if (!b)
            {
                CoreModalControl.Instance.restorModal(gameObject);
            }
        }

        /// <summary>
        /// The choice to focus again when a screen opened over the choices closes: the focused
        /// one, or the first.
        /// </summary>
        public GameObject GetSelectedBack()
        {
            GameObject g = modalControl.SelectedGameObject;
            foreach (var b in _button)
            {
                if (b.gameObject == g)
                {
                    return g;
                }
            }
            return _button[0].gameObject;
        }

        // Wired to each choice button's click.
        public void OnSelectDone(coreButtonEventData e)
        {
            _advDataModel.onSelected(e.buttonIndex);
        }

        public override IEnumerator OnOpen()
        {
            // The first open shows the list and focuses the first choice; coming back from a
            // screen opened over it only unlocks input.
            if (!IsShow)
            {
                IsShow = true;
                _Target.SetActive(true);
                OnUnlockInputFirst(_button[0].gameObject);
            }
            else
            {
                OnUnlockInput();
            }
            yield break;
        }

        public override IEnumerator OnClose()
        {
            OnlockInput();
            IsShow = false;
            _Target.SetActive(false);
            yield break;
        }

        /// <summary>
        /// The backlog can be read before choosing; AdventureUiControl focuses GetSelectedBack
        /// again when it closes.
        /// </summary>
        public override void OnKeyUpdate()
        {
            if (Input.GetButtonDown("HomeMode") || Input.GetAxisRaw("Mouse ScrollWheel") > 0)
            {
                CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/LogButton");
            }
        }
    }
}
