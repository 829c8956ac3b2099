/*
 * Shows the end-of-game panel. Opening it shows ads, then picks a title sprite and message for the
 * result. For single-player results in the game scene, it also updates and saves the game
 * counters, clears the saved game data and passes the game record to GiboListManager. The two
 * player-versus-player outcomes only change the title and text. The Yes button restarts the game
 * and the No button exits it, and both close the panel first.
 */
using UnityEngine;

public class ViewResult : View
{
    public GameScene gameScene;

    public UISprite spBackground;
    public UISprite spTitle;

    public UILabel lbText;

    Enums.EventResult evtIndex;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// The real entry point; the parameterless AddView does nothing.
    /// </summary>
    public void AddView(Enums.EventResult index)
    {
        #region Ads
        // Both banners are shown here, but RemoveView hides only the center banner.
        Singleton<NativeManager>.Instance.ShowCenterBanner();
        Singleton<NativeManager>.Instance.ShowFullBanner();
        #endregion

        evtIndex = index;

        DebugLog.Log("ViewResult : " + index);

        // This text is appended only in the cases whose message is hard-coded rather than
        // localized.
        string addMsg = "Do You want to continue the game?";

        // The panel is made visible before the switch, so even an unmatched result shows it with
        // the previous title and text.
        NGUITools.SetActive(spBackground.gameObject, true);
        NGUITools.SetActive(gameObject, true);

        switch (evtIndex)
        {
            case Enums.EventResult.EVENT_WIN:
                {
                    Singleton<AudioManager>.Instance.PlaySound("sound_win");

                    spTitle.spriteName = "result_win";
                    lbText.text = I2.Loc.LocalizableManager.GetString("resultWin");

                    // Statistics and saved data change only when the result happens in the game
                    // scene; elsewhere the panel just shows the result.
                    if (Singleton<GameManager>.Instance.GetCurrentScene() == GameManager.SceneTypes.kGameScene)
                    {
                        //count
                        Singleton<GameDataManager>.Instance.gameTotalCount += 1;
                        // Only a win raises gameWinCount; every result below raises only
                        // gameTotalCount.
                        Singleton<GameDataManager>.Instance.gameWinCount += 1;

                        // The counts are saved before the saved game data is cleared, and then
                        // gameScene.giboList goes to GiboListManager.SaveList.
                        Singleton<GameDataManager>.Instance.SaveGameCount();

                        //gibo clear
                        Singleton<GameDataManager>.Instance.DeleteGibo();
                        Singleton<GameDataManager>.Instance.DeletePlayer();

                        Singleton<GiboListManager>.Instance.SaveList(gameScene.giboList);
                    }
                }
                break;
            // Like a win, except that only the total count goes up.
            case Enums.EventResult.EVENT_LOSE:
                {
                    Singleton<AudioManager>.Instance.PlaySound("sound_lose");

                    spTitle.spriteName = "result_lose";
                    lbText.text = I2.Loc.LocalizableManager.GetString("resultLose");

                    if (Singleton<GameManager>.Instance.GetCurrentScene() == GameManager.SceneTypes.kGameScene)
                    {
                        //count
                        Singleton<GameDataManager>.Instance.gameTotalCount += 1;

                        Singleton<GameDataManager>.Instance.SaveGameCount();

                        //gibo clear
                        Singleton<GameDataManager>.Instance.DeleteGibo();
                        Singleton<GameDataManager>.Instance.DeletePlayer();

                        Singleton<GiboListManager>.Instance.SaveList(gameScene.giboList);
                    }
                }
                break;
            // A stalemate plays no sound and uses the localized draw text.
            case Enums.EventResult.EVENT_STALEMATE:
                {
                    spTitle.spriteName = "result_draw";
                    lbText.text = I2.Loc.LocalizableManager.GetString("resultDraw");

                    if (Singleton<GameManager>.Instance.GetCurrentScene() == GameManager.SceneTypes.kGameScene)
                    {
                        //count
                        Singleton<GameDataManager>.Instance.gameTotalCount += 1;

                        Singleton<GameDataManager>.Instance.SaveGameCount();

                        //gibo clear
                        Singleton<GameDataManager>.Instance.DeleteGibo();
                        Singleton<GameDataManager>.Instance.DeletePlayer();

                        Singleton<GiboListManager>.Instance.SaveList(gameScene.giboList);
                    }
                }
                break;
            // Both this case and the fifty-move case below use the draw title with a hard-coded
            // English message and the same bookkeeping as the other results.
            case Enums.EventResult.EVENT_PIECEEMPTY:
                {
                    spTitle.spriteName = "result_draw";
                    lbText.text = "The Game is Draw.\n" + addMsg;

                    if (Singleton<GameManager>.Instance.GetCurrentScene() == GameManager.SceneTypes.kGameScene)
                    {
                        //count
                        Singleton<GameDataManager>.Instance.gameTotalCount += 1;

                        Singleton<GameDataManager>.Instance.SaveGameCount();

                        //gibo clear
                        Singleton<GameDataManager>.Instance.DeleteGibo();
                        Singleton<GameDataManager>.Instance.DeletePlayer();

                        Singleton<GiboListManager>.Instance.SaveList(gameScene.giboList);
                    }
                }
                break;
            case Enums.EventResult.EVENT_FIFTYMOVE:
                {
                    spTitle.spriteName = "result_draw";
                    lbText.text = "The Game is Draw.\n" + addMsg;

                    if (Singleton<GameManager>.Instance.GetCurrentScene() == GameManager.SceneTypes.kGameScene)
                    {
                        //count
                        Singleton<GameDataManager>.Instance.gameTotalCount += 1;

                        Singleton<GameDataManager>.Instance.SaveGameCount();

                        //gibo clear
                        Singleton<GameDataManager>.Instance.DeleteGibo();
                        Singleton<GameDataManager>.Instance.DeletePlayer();

                        Singleton<GiboListManager>.Instance.SaveList(gameScene.giboList);
                    }
                }
                break;
            // The player-versus-player wins touch no statistics and no saved data.
            case Enums.EventResult.EVENT_WINPLAYER1:
                {
                    spTitle.spriteName = "result_win";
                    lbText.text = "Player1 Win!!\n" + addMsg;
                }
                break;
            case Enums.EventResult.EVENT_WINPLAYER2:
                {
                    spTitle.spriteName = "result_win";
                    lbText.text = "Player2 Win!!\n" + addMsg;
                }
                break;
            // An unmatched result leaves the title and the text unchanged.
            default:
                break;
        }
    }

    public override void RemoveView()
    {
        Singleton<NativeManager>.Instance.HiddenCenterBanner();

        NGUITools.SetActive(spBackground.gameObject, false);
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// The panel is hidden before the restart, so the next result can open it again.
    /// </summary>
    public void OnClickYes()
    {
        Singleton<AudioManager>.Instance.PlaySound("menu");

        RemoveView();

        gameScene.RestartGame();
    }

    /// <summary>
    /// The panel closes before the exit to a new scene; this also hides the center banner.
    /// </summary>
    public void OnClickNo()
    {
        Singleton<AudioManager>.Instance.PlaySound("menu");

        RemoveView();

        gameScene.ExitGame();
    }

    #region View
    public override void AddView()
    {
    }

    #region OnClickEvent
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
    #endregion
}
