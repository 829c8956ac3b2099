/*
 * Starts coroutines for code that has no MonoBehaviour of its own. The first call creates a hidden
 * host object, which is kept across scene loads while playing, and later calls reuse it.
 */
using UnityEngine;
using System.Collections;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;
		
		public static Coroutine Start( IEnumerator coroutine)
		{
			if (mInstance==null)
			{
				var obj = new GameObject("_Coroutiner");
				obj.hideFlags = HideFlags.HideAndDontSave;
				mInstance = obj.AddComponent<CoroutineManager>();
				if (Application.isPlaying) UnityEngine.Object.DontDestroyOnLoad (obj);
			}

			return mInstance.StartCoroutine( coroutine );
		}
	}
}
