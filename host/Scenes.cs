// Stand-in for what the Unity editor holds for the game: its four scenes (by build index, as
// GameManager.SceneTypes numbers them) and its prefabs, built in code with every public field
// wired as the inspector would, popups hidden until shown and buttons wired to their handlers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scenes' builders rely on GameHost's layout conventions: Square positions are decoded back by
/// GameHost.SquareOf, and popups must be registered through the host for taps and reports to see
/// them.
/// </summary>
public class Scenes
{
	/// <summary>
	/// Only the popup builders use this, so that every popup is registered with the host that
	/// reports on it.
	/// </summary>
	readonly GameHost host;

	public Scenes(GameHost host) { this.host = host; }

	public void Register()
	{
		// Scenes are registered as builders under their build index. GameScene and GiboScene share
		// BuildGame, and the flag adds the replay buttons.
		Engine.RegisterScene((int)GameManager.SceneTypes.kIntroScene, () => Add<IntroScene>(Obj("IntroScene")));
		Engine.RegisterScene((int)GameManager.SceneTypes.kMainMenuScene, BuildMainMenu);
		Engine.RegisterScene((int)GameManager.SceneTypes.kGameScene, () => BuildGame<GameScene>(false));
		Engine.RegisterScene((int)GameManager.SceneTypes.kGiboScene, () => BuildGame<GiboScene>(true));

		// Prefabs are built on demand by resource path, so each request gets a fresh object tree.
		Engine.RegisterPrefab("Prefabs/StoneSprite", () => StonePrefab("StoneSprite"));
		Engine.RegisterPrefab("Prefabs/StoneSprite2D", () => StonePrefab("StoneSprite2D"));
		Engine.RegisterPrefab("Prefabs/ZoneTouchSprite", () => ZonePrefab("ZoneTouchSprite", true));
		Engine.RegisterPrefab("Prefabs/ZoneAniSprite", () => ZonePrefab("ZoneAniSprite", false));
		Engine.RegisterPrefab("Prefabs/ItemRecord", ItemRecordPrefab);
		Engine.RegisterPrefab("Prefabs/ViewActivity", ViewActivityPrefab);
	}

	//==== building blocks

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false, any localPosition set later is relative to the parent;
		// Square relies on this.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// Objects built inactive stay hidden until the game shows them.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName = null, bool active = true)
	{
		UISprite sprite = Add<UISprite>(Obj(name, parent, active));
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A button whose onClick calls the handler, with the given objects as its parameters.</summary>
	static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, params Object[] parameters)
	{
		GameObject go = Obj(name, parent);
		// Each button gets its own UISprite on the same object.
		Add<UISprite>(go);
		UIButton button = Add<UIButton>(go);
		EventDelegate del = new EventDelegate(target, method);
		if (parameters.Length > 0)
		{
			del.parameters = new EventDelegate.Parameter[parameters.Length];
			// Each given object becomes one fixed parameter of the handler call.
			for (int i = 0; i < parameters.Length; i++) del.parameters[i] = new EventDelegate.Parameter(parameters[i]);
		}
		button.onClick.Add(del);
		return button;
	}

	/// <summary>A button that carries an MUIButton index and passes it to the handler.</summary>
	static UIButton IndexButton(string name, GameObject parent, MonoBehaviour target, string method, int index)
	{
		UIButton button = Button(name, parent, target, method);
		MUIButton mui = Add<MUIButton>(button.gameObject);
		mui.index = index.ToString();
		// The parameters are replaced so the handler receives the MUIButton, whose index is stored
		// as text; for example, index 2 becomes "2".
		button.onClick[0].parameters = new[] { new EventDelegate.Parameter(mui) };
		return button;
	}

