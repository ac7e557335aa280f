/*
 * Holds one backlog entry: the speaker name, the message text and a voice key, filled through
 * SetData by the second constructor or set directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem{
	public class LogControlData {
		public string text = string.Empty;
		public string voice = string.Empty;
		public string name = string.Empty;

        public LogControlData()
        {
        }

        public LogControlData(string nm, string tx, string vc)
        {
            SetData(nm, tx, vc);
        }

        public void SetData(string nm, string tx, string vc)
        {
            // A voice of "stop" is stored as empty, so LogPanelHandler hides the voice icon and
            // plays nothing for this entry.
            if (vc == "stop")
            {
                vc = string.Empty;
            }
            text = tx;
            voice = vc;
            name = nm;
        }
    }
}
