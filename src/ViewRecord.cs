/*
 * Lists saved game records in a scroll view and lets the user open or delete them. AddView loads
 * the record tables from GiboListManager, creates one ItemRecord per table, and a coroutine then
 * stacks the items 90 units apart. DelGibo removes a single record: it closes the gap in the list,
 * then drops the record from both in-memory lists and from the persistent list. RemoveView
 * destroys every item, so each opening rebuilds the list from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewRecord : View {

    public UIRoot rootBackground;
    public UIRoot rootMenu;

    public GameObject objPopupDelete;

    public UILabel lbCount;

    public UIScrollView scrollView;
    public UIGrid grid;
    public Camera uiCamera;

    GameObject pfItem;

    /// <summary>
    /// The range of listTbl that LoadItem builds; AddView always covers the whole list, from 0 to
    /// Count.
    /// </summary>
    int startIndex;
    int endIndex;

    bool bLoadItem;

    /// <summary>
    /// listTbl holds tables with the keys "Date", "Count" and "GiboIndex". itemList holds the
    /// matching items at the same index, which SetPosition relies on.
    /// </summary>
    List<Hashtable> listTbl = new List<Hashtable>();
    List<ItemRecord> itemList = new List<ItemRecord>();

    void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Stores the chosen record id in GiboListManager before switching scenes, so that the replay
    /// scene can read which record to show.
    /// </summary>
    public void EnterGibo(string giboIndex)
    {
        Singleton<GiboListManager>.Instance.giboIndex = giboIndex;

        Singleton<GameManager>.Instance.RunSceneWithID(GameManager.SceneTypes.kGiboScene);
    }

    public void DelGibo(string giboIndex)
    {
        // Items come back in child order, which follows the order LoadItem added them.
        ItemRecord[] records = grid.GetComponentsInChildren<ItemRecord>();

        int iselDel = 0;

        for (int i = 0; i < records.Length; i++)
        {
            ItemRecord item = records[i];

            if (item.giboIndex.Equals(giboIndex))
            {
                iselDel = i;
                break;
            }
        }

        NGUITools.SetActive(records[iselDel].gameObject, false);

        // Every item after the deleted one moves up one slot.
        int nextIndex = iselDel + 1;

        // adjust the list
        for (int i = nextIndex; i < records.Length; i++)
        {
            ItemRecord itemRecord = records[i];

            // The first follower takes over the deleted item's exact slot.
            if(i == nextIndex)
            {
                itemRecord.transform.localPosition = records[iselDel].transform.localPosition;
            }
            else
            {
                ItemRecord prevItemRecord = records[i - 1];

                // Each later item is placed at its predecessor's new position, then set 90 units
                // lower in local y, with y floored and x and z zeroed. For example, if the deleted
                // item sat at y -90, the next item moves to -90 and the one after it to -180.
                Vector3 vec = uiCamera.WorldToViewportPoint(prevItemRecord.gameObject.transform.position);
                itemRecord.transform.position = uiCamera.ViewportToWorldPoint(vec);

                vec = itemRecord.transform.localPosition;
                vec.x = 0f;
                vec.y = Mathf.FloorToInt(vec.y) - 90;
                vec.z = 0f;

                itemRecord.transform.localPosition = vec;
            }
        }

        // Unity's Destroy takes effect at the end of the frame, so the reads of records[iselDel]
        // below still work.
        Destroy(records[iselDel].gameObject);

        // remove list
        Hashtable RemoveTbl = null;

        // The matching table is found by its "GiboIndex" value and removed from listTbl, so the
        // count label shrinks by one.
        foreach (Hashtable tbl in listTbl)
        {
            if (tbl["GiboIndex"].Equals(records[iselDel].giboIndex))
            {
                RemoveTbl = tbl;

                break;
            }
        }

        listTbl.Remove(RemoveTbl);
        itemList.Remove(records[iselDel]);

        Singleton<GiboListManager>.Instance.DeletList(records[iselDel].giboIndex);

        scrollView.UpdatePosition();

        lbCount.text = listTbl.Count + "/100";
    }

    #region View
    public override void AddView()
    {
        //load count
        listTbl =  Singleton<GiboListManager>.Instance.LoadList();

        NGUITools.SetActive(rootBackground.gameObject, true);
        NGUITools.SetActive(rootMenu.gameObject, true);

        lbCount.text = listTbl.Count + "/100";

        if(pfItem == null)
        {
            // The prefab is loaded only on the first opening and then reused.
            pfItem = Resources.Load("Prefabs/ItemRecord") as GameObject;
        }

        startIndex = 0;
        endIndex = listTbl.Count;

        // The scroll view is reset before the new items are added, so the list starts from its top
        // position.
        scrollView.ResetPosition();

        LoadItem();
    }

    void LoadItem()
    {
        bLoadItem = true;

        for(int i = startIndex; i < endIndex; i++)
        {
            GameObject item = NGUITools.AddChild(grid.gameObject, pfItem);

            ItemRecord recordItem = item.GetComponent<ItemRecord>();

            item.name = "itemRecord" + i;

            Hashtable tbl = listTbl[i];

            recordItem.Set(this, (string)tbl["Date"], (string)tbl["Count"], (string)tbl["GiboIndex"]);

            itemList.Add(recordItem);
        }

        // Positioning is left to a coroutine, which is started by name.
        StartCoroutine("SetPosition");
    }

    IEnumerator SetPosition()
    {
        // Placement waits a short moment after the items are created.
        yield return new WaitForSeconds(0.01f);

        for (int i = startIndex; i < endIndex; i++)
        {
            // itemList[i] lines up with listTbl[i] only because RemoveView empties itemList and
            // startIndex is 0.
            ItemRecord recordItem = itemList[i];

            // Item 0 keeps the position NGUITools.AddChild gave it; each later item is set 90
            // units below the item before it, so item 3 ends 270 units below item 0.
            if (i > 0)
            {
                ItemRecord PrevItem = itemList[i - 1];

                Vector3 vec = uiCamera.WorldToViewportPoint(PrevItem.gameObject.transform.position);
                recordItem.transform.position = uiCamera.ViewportToWorldPoint(vec);

                vec = recordItem.transform.localPosition;
                vec.x = 0f;
                vec.y = Mathf.FloorToInt(vec.y) - 90;
                vec.z = 0f;

                recordItem.transform.localPosition = vec;
            }
        }

        bLoadItem = false;
    }

    /// <summary>
    /// Destroys all list items and clears itemList so the next AddView can append from index 0;
    /// listTbl is replaced on the next load.
    /// </summary>
    public override void RemoveView()
    {
        Singleton<AudioManager>.Instance.PlaySound("menu");

        // del item
        ItemRecord[] records = grid.GetComponentsInChildren<ItemRecord>();

        foreach(ItemRecord record in records)
        {
            Destroy(record.gameObject);
        }

        itemList.Clear();


        NGUITools.SetActive(rootBackground.gameObject, false);
        NGUITools.SetActive(rootMenu.gameObject, false);
    }

    #region OnClickEvent
    public void OnClickYes()
    {

    }

    public void OnClickNo()
    {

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
