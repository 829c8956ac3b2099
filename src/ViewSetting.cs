/*
 * Settings panel for sound, level, board style and piece style. AddView reads each value from
 * GameDataManager and passes it through a Set method, which swaps the button sprites to "_on" or
 * "_off" and writes the value back. Clicks go through the same Set methods. Closing the panel
 * saves all settings.
 */
using UnityEngine;

public class ViewSetting : View {

    public UIRoot rootBackground;
    public UIRoot rootMenu;

    /// <summary>
    /// Sprite name prefixes. For the grouped buttons SetButton receives the prefix with the button
    /// index added, and appends "_on" or "_off" to the name it gets.
    /// </summary>
    public string strNameSound;
    public string strNameLevel;
    public string strNameBoard;
    public string strNameObject;

    public UIButton btnSound;

    public UIButton[] btnLevel = new UIButton[3];

    public UIButton[] btnBoard = new UIButton[4];

    public UIButton[] btnStone = new UIButton[3];

    void Start () {
	
	}
	
	void Update () {
	
	}

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    #region View
    public override void AddView()
    {
        NGUITools.SetActive(rootBackground.gameObject, true);
        NGUITools.SetActive(rootMenu.gameObject, true);

        // Every SetButton call plays the menu sound, so opening the panel plays it once for each
        // button.
        SetSound(Singleton<GameDataManager>.Instance.gameSound);
        SetLevel(Singleton<GameDataManager>.Instance.gameLevel);
        SetBoard(Singleton<GameDataManager>.Instance.gameBoard);
        SetStone(Singleton<GameDataManager>.Instance.gameStone);
    }

    public override void RemoveView()
    {
        Singleton<AudioManager>.Instance.PlaySound("menu");

        // Settings are saved only here; until the panel closes, the Set methods change only the
        // in-memory values.
        Singleton<GameDataManager>.Instance.SaveSetting();

        NGUITools.SetActive(rootBackground.gameObject, false);
        NGUITools.SetActive(rootMenu.gameObject, false);
    }

    #region OnSetView
    void SetSound(int index)
    {
        // The sound sprite state is the inverse of the value: gameSound 1 shows the "_off" sprite
        // and gameSound 0 shows the "_on" sprite.
        SetButton(btnSound, strNameSound, (index ^ 1));

        Singleton<GameDataManager>.Instance.gameSound = index;
    }

    void SetLevel(int index)
    {
        for (int i = 0; i < btnLevel.Length; i++)
        {
            // With index 2 and three buttons, buttons 0 and 1 get "_off" and button 2 gets "_on",
            // for example strNameLevel + "2_on".
            if (i == index)
            {
                SetButton(btnLevel[i], strNameLevel + i, 1);

               
            }
            else
            {
                SetButton(btnLevel[i], strNameLevel + i, 0);
            }
        }

        Singleton<GameDataManager>.Instance.gameLevel = index;
    }

    void SetBoard(int index)
    {
        for (int i = 0; i < btnBoard.Length; i++)
        {
            if (i == index)
            {
                SetButton(btnBoard[i], strNameBoard + i, 1);
            }
            else
            {
                SetButton(btnBoard[i], strNameBoard + i, 0);
            }
        }

        Singleton<GameDataManager>.Instance.gameBoard = index;
    }

    void SetStone(int index)
    {
        for (int i = 0; i < btnStone.Length; i++)
        {
            if (i == index)
            {
                SetButton(btnStone[i], strNameObject + i, 1);
            }
            else
            {
                SetButton(btnStone[i], strNameObject + i, 0);
            }
        }

        Singleton<GameDataManager>.Instance.gameStone = index;
    }

    void SetButton(UIButton btn, string buttonName, int index)
    {
        // Convert.ToBoolean treats any nonzero value as true, so only 0 gives "_off".
        bool isOn = System.Convert.ToBoolean(index);
        string str = isOn ? "_on" : "_off";


        btn.normalSprite = buttonName + str;

        Singleton<AudioManager>.Instance.PlaySound("menu");
    }
    #endregion

    #region OnClickEvent
    /// <summary>
    /// Toggles the sound setting: a nonzero gameSound becomes 0 and 0 becomes 1.
    /// </summary>
    public void OnClickSound()
    {
        bool isOn = System.Convert.ToBoolean(Singleton<GameDataManager>.Instance.gameSound);
        int index = (isOn ? 0 : 1); 

        SetSound(index);
    }

    public void OnClickLevel(MUIButton button)
    {
        // The button's index string picks the selected level; it must be numeric or int.Parse
        // throws.
        SetLevel(int.Parse(button.index));
    }

    public void OnClickBoard(MUIButton button)
    {
        SetBoard(int.Parse(button.index));
    }

    public void OnClickObject(MUIButton button)
    {
        SetStone(int.Parse(button.index));
    }

    public override void OnClickOk()
    {

    }

    public override void OnClickCancel()
    {

    }

    public override void OnClickClose()
    { 
        RemoveView();
    }
    #endregion
    #endregion
}
