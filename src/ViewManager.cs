/*
 * UI root singleton: Init adds an NGUI UIRoot constrained to an 800 by 1280 layout on layer 5.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// view manager class
/// </summary>
public class ViewManager : Singleton<ViewManager> {
	public enum ViewTypes {
		ViewActivity
	}

	UIRoot _root;
	#region public method
	public Hashtable viewTbl = new Hashtable() ;
	#endregion
	#region singleton function

	public override void Init(){
		_root = gameObject.AddComponent<UIRoot>() ;
		_root.scalingStyle = UIRoot.Scaling.Constrained ;
		_root.manualWidth = 800;
		_root.manualHeight = 1280 ;
		_root.fitHeight = false ;
		gameObject.layer = 5;
	}

	/// <summary>
	/// Returns null until Init runs, because the Instance getter does not call Init.
	/// </summary>
	public UIRoot UiRoot {
		get {
			return _root ;
		}
		
	}
	
	#endregion
}
