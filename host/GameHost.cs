// Stand-in for the Unity player that runs the game on a phone, not the player itself: it starts
// the game in scene 0, runs the frames, passes on typed taps and keys, and prints as text what
// the player would see and hear and what was asked of the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using I2.Loc;
using UnityEngine;

public class GameHost
{
	/// <summary>
	/// Screen indexes this by Engine.ActiveScene, so the order must match the scene numbers; any
	/// index outside 0-3 prints as "scene N" instead.
	/// </summary>
	static readonly string[] SceneNames = { "IntroScene", "MainMenuScene", "GameScene", "GiboScene" };
	/// <summary>
	/// DrawBoard uses the last digit of a stone's sprite name as an index into this string: digit 0
	/// gives K and 5 gives P.
	/// </summary>
	const string Pieces = "KQRBNP";

	/// <summary>
	/// Scenes fills this while building a scene, and Start clears it. Every use checks an entry
	/// against null first, so objects already destroyed are skipped.
	/// </summary>
	readonly List<GameObject> popups = new List<GameObject>();

	/// <summary>What was reported since the screen before the last one was printed.</summary>
	public readonly List<string> LastEvents = new List<string>();

	/// <summary>CHESS_DATA_DIR, or .chess-game in the user's home.</summary>
	public static string DefaultDataPath
	{
		get
		{
			// The home-folder path is used only when the variable is not set at all.
			return Environment.GetEnvironmentVariable("CHESS_DATA_DIR")
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".chess-game");
		}
	}

	/// <summary>Starts the player afresh in scene 0 and runs its first frame.</summary>
	public void Start(string persistentDataPath)
	{
		// The data path is set before Reset so the reset engine starts with it.
		Engine.PersistentDataPath = persistentDataPath;
		Engine.Reset();
		// Scenes registers popups again when it builds a scene, so old entries are dropped here.
		popups.Clear();
		new Scenes(this).Register();
		// The handler is removed before it is added, so calling Start twice leaves one
		// subscription and reports each popup change once.
		Engine.ActiveChanged -= OnActiveChanged;
		Engine.ActiveChanged += OnActiveChanged;
		Engine.LoadSceneNow((int)GameManager.SceneTypes.kIntroScene);
		// Without this tick the intro scene would be loaded but none of its frames would have run.
		Engine.Tick();
	}

	public void RegisterPopup(GameObject go) { popups.Add(go); }

	void OnActiveChanged(GameObject go, bool active)
	{
		// Only registered popups are reported; other objects that change state are ignored.
		if (popups.Contains(go)) Engine.Report((active ? "opened " : "closed ") + go.name);
	}

	/// <summary>Runs frames until nothing is pending, at most a minute of game time.</summary>
	public void RunUntilIdle()
	{
		// The do-while always runs one frame, even when nothing is pending. The 60-second cap
		// stops a scene that never goes idle from hanging the host.
		double limit = Engine.Time + 60;
		do Engine.Tick();
		while (Engine.Busy && Engine.Time < limit && !Engine.QuitRequested);
	}

	/// <summary>Lets the seconds of game time pass, busy or not.</summary>
	public void Wait(double seconds)
	{
		// The small margin keeps rounding in the summed frame times from running one more frame
		// past the target.
		double until = Engine.Time + seconds - 1e-6;
		while (Engine.Time < until && !Engine.QuitRequested) Engine.Tick();
	}

	/// <summary>One typed command: a button's name, a square (a1-h8), esc, or wait N.</summary>
	public string Command(string command)
	{
		command = command.Trim();
		Match wait = Regex.Match(command, @"^wait\s+([0-9.]+)$");
		string note = "";
		// Escape waits until idle, like a tap does, but "wait N" only runs the given time.
		if (command == "esc" || command == "escape")
		{
			Engine.PressKey(KeyCode.Escape);
			RunUntilIdle();
		}
		else if (wait.Success)
			Wait(double.Parse(wait.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture));
		else if (Regex.IsMatch(command, "^[a-h][1-8]$"))
			note = TapSquare(command[0] - 'a', command[1] - '1');
		else
			note = TapButton(command.StartsWith("tap ") ? command.Substring(4).Trim() : command);
		// Every command returns the new screen, with any "cannot tap" note in front of it.
		return note + Screen();
	}

	//==== taps

	List<GameObject> OpenPopups()
	{
		// activeInHierarchy counts a popup under a hidden parent as closed.
		return popups.FindAll(p => p != null && p.activeInHierarchy);
	}

	static bool Under(GameObject go, GameObject ancestor)
	{
		// The walk starts at go itself, so a popup's own root object counts as under that popup.
		for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject == ancestor) return true;
		return false;
	}

	/// <summary>Buttons that a tap reaches now, by display name: an open popup covers the rest of the
	/// screen, and the board's own stones and marks are tapped by square.</summary>
	Dictionary<string, UIButton> TappableButtons()
	{
		List<GameObject> open = OpenPopups();
		Board board = UnityEngine.Object.FindObjectOfType<Board>();
		List<UIButton> found = new List<UIButton>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
		{
			UIButton b = (UIButton)o;
			if (!b.enabled || b.onClick == null || b.onClick.Count == 0) continue;
			// Buttons inside the board are left out because they are reached by square, through
			// TapSquare.
			if (board != null && Under(b.gameObject, board.gameObject)) continue;
			// While any popup is open, only buttons inside an open popup can be tapped.
			if (open.Count > 0 && !open.Exists(p => Under(b.gameObject, p))) continue;
			found.Add(b);
		}
		Dictionary<string, UIButton> named = new Dictionary<string, UIButton>();
		foreach (UIButton b in found)
		{
			// When two tappable buttons share a name, such as two Close buttons, each is keyed as
			// parent/name. If a clash remains after that, the first button found keeps the key.
			bool twin = found.Exists(x => x != b && x.name == b.name);
			string name = twin && b.transform.parent != null ? b.transform.parent.name + "/" + b.name : b.name;
			if (!named.ContainsKey(name)) named[name] = b;
		}
		return named;
	}

	string TapButton(string name)
	{
		Dictionary<string, UIButton> buttons = TappableButtons();
		UIButton button;
		// The fallback also accepts parent/name for a button that is listed under its bare name;
		// if several match, the last one wins.
		if (!buttons.TryGetValue(name, out button))
			foreach (UIButton b in buttons.Values)
				if (b.transform.parent != null && b.transform.parent.name + "/" + b.name == name) button = b;
		if (button == null)
			return "(no button " + name + " can be tapped now)\n";
		// The message goes to every component on the button's object that has an OnClick method,
		// and no such component is required.
		button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		RunUntilIdle();
		return "";
	}

	/// <summary>Taps the move mark on the square if one is shown, else the stone there.</summary>
	string TapSquare(int cols, int row)
	{
		Board board = UnityEngine.Object.FindObjectOfType<Board>();
		if (board == null) return "(there is no board here)\n";
		if (OpenPopups().Count > 0) return "(a popup covers the board)\n";
		GameObject target = null;
		// A move mark on the square wins over the stone there, so tapping a mark captures rather
		// than selecting the stone.
		foreach (MoveZoneSprite zone in board.viewMoveZone.touchList)
			if (zone != null && zone.gameObject.activeInHierarchy && zone.row == row && zone.cols == cols) target = zone.btnZone.gameObject;
		if (target == null)
		{
			StoneSprite stone = StoneAt(board, row, cols);
			if (stone != null) target = stone.btnStone.gameObject;
		}
		if (target == null) return "(nothing to tap there)\n";
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		RunUntilIdle();
		return "";
	}

	static int SquareOf(ViewStoneZone zone, StoneSprite stone)
	{
		Vector3 p = stone.transform.position - zone.transform.position;
		// Scenes places square i at local (column, row) inside the stone zone, so the rounded
		// offset gives the index back. For example, an offset of (4, 1) gives 1*8+4 = 12, which is
		// e2. This assumes the zone is not scaled or rotated.
		return (int)Math.Round(p.y) * 8 + (int)Math.Round(p.x);
	}

	static StoneSprite StoneAt(Board board, int row, int cols)
	{
		foreach (StoneSprite stone in board.viewStoneZone.stoneSpriteList)
			if (stone != null && stone.gameObject.activeInHierarchy && SquareOf(board.viewStoneZone, stone) == row * 8 + cols) return stone;
		return null;
	}

	//==== the screen

	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		int scene = Engine.ActiveScene;
		sb.AppendLine("=== " + (scene >= 0 && scene < SceneNames.Length ? SceneNames[scene] : "scene " + scene)
			+ " (language " + LocalizationManager.CurrentLanguage + ") ===");

		Board board = UnityEngine.Object.FindObjectOfType<Board>();
		if (board != null) DrawBoard(board, sb);

		List<GameObject> open = OpenPopups();
		List<string> labels = new List<string>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			UILabel label = (UILabel)o;
			// Labels under any registered popup, open or closed, are left out here; open popups
			// are listed by DescribePopup below.
			if (!popups.Exists(p => p != null && Under(label.gameObject, p))) labels.Add(label.name + " " + label.text);
		}
		if (labels.Count > 0) sb.AppendLine("Labels: " + string.Join(" | ", labels));

		foreach (GameObject popup in open) DescribePopup(popup, sb);

		sb.AppendLine("Buttons: " + string.Join(", ", TappableButtons().Keys));

		// Events move from Engine.Events into LastEvents, so each event is printed on exactly one
		// screen.
		LastEvents.Clear();
		LastEvents.AddRange(Engine.Events);
		Engine.Events.Clear();
		if (LastEvents.Count > 0) sb.AppendLine("Since the last screen: " + string.Join("; ", LastEvents));
		// The short form goes into the screen text and the full exception with its stack goes to
		// stderr; both lists are cleared so each error is shown once.
		foreach (Exception e in Engine.Errors)
		{
			sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}
		Engine.Errors.Clear();
		return sb.ToString();
	}

	static void DrawBoard(Board board, StringBuilder sb)
	{
		GameScene scene = board.gameScene;
		ViewStoneZone zone = board.viewStoneZone;
		char[] piece = new char[64];
		char[] mark = new char[64];
		// '.' marks an empty square and a space marks a square with no mark.
		for (int i = 0; i < 64; i++) { piece[i] = '.'; mark[i] = ' '; }
		string set = "";
		foreach (StoneSprite stone in zone.stoneSpriteList)
		{
			if (stone == null || !stone.gameObject.activeInHierarchy) continue;
			string name = stone.spStone.spriteName;
			int sq = SquareOf(zone, stone);
			if (sq < 0 || sq >= 64 || name == null || name.Length < 2) continue;
			// The second-to-last character picks the colour: '0' prints upper case. For example, a
			// name ending "05" prints P, and one ending "13" prints b.
			char p = Pieces[name[name.Length - 1] - '0'];
			piece[sq] = name[name.Length - 2] == '0' ? p : char.ToLowerInvariant(p);
			// A stone sprite at depth 20 is drawn with the lifted-stone mark.
			if (stone.spStone.depth == 20) mark[sq] = '^';
			// The stone set is the sprite-name prefix before the first '_'; the last visible stone
			// read decides it.
			set = name.Substring(0, name.IndexOf('_'));
		}
		foreach (MoveZoneSprite z in board.viewMoveZone.touchList)
			if (z != null && z.gameObject.activeInHierarchy) mark[z.row * 8 + z.cols] = '*';

		// The stone set and the side to move are printed only when at least one visible stone was
		// read.
		sb.AppendLine("Board texture " + (scene.texBoard.mainTexture == null ? "none" : scene.texBoard.mainTexture.name)
			+ (set.Length > 0 ? ", stones " + set : "")
			+ (set.Length > 0 ? ", to move: " + (scene.GetCurPlayer().StoneColor == 0 ? "white" : "black") : ""));
		sb.AppendLine("    a  b  c  d  e  f  g  h");
		// Rows are printed from 7 down to 0, so rank 1 comes at the bottom.
		for (int row = 7; row >= 0; row--)
		{
			sb.Append(" " + (row + 1) + " ");
			for (int c = 0; c < 8; c++) sb.Append(" " + piece[row * 8 + c] + mark[row * 8 + c]);
			sb.AppendLine("  " + (row + 1));
		}
		sb.AppendLine("    a  b  c  d  e  f  g  h   (upper case white, * a square to move to, ^ a lifted stone)");
	}

	static void DescribePopup(GameObject popup, StringBuilder sb)
	{
		List<string> parts = new List<string>();
		foreach (UISprite sprite in popup.GetComponentsInChildren<UISprite>())
			if (sprite.name == "Title") parts.Add("title " + sprite.spriteName);
		foreach (UILabel label in popup.GetComponentsInChildren<UILabel>())
			parts.Add((label.transform.parent != null && label.transform.parent.gameObject != popup ? label.transform.parent.name + ": " : "")
				+ label.text.Replace("\n", " / "));
		foreach (UIButton button in popup.GetComponentsInChildren<UIButton>())
			if (button.normalSprite != null) parts.Add(button.name + "=" + button.normalSprite);
		sb.AppendLine("Popup " + popup.name + (parts.Count > 0 ? ": " + string.Join("; ", parts) : ""));
	}
}
