/*
 * Extends a Toggle with selection behaviour and provides static helpers that find or switch on
 * toggles under a ToggleGroup by name, by index, by a number inside the name, or by a bool. Each
 * helper collects Toggle components with GetComponentsInChildren, so an "index" means the order in
 * which that call returns them, not the toggles registered with the group. Most setters first
 * switch every toggle off with SetAllTogglesOff and then switch on at most one match. Update keeps
 * enabledEvent equal to the inverse of isOn for grouped toggles unless m_SetUnlock is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
    /// <summary>
	/// トグルのエキスパンダー
	/// </summary>
	[AddComponentMenu("Core/Expander/coreToggleExpander")]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Toggle))]
    public class coreToggleExpander : coreExpanderBase<Toggle>
    {
		/// <summary>
		/// 状態をセットする時にフォーカスされるか
		/// </summary>
        [SerializeField] bool SetSelectOn = false;
		/// <summary>
		/// グループに属さない単体のトグルか
		/// </summary>
		public bool IsToggle { get { return m_ButtonTarget.group == null; } }
        /// <summary>
        /// Reads and writes the wrapped Toggle's isOn directly.
        /// </summary>
        public bool isOn { 
            get { return m_ButtonTarget.isOn; }
            set { m_ButtonTarget.isOn = value; }
        }
		[SerializeField]
		protected bool m_SetUnlock = false;
        /// <summary>
        /// アップデート
        /// </summary>
        void Update()
        {
            // Applies only to toggles in a group when m_SetUnlock is false. A toggle that is on
            // gets enabledEvent false, and one that is off gets true; the value is assigned only
            // when it differs.
            if (!IsToggle && !m_SetUnlock && enabledEvent != !m_ButtonTarget.isOn) enabledEvent = !m_ButtonTarget.isOn;
		}
        /// <summary>
        /// 選択時
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			// Runs after the base handling. Switching the toggle on inside a ToggleGroup also
			// switches the other toggles in that group off.
			if (SetSelectOn) m_ButtonTarget.isOn = true;
        }
        /// <summary>
        /// 名前を指定してトグルを取得する
        /// </summary>
        /// <param name="tg"> トグルグループ </param>
        /// <param name="nm"> 名前</param>
        /// <returns></returns>
        public static Toggle GetToggle(ToggleGroup tg, string nm)
		{
			if (tg == null)
				return null;

			var tgs = tg.GetComponentsInChildren<Toggle>();
			// Returns the first child toggle whose GameObject name equals nm exactly, or null if
			// none matches.
			return tgs.FirstOrDefault(a => a.gameObject.name == nm);
		}
        /// <summary>
        /// 名前を指定して選択させる
        /// </summary>
        /// <param name="tg"> トグルグループ </param>
        /// <param name="nm"> 名前</param>
        public static void SetToggleGroup(ToggleGroup tg, string nm)
		{
			if (tg == null)
				return;

			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			foreach (Toggle toggle in toggles)
			{
				// Turns on every toggle named nm and turns off every other toggle, without calling
				// SetAllTogglesOff first.
				if (toggle.gameObject.name == nm)
				{
					toggle.isOn = true;
					Debug.Log("SetToggleGroup= " + nm);
				}
				else
				{
					toggle.isOn = false;
				}
			}
		}
		public static bool GetToggleGroupBool(ToggleGroup tg)
		{
			if (tg == null)
				return false;
			
			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			// Needs at least two child toggles because index 1 is read. This pairs with
			// SetToggleGroup(tg, bool), which switches index 1 on for true.
			if(toggles[1].isOn)
				return true;
			
			return false;
		}
        /// <summary>
        /// 名前を指定して選択させる Transform を指定
        /// </summary>
        /// <param name="tf">Transform 親の</param>
        /// <param name="ts">Transform 子の名前</param>
        /// <param name="nm">ボタンの本体の名前</param>
        public static void SetToggleGroup(Transform tf, string ts, string nm)
		{
			if (tf == null) return;
			if (string.IsNullOrEmpty(ts)) return;
			// ts is a child path under tf, and the child found there must have a ToggleGroup
			// component. If no toggle is named nm, every toggle stays off.
			var group = tf.Find(ts);
			if (group == null) return;
			group.GetComponent<ToggleGroup>().SetAllTogglesOff();
			Toggle[] toggles = group.GetComponentsInChildren<Toggle>();
			Debug.Log("SetToggleGroup(" + group.name + ").get= " + toggles.Length);
			foreach (Toggle toggle in toggles)
			{
				if (toggle.gameObject.name == nm)
				{
					toggle.isOn = true;
					return;
				}
			}
		}
		/// <summary>
		/// 選択中のトグルの番号を返す
		/// </summary>
		/// <param name="tg">トグルグループ</param>
		/// <returns></returns>
		public static int GetToggle(ToggleGroup tg)
		{
			if (tg == null)
				return -1;

			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			for (int i = 0; i < toggles.Length; i++)
			{
                // Returns the index of the first toggle that is on, or -1 when none is on or tg is
                // null.
                if (toggles[i].isOn) return i;
			}

			return -1;
		}
        /// <summary>
        /// 番号を指定して選択させる
        /// </summary>
        /// <param name="tg">トグルグループ</param>
        /// <param name="nm">番号</param>
        public static void SetToggleGroup(ToggleGroup tg, int nm)
		{
			if (tg == null)
				return;

			tg.SetAllTogglesOff();
			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			Debug.Log("SetToggleGroup(" + tg.name + ").get= " + toggles.Length);
            if(toggles.Length>0)
            {
                // An nm past the end leaves all toggles off. Example: with 3 toggles, nm=2
                // switches on the last one and nm=3 switches on none.
                if (nm < toggles.Length) toggles[nm].isOn = true;
            }
		}
        /// <summary>
        /// 名前に含まれる番号を指定して選択させる
        /// </summary>
        /// <param name="tg">トグルグループ</param>
        /// <param name="nm">番号</param>
        public static void SetToggleGroup2(ToggleGroup tg,int nm)
		{
			if (tg == null)
				return;
			tg.SetAllTogglesOff();
			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			Debug.Log("SetToggleGroup(" + tg.name + ").get= " + toggles.Length);
			foreach (Toggle toggle in toggles)
			{
				string[] splits = toggle.name.Split('_');
				// Each toggle name must have an integer between its first and second underscore
				// for int.Parse to succeed. Example: "Item_2" and "Item_2_a" both match nm 2.
				if (nm == int.Parse(splits[1]))
				{
					toggle.isOn = true;
					return;
				}
			}
		}
		/// <summary>
        /// bool で指定して選択させる
		/// </summary>
		/// <param name="tg">トグルグループ</param>
		/// <param name="nm">状態</param>
		public static void SetToggleGroup(ToggleGroup tg, bool nm)
		{
			if (tg == null)
				return;

			tg.SetAllTogglesOff();
			int n = nm ? 1 : 0;
			// false maps to index 0 and true to index 1. Unlike the other helpers, inactive
			// children are included here, so inactive toggles count toward the index.
			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>(true);
            if(toggles.Length>0)
            {
                if (n < toggles.Length) toggles[n].isOn = true;
            }
		}
		/// <summary>
		/// 文字列リストを指定して選択させる 番号で指定
		/// </summary>
		/// <param name="tg">トグルグループ</param>
		/// <param name="nm">番号</param>
		/// <param name="str">文字列リスト</param>
		public static void SetToggleGroup(ToggleGroup tg, int nm, string[] str)
		{
			if (tg == null)
				return;

			tg.SetAllTogglesOff();
			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			foreach (Toggle toggle in toggles)
			{
				// nm must be a valid index into str; the toggle whose name equals str[nm] is
				// switched on.
				if (toggle.gameObject.name == str[nm])
				{
					toggle.isOn = true;
					return;
				}
			}
		}
        /// <summary>
        /// 文字列リストを指定して選択させる bool で指定
        /// </summary>
        /// <param name="tg">トグルグループ</param>
        /// <param name="nm">状態</param>
        /// <param name="str">文字列リスト</param>
        public static void SetToggleGroup(ToggleGroup tg, bool nm, string[] str)
		{
			if (tg == null)
				return;

			tg.SetAllTogglesOff();
			int n = nm ? 1 : 0;
			Toggle[] toggles = tg.GetComponentsInChildren<Toggle>();
			foreach (Toggle toggle in toggles)
			{
				// false looks up the name str[0] and true looks up str[1], so str needs at least
				// two entries.
				if (toggle.gameObject.name == str[n])
				{
					toggle.isOn = true;
					return;
				}
			}
		}
	}
}
