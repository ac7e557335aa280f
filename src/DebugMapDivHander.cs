/*
 * Holds three text fields and an info field, which start empty and are emptied again whenever a
 * page number is set through OnSetPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMapDivHander : MonoBehaviour
{
	[SerializeField] Text _text0;
	[SerializeField] Text _text1;
	[SerializeField] Text _text2;
	[SerializeField] Text _infotext;

	int _page;
	void Start()
	{
		_text0.text = string.Empty;
		_text1.text = string.Empty;
		_text2.text = string.Empty;
		_infotext.text = string.Empty;
	}


	// Update is called once per frame
	void Update()
	{
	}

	public void OnSetPage(int n)
	{
		_page = n;
		OnChange();
	}

	public string GetSpace(string s)
	{
		// Pads with full-width spaces and keeps ten characters: "abc" gains seven spaces, and
		// longer text is cut to ten.
		s = s + "　　　　　　　　　　";
		return s.Substring(0, 10);
	}

	public void OnChange()
	{
		_text0.text = string.Empty;
		_text1.text = string.Empty;
		_text2.text = string.Empty;
		_infotext.text = string.Empty;
	}
}
