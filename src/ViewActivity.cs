/*
 * Activity overlay built from the ViewActivity prefab through SharedViewActivity; AddView dims the
 * background to a fixed alpha and shows the holo sprite and overlay, and RemoveView hides it.
 */
using UnityEngine;
public class ViewActivity : Singleton<ViewActivity> {
	public UISprite holo ;
	public UISprite background ;
	#region method
	public override void Init(){
	}
	public static ViewActivity SharedViewActivity {
		get {
			return InstanceResouces("ViewActivity") ;
		}
	}
	public void AddView() {
		background.alpha = 0.50980395f ;
		NGUITools.SetActive(holo.gameObject,true);
		NGUITools.SetActive(gameObject,true) ;
	}
	public void RemoveView() {
		NGUITools.SetActive(gameObject,false);
	}
	#endregion

}
