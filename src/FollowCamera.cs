/*
 * Turns this object each frame to face a target chosen by number from a fixed table of scene
 * object names, keeping its own height so it turns only around the vertical axis.
 */
using UnityEngine;

/// <summary>
/// ターゲットキャラクターに顔を向ける処理
/// </summary>
public class FollowCamera : MonoBehaviour
{
	public Transform target = null;

	private string[] targetName =
	{
		string.Empty,
		"bg3d",
		"bg_Sprite0",
		"bg_Sprite1",
		"bg_Sprite2",
		"bg_Sprite3",
		"bg_Sprite4",
		"bg_Sprite5",
		"bg_Sprite6",
		"bg_Sprite7",
		"Sprite0",
		"Sprite1",
		"Sprite2",
		"Sprite3",
		"Sprite4",
		"Sprite5",
		"Sprite6",
		"Sprite7",
		"Sprite8",
		"Sprite9",
	};


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if(target != null) {
			Vector3 pos = target.transform.position;
			pos.y = transform.position.y;
			transform.LookAt (pos);
		}
	}
	
	public void setTarget(int n)
	{
		// 0 clears the target; 1 to 19 look up a name by index, such as 1 for "bg3d".
		if (n != 0) {
			target = GameObject.Find (targetName [n]).GetComponent<Transform> ();
		} else {
			target = null;
		}
	}
}
