/*
 * In-game menu popup that shows a center banner while open; OK hides it and reports EVENT_GAMEMENU
 * to the GameScene, while close only hides it.
 */
using UnityEngine;

public class ViewGameMenu : View {
	public GameScene gameScene ;
    #region public method
    public override void AddView() {
		Singleton<NativeManager>.Instance.ShowCenterBanner();
        NGUITools.SetActive(gameObject, true);
    }
    public override void RemoveView() {
        NGUITools.SetActive(gameObject, false);
		// The banner is hidden after deactivation, the reverse of AddView, which shows it before
		// activating.
		Singleton<NativeManager>.Instance.HiddenCenterBanner();
    }
    #endregion
    #region UI event
    public override void OnClickOk()
    {
		Singleton<AudioManager>.Instance.PlaySound("menu");
		RemoveView();
		gameScene.EndEvent(Enums.EventResult.EVENT_GAMEMENU);
    }
	public override void OnClickClose()
    {
		Singleton<AudioManager>.Instance.PlaySound("menu");
		RemoveView();
    }
    public override void OnClickCancel()
    {
        
    }
    #endregion
}
