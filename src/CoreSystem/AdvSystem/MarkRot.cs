using UnityEngine;

namespace CoreSystem.AdvSystem{
	public class MarkRot : MonoBehaviour {
		public float speed = 180;
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			// Spins clockwise at speed degrees per second.
			transform.Rotate (0,0,-speed * Time.deltaTime);
		}
	}
}
