/*
 * Repeatedly slides an Image from its start position along x by posx over time seconds, then jumps
 * back; with fead on, alpha falls from 1 to 0 along the way, for example 0.5 at halfway.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem{
	public class MarkSlide : MonoBehaviour {
		private Vector3 pos;
		private float par;
		private float times;
		public bool fead;
		public float posx;
		public float time;
		private Image parent;
		void Start () {
			parent = GetComponent <Image>();
			pos = transform.localPosition;
			times = 0f;
			par = 0;
		}
	
		void Update () {
			times += Time.deltaTime;
			
			if(times > time){
				times = 0;
			}
			par = times / time;
			transform.localPosition = new Vector3 (pos.x+posx*par,pos.y,pos.z);
			if(fead){
				Color c = parent.color;
				c.a = 1-par;
				parent.color = c;
			}
		}
	}
}
