/*
 * Draws one piece and animates it for the ViewStoneZone passed to InitSprite. Sprite names come
 * from the game's stone set, colour and type. The move methods keep row, column and depth current
 * for IsStoneSprite and click reports. Lift, move, remove and fade-in effects run as coroutines
 * driving iTween and sprite depth, and AnimeStop undoes the lift.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneSprite : MonoBehaviour {

	public UIButton				btnStone;
	public UISprite				spStone;
	public UISprite				spShadow;

	private int					row;
	private int					cols;
	private int					depth;

	private ViewStoneZone		viewStoneZone;


	// Use this for initialization
	void Start () {
	
	}

	public void InitSprite (ViewStoneZone viewStoneZone_, int color, int type, int depth_, int row_, int cols_) {
		viewStoneZone = viewStoneZone_;

		row = row_;
		cols = cols_;
		depth = depth_;
		spStone.depth = depth;
		// The name joins Stone, gameStone, an underscore, then colour and type: gameStone 2,
		// colour 1, type 3 gives Stone2_13. The shadow uses Shadow plus type.
		spStone.spriteName = "Stone" + Singleton<GameDataManager>.Instance.gameStone 
													+ "_" + color + "" + type;
		spStone.MakePixelPerfect();
		spShadow.spriteName = "Shadow" + type;
		spShadow.MakePixelPerfect();

		// The piece is turned 180 degrees only for BLACK, and only when gameType is TWOPLAY and
		// gameStone is 3.
		if(Singleton<GameDataManager>.Instance.gameType == (int)Enums.GameType.TWOPLAY && Singleton<GameDataManager>.Instance.gameStone == 3 && color == (int)Enums.Stone.BLACK){
			transform.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 180f);
		}

		// When the current scene is kGiboScene the click handler is cleared, so the piece ignores
		// clicks.
		if (Singleton<GameManager>.Instance.GetCurrentScene () == GameManager.SceneTypes.kGiboScene) {
			btnStone.onClick = null;
		}
	}

	public void PromotionSprite(int color, int type){
		spStone.spriteName = "Stone" + Singleton<GameDataManager>.Instance.gameStone 
			+ "_" + color + "" + type;
		spStone.MakePixelPerfect();
		spShadow.spriteName = "Shadow" + type;
		spShadow.MakePixelPerfect();
		// normalSprite follows the new sprite so the button's normal state shows the promoted
		// piece.
		btnStone.normalSprite = spStone.spriteName;
		if(Singleton<GameDataManager>.Instance.gameType == (int)Enums.GameType.TWOPLAY && Singleton<GameDataManager>.Instance.gameStone == 3 && color == (int)Enums.Stone.BLACK){
			transform.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 180f);
		}
	}

	public void AnimeUp () {
		// The coroutine is started by name so AnimeStop can end it with
		// StopCoroutine("StartAnimeUp"), which stops only coroutines started by their string name.
		StartCoroutine ("StartAnimeUp");
	}

	IEnumerator StartAnimeUp () {
		yield return new WaitForSeconds(0.1f);
		// Depth 20 keeps the piece on top until AnimeStop restores it. The pingPong tweens bob the
		// piece and swell its shadow until stopped.
		spStone.depth = 20;
		iTween.MoveBy (spStone.gameObject, iTween.Hash ("y", 0.03f, "EaseType", "easeInOutQuad", "loopType", "pingPong", "time", 0.5f));
		iTween.ScaleBy (spShadow.gameObject, iTween.Hash ("x", 1.1f, "y", 1.1f, "EaseType", "easeInOutQuad", "loopType", "pingPong", "time", 0.5f));
	}

	public void FastAnimeMove (GameObject objTarget, int row_, int cols_, int depth_) {
		row = row_;
		cols = cols_;
		depth = depth_;
		// Jumps straight to the target with no tween and applies the depth at once.
		this.gameObject.transform.position = new Vector3 (objTarget.transform.position.x, objTarget.transform.position.y, objTarget.transform.position.z);
		spStone.depth = depth;
	}


	public void AnimeMove (GameObject objTarget, int row_, int cols_, int depth_) {
		row = row_;
		cols = cols_;
		depth = depth_;
		// Started from an IEnumerator, so AnimeStop's string-based StopCoroutine does not cancel
		// it.
		StartCoroutine (StartAnimeMove(objTarget));
	}


	/// <summary>
	/// After the 0.1 s wait the piece lifts for 0.05 s, glides to the target from 0.1 to 0.6 s, and
	/// drops with its shadow reset from 0.6 to 0.65 s. At 0.7 s the stored depth is restored, so it
	/// stays on top throughout.
	/// </summary>
	IEnumerator StartAnimeMove (GameObject objTarget) {
		yield return new WaitForSeconds(0.1f);
		spStone.depth = 20;
		iTween.MoveBy (spStone.gameObject, iTween.Hash ("y", 0.03f, "EaseType", "easeInOutQuad", "time", 0.05f));
		iTween.ScaleBy (spShadow.gameObject, iTween.Hash ("x", 1.1f, "y", 1.1f, "EaseType", "easeInOutQuad", "time", 0.05f));
		iTween.MoveTo (this.gameObject, iTween.Hash ("x", objTarget.transform.position.x, "y", objTarget.transform.position.y, "EaseType", "easeInOutQuad", "delay", 0.1f, "time", 0.5f));
		iTween.MoveBy (spStone.gameObject, iTween.Hash ("y", -0.03f, "EaseType", "easeInOutQuad", "delay", 0.6f, "time", 0.05f));
		iTween.ScaleTo (spShadow.gameObject, iTween.Hash ("x", 1f, "y", 1f, "EaseType", "easeInOutQuad", "delay", 0.6f, "time", 0.05f));
		yield return new WaitForSeconds(0.7f);
		spStone.depth = depth;
	}

	public void FastAnimeRemove () {
		viewStoneZone.RemoveSprite (this);
	}

	public void AnimeRemove () {
		StartCoroutine (StartAnimeRemove());
	}

	IEnumerator StartAnimeRemove () {
		// Waits 0.65 s before handing the sprite to viewStoneZone.RemoveSprite.
		yield return new WaitForSeconds(0.65f);
		viewStoneZone.RemoveSprite (this);
	}

	public void AnimeActive () {
		// Alphas are zeroed before activating, so the piece stays hidden for 0.4 s and then
		// appears at full alpha with a white button colour.
		spStone.alpha = 0;
		spShadow.alpha = 0;
		NGUITools.SetActive(this.gameObject, true);
		StartCoroutine (StartAnimeActive());
	}

	IEnumerator StartAnimeActive () {
		yield return new WaitForSeconds(0.4f);
		spStone.alpha = 1;
		btnStone.defaultColor = new Color(1, 1, 1, 1f);
		spShadow.alpha = 1;
	}

	public void AnimeStop () {
		spStone.depth = depth;
		StopCoroutine ("StartAnimeUp");
		iTween.Stop (spStone.gameObject);
		iTween.Stop (spShadow.gameObject);

		// iTween.Stop leaves whatever offsets were reached mid-tween, so local position and shadow
		// scale are reset to rest.
		spStone.gameObject.transform.localPosition = Vector3.zero;
		spShadow.gameObject.transform.localScale = Vector3.one;
	}

	public void AmineMove (GameObject objTarget) {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickStone () {
		viewStoneZone.OnClickStone(row, cols);
	}

	/// <summary>
	/// Matches the row and column last set by InitSprite or a move method.
	/// </summary>
	public bool IsStoneSprite (int row_, int cols_) {
		if (row == row_ && cols == cols_) {
			return true;
		} else {
			return false;
		}
	}
}
