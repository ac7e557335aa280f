/*
 * Loops a four-sprite animation on this object's SpriteRenderer and every frame reapplies tint,
 * position, rotation and scale from public fields that MainCameraHandler.SetEfx fills.
 */
using UnityEngine;

namespace CoreSystem.AdvSystem{
	public class EffectSlide : MonoBehaviour {
		public Vector3 pos;
		public Vector3 rot;
		public Vector3 scale = Vector3.one;
		public Sprite [] image;
		private float _times ;
		private int _count ; 
		public float time = .2f;  
		public float speed = 1f;
		private SpriteRenderer parent;
		public Color imageColor = Color.white;

		void Start () {
			parent = GetComponent<SpriteRenderer>();
			pos = transform.localPosition;
			ValueReset();
		}

		public void ValueReset ()	//値のリセット
		{
			_times = 0f;
			_count = 0;
			time = .2f;
			speed = 1;
		}
		void Update () {
			_times += Time.deltaTime;
			_times %= time* speed;
			// frame is 0 to 3, so image needs at least four sprites.
			var frame = (int)(_times / (time * speed / 4));
			parent.sprite = image[frame];
			parent.color = imageColor;
			
			transform.localPosition = new Vector3 (0f, 0f, 500f) + pos;
			transform.localEulerAngles = rot;
			transform.localScale = scale;

		}
	}
}
