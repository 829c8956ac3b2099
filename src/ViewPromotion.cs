/*
 * Popup for choosing a promotion piece among four buttons. AddView stores the pending move,
 * preselects the first button and pops the panel in with a quick scale tween. A tap on a different
 * button only moves the highlight. A second tap on the already selected button hides the panel and
 * hands the choice and the move to the game scene.
 */
using UnityEngine;

public class ViewPromotion : View {

    public GameScene gameScene;

    public UISprite spBackground;

    MoveWay moveWay;

    /// <summary>
    /// A 1-based selection from 1 to 4, matching btnStone[0] to btnStone[3].
    /// </summary>
    int curIndex;

    public UIButton[] btnStone = new UIButton[4];

	void Start () {
	
	}

    void SetButton()
    {
        for(int i = 0; i < 4; i++)
        {
            // With curIndex 1, btnStone[0] is fully opaque and the other three are drawn half
            // transparent.
            if(i == curIndex - 1)
            {
                btnStone[i].defaultColor = new Color(1f,1f,1f,1f);
            }
            else
            {
                btnStone[i].defaultColor = new Color(1f, 1f, 1f, 0.5882353f);
            }
        }
    }

    public void AddView(MoveWay moveWay_)
    {
        moveWay = moveWay_;

        curIndex = 1;

        SetButton();

        NGUITools.SetActive(spBackground.gameObject, true);
        NGUITools.SetActive(gameObject, true);

        // The panel starts slightly enlarged and shrinks to normal size in 0.1 seconds.
        gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1f);

        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "EaseType", "easeInOutQuad", "time", 0.1f));
    }

    public override void RemoveView()
    {
        NGUITools.SetActive(spBackground.gameObject, false);
        NGUITools.SetActive(gameObject, false);
    }

    public void OnClickStone(MUIButton button)
    {
        // button.index must hold a numeric string; int.Parse throws otherwise.
        int index = int.Parse(button.index);

        // Repeating the selection is the confirmation; the chosen index goes out together with the
        // stored move.
        if (curIndex == index)
        {
            RemoveView();

            gameScene.EndEventPromotion(curIndex, moveWay);
        }
        else
        {
            curIndex = index;

            SetButton();
        }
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
