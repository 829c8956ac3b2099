/*
 * A serializable target and method name. At play time it sends that message to the target's
 * GameObject. Nothing happens outside play mode or when either the target or the name is missing.
 */
using UnityEngine;
using System;


namespace I2.Loc
{
	//************************************************************************************************************************
	//															Callbacks
	//************************************************************************************************************************
	
	[Serializable]
	public class EventCallback
	{
		 public MonoBehaviour Target;
		 public string MethodName = string.Empty;
	
		 public void Execute( UnityEngine.Object Sender=null)
		{
			// DontRequireReceiver turns a method name that no component implements into a silent
			// no-op instead of an error.
			if (HasCallback() && Application.isPlaying)
				Target.gameObject.SendMessage(MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
	
		 public bool HasCallback()
		{
			return Target!=null && !string.IsNullOrEmpty( MethodName );
		}
	}
}
