/*
 * One saved record row: Set fills the label and keeps the owning ViewRecord and index, which the
 * delete and enter clicks pass back after playing the menu sound.
 */
using UnityEngine;
public class ItemRecord : MonoBehaviour {
	private ViewRecord viewRecord ;
	public string giboIndex;
	public UISprite spriteIcon;
	public UILabel label;
	#region world func
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion

	#region public method
	/// <summary>
	/// Call this before either click handler, since both use viewRecord, which stays null until
	/// then.
	/// </summary>
	public void Set(ViewRecord _viewRecord,string date,string count,string _giboIndex) {
		viewRecord = _viewRecord ;
		label.text = date + " : " + count + " move";
		giboIndex = _giboIndex ;
	}
	
	#endregion

	#region UI event
	public void OnClickDel(){  
		Singleton<AudioManager>.Instance.PlaySound("menu");
		viewRecord.DelGibo(giboIndex) ;
	}
	public void OnClickEnter() {
		Singleton<AudioManager>.Instance.PlaySound("menu");
		viewRecord.EnterGibo(giboIndex) ;
	}
	#endregion
}
