/*
 * Shows and manages per-square highlight sprites for an 8×8 board: a tappable touch sprite and an
 * animation sprite for each square. Start loads the two prefabs and collects the child UISprite
 * zones whose positions are copied. InitZoneSprite then creates the 128 sprite objects. For each
 * move, InitWay resets everything, and AddWay lights up the destination and the source of one
 * move. Taps on a zone come back through OnClickZone and go on to the board.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewMoveZone : MonoBehaviour
{
    public Board board;

    public GameObject viewMoveAni;

    UISprite[] spZoneList;

    GameObject pfTouchSprite;
    GameObject pfAniSprite;

    /// <summary>
    /// One entry per square (64 each after InitZoneSprite), stored in the row-major order the
    /// nested loops create them. AddWay looks them up by board.ConvertIndex, so that conversion has
    /// to agree with this order.
    /// </summary>
    List<MoveZoneSprite> touchSpriteList = new List<MoveZoneSprite>();
    List<MoveZoneSprite> aniSpriteList = new List<MoveZoneSprite>();

    /// <summary>
    /// Only the sprites marked by AddWay since the last InitWay; InitWay empties both lists.
    /// </summary>
    public List<MoveZoneSprite> touchList = new List<MoveZoneSprite>();
    public List<MoveZoneSprite> animeList = new List<MoveZoneSprite>();

    // Use this for initialization
    void Start()
    {
        pfTouchSprite = Resources.Load("Prefabs/ZoneTouchSprite", typeof(GameObject)) as GameObject;
        pfAniSprite = Resources.Load("Prefabs/ZoneAniSprite", typeof(GameObject)) as GameObject;

        // InitZoneSprite reads both prefabs and these zone positions, so it can only work after
        // Start has run.
        spZoneList = gameObject.GetComponentsInChildren<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region OnClickEvent
    public void OnClickZone(int row, int cols)
    {
        board.OnClickStone(row, cols);
    }
    #endregion

    #region ZoneSprite
    public void InitZoneSprite()
    {
        // set the touch, move sprite
        for (int rows = 0; rows < 8; rows++)
        {
            for (int cols = 0; cols < 8; cols++)
            {
                int index = board.ConvertIndex(rows, cols);

                // Touch sprites are parented to this object, while their animation twins go under
                // viewMoveAni, each placed on the same zone position.
                GameObject touchSpriteObject = NGUITools.AddChild(gameObject, pfTouchSprite);
                touchSpriteObject.transform.position = spZoneList[index].transform.position;
                touchSpriteObject.name = "touchSprite" + index;

                MoveZoneSprite touchScript = touchSpriteObject.GetComponent<MoveZoneSprite>();
                // Each sprite is told its own row and column and given this view, so a tap on it
                // can be routed back through OnClickZone.
                touchScript.InitMoveZoneSprite(this, rows, cols);

                touchSpriteList.Add(touchScript);

                GameObject animeSpriteObject = NGUITools.AddChild(viewMoveAni, pfAniSprite);
                animeSpriteObject.transform.position = spZoneList[index].transform.position;
                animeSpriteObject.name = "aniSprite" + index;

                MoveZoneSprite aniScript = animeSpriteObject.GetComponent<MoveZoneSprite>();
                aniScript.InitMoveZoneSprite(this, rows, cols);

                aniSpriteList.Add(aniScript);
            }
        }
    }

    /// <summary>
    /// Stops every animation sprite and hides every touch sprite, which clears the highlights of
    /// the previous selection.
    /// </summary>
    public void InitWay()
    {
        foreach (MoveZoneSprite zoneSprite in aniSpriteList)
        {
            zoneSprite.AnimeStop();
        }

        foreach (MoveZoneSprite zoneSprite in touchSpriteList)
        {
            NGUITools.SetActive(zoneSprite.gameObject, false);
        }

        touchList.Clear();
        animeList.Clear();
    }

    /// <summary>
    /// Can be called once per legal move. The destination gets both a visible touch sprite and a
    /// move animation, while the source only gets its animation sprite enabled.
    /// </summary>
    public void AddWay(int nSrcRow, int nSrcCols, int nDesRow, int nDesCols)
    {
        //Destination
        int index = board.ConvertIndex(nDesRow, nDesCols);

        touchList.Add(touchSpriteList[index]);
        animeList.Add(aniSpriteList[index]);

        NGUITools.SetActive(touchSpriteList[index].gameObject, true);
        aniSpriteList[index].AnimeMove();

        //Sources
        int sourceIndex = board.ConvertIndex(nSrcRow, nSrcCols);

        // The source goes into animeList but not into touchList, so touchList holds destinations
        // only.
        animeList.Add(aniSpriteList[sourceIndex]);
        aniSpriteList[sourceIndex].EnableZone();
    }
    #endregion
}
