/*
 * Common contract for popup views: show, hide, and button handlers.
 */
using UnityEngine;

public abstract class View : MonoBehaviour {
	public abstract void OnClickOk() ;
	public abstract void OnClickCancel() ;
	public abstract void OnClickClose() ;
	public abstract void AddView() ;
	public abstract void RemoveView() ;
}
