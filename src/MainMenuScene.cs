/*
 * Runs the main menu. Each button plays the click sound and either opens a panel or sets the game
 * type in GameDataManager before loading the game scene. Starting a single game first checks for a
 * saved one; if there is one, it shows the continue panel with a centre banner. Yes loads the
 * saved game. No counts it as played, deletes the saved record and players, and starts fresh.
 * Escape closes open panels in a fixed order or quits the app. FinishRemoveAD and FinishRanking
 * receive string messages and close the activity indicator.
 */
using UnityEngine;

/// <summary>
/// メインメニューシーン
/// </summary>
public class MainMenuScene : MonoBehaviour
{
    public ViewSetting viewSetting;
    public ViewRecord viewRecord;


    public GameObject viewContinue;
    // AD削除ボタン
    public UIButton btnAD;


    void Start()
    {
		NativeManager.Instance.GoogleAnalytics( "MainMenuScene" );

        // AD削除済みならボタンを非表示
        bool isRemoveAd = System.Convert.ToBoolean(NativeManager.Instance.GetRemoveAD());
        // Hides the purchase button once ads have been removed.
        if (isRemoveAd)
        {
            NGUITools.SetActive(btnAD.gameObject, false);
        }
    }

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // Each press of Escape closes at most one panel, checking settings, then the continue
            // panel, then the record panel. The app quits only when none of them is open.
            if( viewSetting.rootMenu.gameObject.activeSelf )
            {
                viewSetting.RemoveView();
            }
            else if( viewContinue.gameObject.activeSelf )
            {
                NativeManager.Instance.HiddenCenterBanner();
                // The centre banner shown with the continue panel is hidden along with it.
                NGUITools.SetActive( viewContinue, false );
            }
            else if( viewRecord.rootMenu.gameObject.activeSelf )
            {
                viewRecord.RemoveView();
            }
            else
            {
                Application.Quit();
            }
        }
    }


    public void OnClickPlay()
    {
        // gameType is set before CheckPlayer, so GameScene starts as a single game on either path.
        GameDataManager.Instance.gameType = (int)Enums.GameType.SINGLE;
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        // 続きのゲームがある場合
        if( GameDataManager.Instance.CheckPlayer() )
        {
            // A saved game exists, so the choice is left to OnClickContinueYes or
            // OnClickContinueNo.
            NGUITools.SetActive( viewContinue, true );
            NativeManager.Instance.ShowCenterBanner();
        }
        else
        {
            GameManager.Instance.RunSceneWithID( GameManager.SceneTypes.kGameScene );
        }
    }

    public void OnClickTwoPlay()
    {
        // Two-player games skip the saved-game check; GameScene's InitTwoPlay always starts a
        // fresh board.
        GameDataManager.Instance.gameType = (int)Enums.GameType.TWOPLAY;
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );
        GameManager.Instance.RunSceneWithID( GameManager.SceneTypes.kGameScene );
    }

    public void OnClickRecord()
    {
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );
        viewRecord.AddView();
    }

    public void OnClickRank()
    {
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        NativeManager.Instance.RankingView();
    }

    public void OnClickSetting()
    {
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        viewSetting.AddView();
    }


    public void OnClickRemoveAD()
    {
        NativeManager.Instance.RemoveAD();
    }
    public void FinishRemoveAD( string msg )
    {
        // AD削除ボタンを削除
        bool isRemoveAd = System.Convert.ToBoolean(msg);
        // msg is parsed with Convert.ToBoolean, so text such as "true" or "False" is expected; any
        // other non-null text throws.
        if( isRemoveAd)
        {
            NGUITools.SetActive(btnAD.gameObject, false);
        }

        // インジケータを閉じる
        ViewActivity.SharedViewActivity.RemoveView();
    }

    public void OnClickContinueYes()
    {
        NativeManager.Instance.HiddenCenterBanner();
        GameManager.Instance.RunSceneWithID( GameManager.SceneTypes.kGameScene );
    }

    public void OnClickContinueNo()
    {
        NativeManager.Instance.HiddenCenterBanner();

        // Declining the saved game adds it to the total played but not to the wins, the same
        // bookkeeping as GameScene's menu exit.
        GameDataManager.Instance.gameTotalCount++;
        GameDataManager.Instance.SaveGameCount();
        GameDataManager.Instance.DeleteGibo();
        GameDataManager.Instance.DeletePlayer();

        GameManager.Instance.RunSceneWithID( GameManager.SceneTypes.kGameScene );

    }




    public void FinishRanking( string msg )
    {
        // The message is not read; the ranking callback only closes the indicator.
        ViewActivity.SharedViewActivity.RemoveView();
    }
}
