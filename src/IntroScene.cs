using UnityEngine;
using System.Collections;
using I2.Loc;


/// <summary>
/// イントロシーン
/// </summary>
public class IntroScene : MonoBehaviour
{
    private GiboListManager.CompleteLoadData completeLoadData;

    void Start()
    {
        #if UNITY_ANDROID
        DebugLog.Log( "1. I2.Loc.LocalizableManager.GetCurrentLanguage() : " + LocalizableManager.GetCurrentLanguage() );
        #endif


        // 棋譜データのロード
        completeLoadData = CompleteLoadData;
        GiboListManager.Instance.LoadData( completeLoadData );
    }

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// ロード終了
    /// </summary>
    void CompleteLoadData()
    {
        GameManager.Instance.Init();
        GameDataManager.Instance.Init();
        NativeManager.Instance.Init();
        AudioManager.Instance.Init();
        ViewActivity.SharedViewActivity.Init();
        ViewManager.Instance.Init();


        #if UNITY_ANDROID
        string lang = NativeManager.Instance.GetLocalizableString();
        LocalizableManager.SetCurrentLanguage( lang );
        DebugLog.Log( "2. I2.Loc.LocalizableManager.GetCurrentLanguage() : " + LocalizableManager.GetCurrentLanguage() );
        #endif


        StartCoroutine( RunScene(GameManager.SceneTypes.kMainMenuScene) );
    }


    IEnumerator RunScene( GameManager.SceneTypes types )
    {
        yield return new WaitForSeconds( 0.4f );
        NativeManager.Instance.ShowTopBanner();

        yield return new WaitForSeconds( 0.1f );
        GameManager.Instance.RunSceneWithID( types );
    }
}
