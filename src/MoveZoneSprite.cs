/*
 * Shows one board square as a move target and reports clicks to the ViewMoveZone set by
 * InitMoveZoneSprite, which must run first. AnimeMove shows move_zone and plays the alpha tween,
 * AnimeStop hides it and rewinds, and EnableZone shows move_zone0 without animating.
 */
using UnityEngine;

public class MoveZoneSprite : MonoBehaviour {

	public UIButton			btnZone;
	public UISprite			spZone;
	public TweenAlpha		tweenAlpha;

	public int 				row;
	public int				cols;

	private ViewMoveZone	viewMoveZone;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitMoveZoneSprite (ViewMoveZone viewMoveZone_, int row_, int cols_) {
		viewMoveZone = viewMoveZone_;
		row = row_;
		cols = cols_;
	}

	public void OnClickZone () {
		viewMoveZone.OnClickZone(row, cols);
	}

	public void AnimeMove () {
		spZone.spriteName = "move_zone";
		spZone.enabled = true;
		tweenAlpha.PlayForward();
	}

	public void AnimeStop() {
		spZone.enabled = false;
		tweenAlpha.enabled = false;
		tweenAlpha.ResetToBeginning();
	}

	public void EnableZone () {
		spZone.enabled = true;
		spZone.spriteName = "move_zone0";
	}
}
