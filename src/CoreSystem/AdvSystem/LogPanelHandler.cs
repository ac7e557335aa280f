/*
 * Draws one backlog row: a LogControlData entry fills the name and text labels, the voice icon
 * shows only when the entry has a voice key, and OnPlayVoice replays that key later. As an
 * ICoreSimpleListExpander row it is redrawn through OnDrawData, where a null entry hides the
 * panel, and SetColor gives a highlighted row a faint tint.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem
{
    public class LogPanelHandler : ComponentsBase, ICoreSimpleListExpander
    {
	    #region Variables Declarations

	    [SerializeField, SetComponent("panel")]
	    private GameObject _panel;
	    [SerializeField, SetComponent("panel/NameText")]
	    private Text nametext;
	    [SerializeField, SetComponent("panel/Text")]
	    private Text logtext;
	    [SerializeField, SetComponent("panel/VoiceImage")]
	    private GameObject VoiceImage;
	    [SerializeField, SetComponent("this")]
	    private Button m_panelButton;

	    private string voiceName = string.Empty;

	    #endregion
	    
	    #region Predefined Methods

	    /// <summary>
	    /// Both overrides take the Button on this same object, which SetColor needs.
	    /// </summary>
	    public override void ResetControlComponents()
	    {
		    m_panelButton = GetComponent<Button>();
		    
	    }

	    public override void SetControlComponents()
	    {
		    m_panelButton = GetComponent<Button>();
	    }

	    void Awake () {

	    }

	    void Start () {
		    
		    
	    }

	    // Update is called once per frame
	    void Update () {

	    }
	    #endregion

	    #region Methods

	    public void SetActive(bool b)
	    {
		    _panel.SetActive(b);
	    }

	    public void SetColor(bool highlight)
	    {
		    ColorBlock c = m_panelButton.colors;
		    if (highlight)
		    {
			    c.normalColor = new Color(1f, 1f, 1f, .1f);
		    }
		    else
		    {
			    c.normalColor = new Color(1f, 1f, 1f, .0f);
		    }
		    m_panelButton.colors = c;
	    }

	    public void SetLogView(LogControlData ld)
	    {
		    nametext.text = ld.name;
		    // Semicolons in stored text mark line breaks, so "Hi;there" shows on two lines.
		    logtext.text  = ld.text.Replace(";", "\n");
		    voiceName     = ld.voice;
		    if (VoiceImage)
		    {
			    VoiceImage.SetActive(string.IsNullOrEmpty(voiceName) == false);
		    }
	    }

	    public void OnPlayVoice()
	    {
		    // voiceName holds the value from the last SetLogView or OnDrawData; empty means
		    // nothing plays.
		    if (string.IsNullOrEmpty(voiceName) == false)
		    {
			    soundManager.PlayVoice(voiceName, false, GameDatas.Instance.optoinData.audioOption);
		    }
	    }
	    #endregion

	    #region Event Handlers

	    public void OnDrawData(object dat, bool en, int ix)
	    {
		    if (dat != null)
		    {
			    LogControlData ld = (LogControlData) dat;
			    nametext.text = ld.name;
			    logtext.text  = ld.text.Replace(";", "\n");
			    voiceName     = ld.voice;
			    if (VoiceImage)
			    {
				    VoiceImage.SetActive(string.IsNullOrEmpty(voiceName) == false);
			    }
		    }
		    // A null entry hides only the child panel; the labels and voiceName keep their
		    // previous values.
		    _panel.SetActive(dat != null);
	    }
	    #endregion
    }
}
