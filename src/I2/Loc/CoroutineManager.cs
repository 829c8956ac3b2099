/*
 * Lazily creates one hidden host object on the first read of pInstance and returns that same
 * component on every later read.
 */
using UnityEngine;

namespace I2.Loc
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static CoroutineManager pInstance{
			get{
				if (mInstance==null)
				{
					var obj = new GameObject("GoogleTranslation");
					obj.hideFlags = HideFlags.HideAndDontSave;
					mInstance = obj.AddComponent<CoroutineManager>();
				}
				return mInstance;
			}
		}
    }
}
