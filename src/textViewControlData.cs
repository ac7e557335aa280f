/*
 * Holds page data for textViewControl: text with ';' line breaks, a name, a sound key and three
 * image slots. Each slot has a resource path and a layout that is applied only when posover is
 * true. Both constructors fill all three slots. The copying constructor makes new slot objects
 * rather than sharing the source's.
 */
using UnityEngine;

public class textViewControlData
{
	public string text;
	public string name;
	public string sound;

	public class textViewControlDataImage
	{
		public string image;
		public Vector3 pos;
		public Vector3 scale;
		public float rot;
		public bool posover;

		public textViewControlDataImage() {
			image = string.Empty;
			pos = Vector3.zero;
			// Scale starts at one, so a slot that gets only a position still draws at native size.
			scale = Vector3.one;
			rot = 0;
			posover = false;
		}

		public textViewControlDataImage(textViewControlDataImage d) {
			image = d.image;
			pos = d.pos;
			scale = d.scale;
			rot = d.rot;
			posover = d.posover;
		}
	}
	public textViewControlDataImage[] image = new textViewControlDataImage[3];
	
	public textViewControlData() {
		image[0] = new textViewControlDataImage ();
		image[1] = new textViewControlDataImage ();
		image[2] = new textViewControlDataImage ();
		text = string.Empty;
		name = string.Empty;
		sound = string.Empty;
	}
	
	public textViewControlData(textViewControlData d) {
		image[0] = new textViewControlDataImage( d.image[0] );
		image[1] = new textViewControlDataImage( d.image[1] );
		image[2] = new textViewControlDataImage( d.image[2] );
		text = d.text;
		name = d.name;
		sound = d.sound;
	}
}
