/*
 * Empty MonoBehaviour with an empty public constructor; it holds no state.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class EditSevedatas : MonoBehaviour {
	public EditSevedatas () {
	}
}
