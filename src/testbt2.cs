/*
 * Provides test buttons for textViewControl. onTestbt queues two hand-built pages and shows them.
 * onTestbt2 loads the pages for idname from the CSV resource named by filename.
 */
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
		textview.clearViewData ();
		textViewControlData page = new textViewControlData ();
		page.text = "テストメッセージ;見たいな感じですよ;あああああいいいいいうううううえええええおおおおおあああああいいいいい;";
		// posover is set so that slot 0 uses this layout (x 100). Slot 1 keeps whatever transform
		// it already has.
		page.image[0].image = "advChars/cn03_111";
		page.image[0].pos.x = 100f;
		page.image[0].posover = true;
		page.image[1].image = "advChars/cn07_a110";
		textview.setViewData (page);

		page = new textViewControlData ();
		page.text = "テストメッセージ２２２;あああああいいいいい;うううううえええええ;おおおおおあああああいいいいい;";
		page.image[0].image = "advChars/cn08_130";
		page.image[0].pos.x = 0f;
		page.image[0].scale.x = 0.5f;
		page.image[0].rot = 45f;
		page.image[0].posover = true;
		page.image[1].image = "advChars/cn09_110";
		textview.setViewData (page);

		// With a null callback, nothing runs when the last page is dismissed.
		textview.showTextData (null);
	}

	public void onTestbt2() {
		textview.clearViewData ();
		textview.setViewDataFile (filename, idname);
		textview.showTextData (null);
	}
}
