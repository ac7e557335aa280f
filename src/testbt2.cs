using UnityEngine;

public class testbt2 : MonoBehaviour {
	[SerializeField]
	private textViewControl textview;

	public string filename;
	public string idname;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onTestbt() {
		// Clears queued pages and hides the view before new pages are queued.
		textview.clearViewData ();
		textViewControlData d = new textViewControlData ();
		// Each ';' in text becomes a line break when the page is shown.
		d.text = "テストメッセージ;見たいな感じですよ;あああああいいいいいうううううえええええおおおおおあああああいいいいい;";
		d.image[0].image = "advChars/cn03_111";
		d.image[0].pos.x = 100f;
		// posover makes the viewer apply pos, scale and rot; without it the image keeps its
		// current layout.
		d.image[0].posover = true;
		d.image[1].image = "advChars/cn07_a110";
		textview.setViewData (d);

		d = new textViewControlData ();
		d.text = "テストメッセージ２２２;あああああいいいいい;うううううえええええ;おおおおおあああああいいいいい;";
		d.image[0].image = "advChars/cn08_130";
		d.image[0].pos.x = 0f;
		d.image[0].scale.x = 0.5f;
		d.image[0].rot = 45f;
		d.image[0].posover = true;
		d.image[1].image = "advChars/cn09_110";
		textview.setViewData (d);

		// No callback is passed, so nothing runs when the last page closes.
		textview.showTextData (null);
	}

	public void onTestbt2() {
		textview.clearViewData ();
		textview.setViewDataFile (filename, idname);
		textview.showTextData (null);
	}
}
