/*
 * Popup announcing a game event: AddView stores the event result, shows the view and its
 * background and plays a shrink animation, and RemoveView later hides it and reports the stored
 * result to the GameScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ViewGameEvent : View {
	public GameScene gameScene ;
	private Enums.EventResult evtIndex;
	public UISprite spBackground ;
    #region world func
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    #region public method
    public void AddView(Enums.EventResult index)
    {
		evtIndex = index ;
		NGUITools.SetActive(spBackground.gameObject,true);
        NGUITools.SetActive(gameObject, true);
        // The view starts at 1.5 scale so iTween can shrink it to 1 after a 0.1 s delay over 0.3
        // s, naming EndAnime as the completion callback.
        gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        iTween.ScaleTo(gameObject, iTween.Hash("x",1f,"y",1f,"delay",0.1f,"time",0.3f,"oncomplete","EndAnime"));
    }
    IEnumerator EndAnime()
    {
        // Keeps the popup up for 1.2 s more before removing it.
        yield return new WaitForSeconds(1.2f);
        DebugLog.Log("============== endAnime");
        RemoveView();
    }
    public override void RemoveView()
    {
		NGUITools.SetActive(spBackground.gameObject,false);
        NGUITools.SetActive(gameObject, false);
		gameScene.EndEvent(evtIndex);
    }
    public override void AddView()
    {
    }
    #endregion
    #region UI event

    public override void OnClickOk()
    {
    }

    public override void OnClickCancel()
    {
     
    }
    public override void OnClickClose()
    {
    }
    #endregion
}
