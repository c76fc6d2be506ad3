/*
 * On the first Instance read it makes a new GameObject and adds one T to it; later reads reuse
 * that T.
 */
using UnityEngine;

public class Singletone<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;

	public static T Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameObject ().AddComponent<T> ();
			}
			return mInstance;
		}
	}
}
