/*
 * Starts the root manager from this component's Unity Start callback.
 */
using UnityEngine;

using CoreSystem.RootManagers;

namespace CoreSystem.RootManagers{
	public class RootManagerStart : MonoBehaviour {

		//	とりあえず動くようにSTART
		void Start () {
			RootManager.StartRootManager();
		}
	}
}