	GameObject Popup(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, false);
		// Registration makes the host report when the popup opens and closes, and limits taps to
		// it while it is open.
		host.RegisterPopup(go);
		return go;
	}

	//==== scene 1

	void BuildMainMenu()
	{
		GameObject root = Obj("UI Root");
		Add<UIRoot>(root);
		GameObject menuObject = Obj("MainMenuScene", root);
		MainMenuScene menu = Add<MainMenuScene>(menuObject);

		Button("Play", menuObject, menu, "OnClickPlay");
		Button("TwoPlay", menuObject, menu, "OnClickTwoPlay");
		Button("Record", menuObject, menu, "OnClickRecord");
		Button("Rank", menuObject, menu, "OnClickRank");
		Button("Setting", menuObject, menu, "OnClickSetting");
		// Of the menu buttons, only RemoveAD is stored on the menu, in btnAD.
		menu.btnAD = Button("RemoveAD", menuObject, menu, "OnClickRemoveAD");

		menu.viewContinue = Popup("ViewContinue", root);
		Label("Text", menu.viewContinue, "Continue the saved game?");
		Button("Yes", menu.viewContinue, menu, "OnClickContinueYes");
		Button("No", menu.viewContinue, menu, "OnClickContinueNo");

		GameObject settingObject = Obj("ViewSetting", root);
		ViewSetting setting = Add<ViewSetting>(settingObject);
		menu.viewSetting = setting;
		// The background is a hidden plain object and is not registered, so only SettingMenu
		// counts as the popup.
		setting.rootBackground = Add<UIRoot>(Obj("SettingBackground", settingObject, false));
		GameObject settingMenu = Popup("SettingMenu", settingObject);
		setting.rootMenu = Add<UIRoot>(settingMenu);
		setting.strNameSound = "btn_sound";
		setting.strNameLevel = "btn_level";
		setting.strNameBoard = "btn_board";
		setting.strNameObject = "btn_stone";
		setting.btnSound = Button("Sound", settingMenu, setting, "OnClickSound");
		// These loops follow array lengths that ViewSetting has already allocated; an empty array
		// adds no buttons.
		for (int i = 0; i < setting.btnLevel.Length; i++) setting.btnLevel[i] = IndexButton("Level" + i, settingMenu, setting, "OnClickLevel", i);
		for (int i = 0; i < setting.btnBoard.Length; i++) setting.btnBoard[i] = IndexButton("Board" + i, settingMenu, setting, "OnClickBoard", i);
		for (int i = 0; i < setting.btnStone.Length; i++) setting.btnStone[i] = IndexButton("Stone" + i, settingMenu, setting, "OnClickObject", i);
		Button("Close", settingMenu, setting, "OnClickClose");

		GameObject recordObject = Obj("ViewRecord", root);
		ViewRecord record = Add<ViewRecord>(recordObject);
		menu.viewRecord = record;
		record.rootBackground = Add<UIRoot>(Obj("RecordBackground", recordObject, false));
		GameObject recordMenu = Popup("RecordMenu", recordObject);
		record.rootMenu = Add<UIRoot>(recordMenu);
		record.lbCount = Label("RecordCount", recordMenu);
		record.scrollView = Add<UIScrollView>(Obj("ScrollView", recordMenu));
		record.grid = Add<UIGrid>(Obj("Grid", record.scrollView.gameObject));
		// PopupDelete starts hidden but is not registered, so its opening is not reported and does
		// not block taps.
		record.objPopupDelete = Obj("PopupDelete", recordMenu, false);
		record.uiCamera = Add<Camera>(Obj("UICamera", root));
		Button("Close", recordMenu, record, "OnClickClose");
	}

	//==== scenes 2 and 3

	void BuildGame<T>(bool replay) where T : GameScene
	{
		GameObject root = Obj("UI Root");
		Add<UIRoot>(root);
		GameObject sceneObject = Obj(replay ? "GiboScene" : "GameScene", root);
		T scene = Add<T>(sceneObject);

		scene.texBoard = Add<UITexture>(Obj("BoardTexture", sceneObject));
		for (int i = 0; i < scene.boardTextureArray.Length; i++)
			scene.boardTextureArray[i] = new Texture2D(1, 1) { name = "board" + i };
		scene.lbWin = Label("WinCount", sceneObject);
		scene.lbLose = Label("LoseCount", sceneObject);
		scene.lbRate = Label("WinRate", sceneObject);
		scene.playerList = new Player[] { new Player(), new Player() };

		GameObject boardObject = Obj("Board", sceneObject);
		Board board = Add<Board>(boardObject);
		board.gameScene = scene;
		// Both stone zones are built, and the first one starts as the active viewStoneZone.
		board.ListViewStoneZone = new List<ViewStoneZone> { StoneZone("StoneZone", boardObject, board), StoneZone("StoneZone2D", boardObject, board) };
		board.viewStoneZone = board.ListViewStoneZone[0];
		GameObject moveObject = Obj("MoveZone", boardObject);
		ViewMoveZone moveZone = Add<ViewMoveZone>(moveObject);
		moveZone.board = board;
		moveZone.viewMoveAni = Obj("MoveAni", boardObject);
		// The 64 zone sprites sit at the same square positions as the stone zone's pos objects.
		for (int i = 0; i < 64; i++) Sprite("zone" + i, moveObject).transform.localPosition = Square(i);
		board.viewMoveZone = moveZone;
		scene.board = board;

		scene.gameTree = Add<GameTree>(Obj("GameTree", sceneObject));
		scene.gameTree.board = board;

		// The replay scene gets stepping buttons and its own Back; the play scene gets Back and
		// Undo.
		if (replay)
		{
			GiboScene gibo = scene as GiboScene;
			gibo.lbCount = Label("GiboCount", sceneObject);
			Button("Next", sceneObject, gibo, "OnClickNext");
			Button("NextFive", sceneObject, gibo, "OnClickNextFive");
			Button("Prev", sceneObject, gibo, "OnClickPrev");
			Button("PrevFive", sceneObject, gibo, "OnClickPrevFive");
			Button("Back", sceneObject, gibo, "OnClickBack");
		}
		else
		{
			Button("Back", sceneObject, scene, "OnClickBack");
			Button("Undo", sceneObject, scene, "OnClickUndo");
		}

		GameObject promotionObject = Popup("ViewPromotion", root);
		ViewPromotion promotion = Add<ViewPromotion>(promotionObject);
		promotion.gameScene = scene;
		// The backdrop is a hidden sibling under root, not part of the popup, so DescribePopup
		// does not list it.
		promotion.spBackground = Sprite("PromotionBackground", root, null, false);
		string[] pieces = { "Queen", "Rook", "Bishop", "Knight" };
		// The indexes run from 1 (Queen) to 4 (Knight), the same order the host's Pieces string
		// uses.
		for (int i = 0; i < pieces.Length; i++) promotion.btnStone[i] = IndexButton(pieces[i], promotionObject, promotion, "OnClickStone", i + 1);
		scene.viewPromotion = promotion;

		scene.viewCheck = GameEvent("ViewCheck", "Check!", root, scene);
		scene.viewCheckMate = GameEvent("ViewCheckMate", "Checkmate!", root, scene);

		GameObject resultObject = Popup("ViewResult", root);
		ViewResult result = Add<ViewResult>(resultObject);
		result.gameScene = scene;
		result.spBackground = Sprite("ResultBackground", root, null, false);
		// It is named "Title" so DescribePopup lists the result title's sprite name.
		result.spTitle = Sprite("Title", resultObject);
		result.lbText = Label("Text", resultObject);
		Button("Yes", resultObject, result, "OnClickYes");
		Button("No", resultObject, result, "OnClickNo");
		scene.viewResult = result;

		// The single-player menu text says leaving counts as a loss; the two-player menu text does
		// not.
		scene.viewMenuSingle = GameMenu("ViewMenuSingle", "Leave this game? It counts as a loss.", root, scene);
		scene.viewMenuTwoPlay = GameMenu("ViewMenuTwoPlay", "Leave this game?", root, scene);
	}

	/// <summary>Square i of Board.ConvertIndex (row * 8 + column) sits at (column, row).</summary>
	public static Vector3 Square(int index) { return new Vector3(index % 8, index / 8, 0f); }

	static ViewStoneZone StoneZone(string name, GameObject parent, Board board)
	{
		GameObject go = Obj(name, parent);
		ViewStoneZone zone = Add<ViewStoneZone>(go);
		zone.board = board;
		// The Activity child starts hidden.
		zone.objActivity = Obj("Activity", go, false);
		// Each of the 64 pos objects sits at its square, in the same layout that GameHost.SquareOf
		// decodes.
		for (int i = 0; i < 64; i++) Add<MyGizmo>(Obj("pos" + i, go)).transform.localPosition = Square(i);
		return zone;
	}

	ViewGameEvent GameEvent(string name, string text, GameObject root, GameScene scene)
	{
		GameObject go = Popup(name, root);
		ViewGameEvent view = Add<ViewGameEvent>(go);
		view.gameScene = scene;
		view.spBackground = Sprite(name + "Background", root, null, false);
		Label("Text", go, text);
		return view;
	}

	ViewGameMenu GameMenu(string name, string text, GameObject root, GameScene scene)
	{
		GameObject go = Popup(name, root);
		ViewGameMenu view = Add<ViewGameMenu>(go);
		view.gameScene = scene;
		Label("Text", go, text);
		Button("Ok", go, view, "OnClickOk");
		Button("Close", go, view, "OnClickClose");
		return view;
	}

	//==== prefabs

	static GameObject StonePrefab(string name)
	{
		GameObject go = Obj(name);
		StoneSprite stone = Add<StoneSprite>(go);
		stone.btnStone = Add<UIButton>(go);
		// The button sits on the prefab's root object, which is where TapSquare sends OnClick for
		// a stone.
		stone.btnStone.onClick.Add(new EventDelegate(stone, "OnClickStone"));
		stone.spShadow = Sprite("Shadow", go);
		// DrawBoard reads this child's sprite name and depth to print the stone.
		stone.spStone = Sprite("Stone", go);
		return go;
	}

	/// <summary>Touch sprites start hidden; animation sprites start shown with their sprite off.</summary>
	static GameObject ZonePrefab(string name, bool touch)
	{
		// TapSquare ignores hidden zones, so a touch zone can be tapped only once the game shows
		// it. Animation zones get no click handler.
		GameObject go = Obj(name, null, !touch);
		MoveZoneSprite zone = Add<MoveZoneSprite>(go);
		zone.spZone = Add<UISprite>(go);
		zone.spZone.enabled = touch;
		zone.tweenAlpha = Add<TweenAlpha>(go);
		zone.btnZone = Add<UIButton>(go);
		if (touch) zone.btnZone.onClick.Add(new EventDelegate(zone, "OnClickZone"));
		return go;
	}

	static GameObject ItemRecordPrefab()
	{
		GameObject go = Obj("ItemRecord");
		ItemRecord item = Add<ItemRecord>(go);
		// Each record item starts with the icon_record sprite and an empty label.
		item.spriteIcon = Sprite("Icon", go, "icon_record");
		item.label = Label("Label", go);
		Button("Enter", go, item, "OnClickEnter");
		Button("Del", go, item, "OnClickDel");
		return go;
	}

	GameObject ViewActivityPrefab()
	{
		GameObject go = Obj("ViewActivity", null, false);
		ViewActivity view = Add<ViewActivity>(go);
		view.background = Sprite("Background", go);
		view.holo = Sprite("Holo", go, "activity_indicator");
		// Each instance is registered, so while one is shown no other button can be tapped and its
		// showing and hiding are reported.
		host.RegisterPopup(go);
		return go;
	}
}
