/*
 * On mouse release over this object's collider, sends OnClick to its own components, if any
 * handles it.
 */
using UnityEngine;

namespace I2.Loc
{
    public class SimpleButton : MonoBehaviour
    {
		public void OnMouseUp()
		{
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
    }
}
