using UnityEngine;

public class SpriteBillboard : MonoBehaviour {

	// スプライトに追従させるカメラ
	public Camera targetCamera;
	
	// Use this for initialization
	void Start () {
		// This replaces any camera set in the inspector with the main camera; if the scene has no
		// main camera, nothing turns.
		targetCamera = Camera.main;
	}
	
	
	/// <summary>
	/// LookAt points the local +Z axis at the camera.
	/// </summary>
	void Update () {
		///カメラが未登録ならば処理しない
		if ((null != targetCamera) && base.enabled) {

			// カメラの座標を取得する
			Vector3 vec = targetCamera.transform.position;
			
			// スプライトの向きを更新
			this.transform.LookAt( vec );
		}
	}
}
