/*
 * Keeps the story backlog and shows it as a scrolling window. SetLog adds name, text and voice
 * entries to a static list that drops its oldest entry past lineMax. The window recycles a fixed
 * row of panels: LogUpdate moves them by the scroll position of m_logBackPanel and DrawLog fills
 * them from the newest entry backward, using the last panel as a spare row at the edge.
 * OnUpDownList moves that scroll position in steps of 80. LogUpdate and DrawLog index panels 0, 8
 * and 9 directly, so at least ten panels must be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem
{
    public class CanvasLogControl : ControlBase
    {

        /// <summary>
        /// Static, so every instance writes to and reads the same backlog, and it outlives any one
        /// window.
        /// </summary>
        static List<LogControlData> backLog = new List<LogControlData>();

        private AdvDataControlUser controlData;

        [SerializeField]
        [SetComponent("logObject")]
        private GameObject m_logObject;


        [SerializeField]
        private GameObject[] m_logPanels;

        [SerializeField]
        [SetComponent("logObject/logPanel/Panel")]
        private RectTransform m_logBackPanel;

        [SerializeField]
        [SetComponent("logObject/logScrollbar")]
        private Scrollbar m_logScrollbar;

        public bool logWindowEnable = false;

        /// <summary>
        /// Cap on backLog: with 20, the 21st SetLog removes index 0, keeping the newest 20.
        /// </summary>
        [SerializeField]
        private int lineMax = 20;

        public override void ResetControlComponents()
        {
            SetControlComponents();
        }

        public override void SetControlComponents()
        {
        }

        private void Awake()
        {
            // Keeps the log hidden from the start until OnOpen turns it on.
            m_logObject.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {
            // The loop stops before the last panel, so every panel but the last starts hidden and
            // the last stays as it was.
            for (int i = 0; i < m_logPanels.Length - 1; i++)
            {
                m_logPanels[i].SetActive(false);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }



        public void LogUpdate()
        {
            if (backLog.Count > 0 && IsShow)
            {
                // Offsets the panels by the remainder of the scroll within one row, so they seem
                // to move smoothly; rowsScrolled is the number of whole rows scrolled. With unit 80 and
                // scroll y 200, offset is 160, mod is 0 and rowsScrolled is 2.
                float unit = m_logPanels[0].GetComponent<RectTransform>().sizeDelta.y;
                float offset = m_logBackPanel.anchoredPosition.y - unit / 2;
                float mod = offset % unit;
                float rowsScrolled = Mathf.Abs(offset / unit);


                for (int i = 0; i < m_logPanels.Length; i++)
                {
                    RectTransform panelRect;
                    panelRect = m_logPanels[i].GetComponent<RectTransform>();

                    panelRect.anchoredPosition = new Vector2(0, unit / 2 + mod + i * unit);
                }

                RectTransform spareRect;

                // Panel 9 is the spare: when panel 0 sits below zero it is placed one row past
                // panel 8, when above zero one row before panel 0, and at exactly zero it stays
                // where it was.
                spareRect = m_logPanels[9].GetComponent<RectTransform>();
                float nowview = m_logPanels[0].GetComponent<RectTransform>().anchoredPosition.y;
                float nowview2 = m_logPanels[8].GetComponent<RectTransform>().anchoredPosition.y;
                if (nowview < 0)
                {
                    spareRect.anchoredPosition = new Vector2(0, nowview2 + unit);

                }
                else if (nowview > 0)
                {
                    spareRect.anchoredPosition = new Vector2(0, nowview - unit);

                }

                // The cast drops the fraction, so 2.7 rows scrolled draws from two rows back.
                DrawLog((int)rowsScrolled);
            }
        }

        public void SetLog(string nm, string tx, string vc)
        {
            // Entries with empty text are skipped even with a name. A non-empty name is stored
            // inside 【】 brackets, and the voice is kept as given.
            if (!string.IsNullOrEmpty(tx))
            {
                if (!string.IsNullOrEmpty(nm))
                {
                    nm = string.Format("【{0}】", nm);
                }
                backLog.Add(new LogControlData(nm, tx, vc));
                if (backLog.Count > lineMax)
                {
                    backLog.RemoveAt(0);
                }
                Debug.Log("logset(" + backLog.Count + ")= ");
            }
        }

        public void Show()
        {
            // A second Show while shown does nothing, so the modal is activated only once.
            if (IsShow)
            {
                return;
            }
            IsShow = true;
            CoreModalControl.Instance.activeModal(gameObject);
        }

        protected void ShowEnd()
        {
        }

        public void Hide()
        {
            CoreModalControl.Instance.restorModal(gameObject);
        }

        protected void HideEnd()
        {
            // Puts the log at (1280, 720), the same place OnClose moves the log object to.
            rectTransform.anchoredPosition = new Vector2(1280, 720);
            logWindowEnable = false;
            m_logObject.SetActive(false);
            IsShow = false;
        }

        public void DrawLog(int n)
        {
            float unit = m_logPanels[0].GetComponent<RectTransform>().sizeDelta.y;
            // startLine counts back from the newest entry by n rows and is clamped to a valid
            // index; the panels then list entries from newer to older, each only while one is left.
            int startLine = (backLog.Count - 1) - n;
            startLine = startLine < 0 ? 0 : startLine;
            startLine = startLine >= backLog.Count ? backLog.Count - 1 : startLine;

            // Example: with 20 entries and n = 2, startLine is 17 and panels 0 to 8 show entries
            // 17 down to 9; the last panel is left to the spare step below.
            for (int i = 0, j = startLine; i < m_logPanels.Length - 1; i++, j--)
            {
                if (j >= 0)
                {
                    m_logPanels[i].GetComponent<LogPanelHandler>().SetLogView(backLog[j]);
                    m_logPanels[i].SetActive(true);
                }
                else
                {
                    m_logPanels[i].SetActive(false);
                }
            }

            float nowview = m_logPanels[0].GetComponent<RectTransform>().anchoredPosition.y;

            // The spare gets entry startLine - 9, the next older one after the nine shown, when
            // scrolled below zero, and startLine + 1 when above zero; for startLine 17 those are 8
            // and 18.
            if (nowview < 0 && startLine > 9)
            {
                m_logPanels[9].GetComponent<LogPanelHandler>().SetLogView(backLog[startLine - 9]);
            }
            else if (nowview > 0 && backLog.Count > 0)
            {
                m_logPanels[9].GetComponent<LogPanelHandler>().SetLogView(backLog[startLine + 1]);
            }
            // Content height is one row per entry: 20 entries of 80 give 1600, which sets the
            // lower scroll bound in OnUpDownList.
            m_logBackPanel.sizeDelta = new Vector2(1280, backLog.Count * unit);
        }



        public override IEnumerator OnOpen()
        {
            // Only the first open shows the panel, stops the playing voice, resets its position,
            // locks focus onto the first panel and draws; later opens while shown do nothing.
            if (!IsShow)
            {
                IsShow = true;

                m_logObject.SetActive(true);
                soundManager.StopVoice();
                m_logObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CoreModalControl.Instance.SetLock(true, m_logPanels[0]);
                LogUpdate();
  
            }
            yield break;
        }

        public override IEnumerator OnClose()
        {
            // Runs every time, with no IsShow check, and leaves the log hidden and off at (1280,
            // 720).
            soundManager.StopVoice();
            m_logObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(1280, 720);
            logWindowEnable = false;
            m_logObject.SetActive(false);
            IsShow = false;
            yield break;
        }

        public override void OnKeyUpdate()
        {
            // Cancel and AvgLog both close through OnRightClick, which clicks the log's own
            // button.
            if (Input.GetButtonDown("Cancel") || Input.GetButtonDown("AvgLog"))
            {
                OnRightClick();
            }
        }

        public void OnUpDownList(bool b)
        {
            Vector2 nowPos = m_logBackPanel.anchoredPosition;
            Vector2 nowSize = m_logBackPanel.sizeDelta;


            if (b)
            {
                // One step is a row of 80 snapped to a multiple of 80, and it is clamped between 0
                // and the content height minus one 720 high screen, a bound never above 0.
                nowPos.y -= 80;
                // Snapping rounds down: from y = -40, stepping gives -120, and -120 / 80 = -1.5
                // floors to -2, so y becomes -160. With 1600 of content the lower bound is min(0,
                // -880) = -880.
                nowPos.y = Mathf.Floor(nowPos.y / 80) * 80;
                if (nowPos.y < Mathf.Min(0, -nowSize.y + 720))
                {
                    nowPos.y = Mathf.Min(0, -nowSize.y + 720);
                }
                m_logBackPanel.anchoredPosition = nowPos;
            }
            else
            {
                nowPos.y += 80;
                // Stepping the other way from -160 gives -80, which stays -80 after snapping;
                // anything above 0 is set back to 0.
                nowPos.y = Mathf.Floor(nowPos.y / 80) * 80;
                if (nowPos.y > 0)
                {
                    nowPos.y = 0;
                }
                m_logBackPanel.anchoredPosition = nowPos;
            }
        }

        public override void OnRightClick()
        {
            CoreModalControl.ExecuteEventClick("logObject/logButton");
        }

        public override void OnClick()
        {
        }

        public override void OnAddModal()
        {
        }
    }
}
