/*
 * Shows a queue of text pages, each with up to three character images and an optional sound, one
 * page per click. Callers clear the queue, add pages with setViewData or setViewDataFile, then
 * call showTextData, which removes and draws the first page. Each click, or each release of Space,
 * Return or Enter, shows the next page. Once the queue is empty, the next click runs the callback
 * and deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class textViewControl : ComponentsBase, IPointerClickHandler
{

	[SerializeField]
	[SetComponent("textView_backPanel/textView_backText")]
	private Text m_textView_backText;

	
	/// <summary>
	/// aData holds the pages not yet shown and cData the page on screen. aData is created in Awake.
	/// </summary>
	List<textViewControlData> aData;
	textViewControlData cData;

	[SerializeField]
	[SetComponent("textView_Image{0}", 3)]
	private GameObject[] m_textView_Image = new GameObject[3];

	private UnityAction callback;
	private bool isViewDrawTexts = false;

	void Awake () {
		m_textView_backText.text = string.Empty;
		aData = new List<textViewControlData>();
		// The object stays hidden until a page is drawn.
		this.gameObject.SetActive (false);
	}
	
	void OnDestroy () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (this.gameObject.activeSelf)
		{
			if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
			{
				// Key releases are sent as a click, so the keyboard advances exactly like a tap.
				ExecuteEvents.Execute<IPointerClickHandler>(this.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			}
		}
	}
	void FixedUpdate() {
	}

	public void clearViewData() {
		aData.Clear ();
		isViewDrawTexts = false;
		this.gameObject.SetActive (false);
	}

	public void setViewData(textViewControlData page) {
		aData.Add (page);
	}

	public void setViewDataFile(string fileName, string id) {
		textViewCsvDecoder csv_decoder = new textViewCsvDecoder ();
		csv_decoder.setDecode (aData, fileName, id);
	}

	public void showTextData(UnityAction ac) {
		callback = ac;
		isViewDrawTexts = true;
		setViewDataExec ();
	}

	private void setViewDataExec() {
		if(aData.Count > 0) {
			// Taking from the front keeps pages in the order they were added. If the queue is
			// empty, nothing is drawn and the object stays as it was.
			cData = aData[0];
			aData.RemoveAt(0);
		} else {
			cData = null;
		}
		if(cData!=null) {
			// Each ';' becomes a line break. For example, "a;b;" splits into "a", "b" and "" and
			// gives "a\nb\n\n".
			string[] lines = cData.text.Split (';');
			string text = string.Empty;
			for(int i=0; i<lines.Length; i++) {
				text += lines[i]+"\n";
			}
			m_textView_backText.text = string.Empty;
			for(int i=0; i<3; i++) {
				Image mImage = m_textView_Image[i].GetComponent<Image>();
				RectTransform mRectTransform = m_textView_Image[i].GetComponent<RectTransform> ();

				textViewControlData.textViewControlDataImage slot = cData.image[i];
				// Each slot is hidden first, so an empty image name or a failed sprite load does
				// not leave the previous page's image showing.
				mImage.enabled = false;
				if(!string.IsNullOrEmpty(slot.image))
				{
					mImage.sprite = BinaryLoad.LoadSprite(slot.image);
					mImage.SetNativeSize();
					// Without posover, the slot keeps whatever position, scale and rotation it
					// last had, including one set by an earlier page.
					if(slot.posover) {
						mRectTransform.anchoredPosition = new Vector3(slot.pos.x, slot.pos.y, 0f);
						mRectTransform.localScale = new Vector3( slot.scale.x, slot.scale.y, 0f);
						mRectTransform.localEulerAngles = new Vector3(0, 0, slot.rot);
					}
					if(mImage.sprite != null)
					{
						mImage.enabled	= true;
					}
					Debug.Log("cData["+i+":"+slot.posover+"]= "+slot.pos.x+"x"+slot.pos.y+"x"+slot.scale.x+"x"+slot.scale.y+"x"+slot.rot);
				}
			}
			if(soundManager != null && !string.IsNullOrEmpty(cData.sound)) {
				soundManager.PlaySound("txt", cData.sound, 0f);
			}
			m_textView_backText.text = text;
			this.gameObject.SetActive (true);
		}
	}

	public void onClick() {
		if (soundManager != null) {
			soundManager.StopSound();
		}
		// The sound is stopped before moving on, so a page's sound does not carry over.
		if (aData.Count > 0) {
			setViewDataExec();
		} else {
			hideTextData();
		}
	}

	public void hideTextData() {
		if (callback != null) {
			callback.Invoke ();
		}
		// The callback is cleared after it runs, so it fires once per showTextData.
		callback = null;
		isViewDrawTexts = false;
		this.gameObject.SetActive (false);
	}
	
	//=============================================================
	public void OnPointerClick(PointerEventData eventData)
	{	
		onClick();
	}

}
