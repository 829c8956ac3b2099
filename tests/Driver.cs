using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the host as a player would, in a data folder of its own.</summary>
public sealed class Driver : IDisposable
{
	public readonly GameHost Host = new GameHost();
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "chess-test-" + Guid.NewGuid().ToString("N"));
	public string Screen;

	public Driver() { Restart(); }

	/// <summary>Starts the player afresh on the same data, as a new start of the program.</summary>
	public string Restart()
	{
		Host.Start(DataDir);
		Host.RunUntilIdle();
		return Check(Host.Screen());
	}

	/// <summary>Each command as typed; a script error or a button that can't be tapped fails the test.</summary>
	public string Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Check(Host.Command(command));
			Assert.DoesNotContain("(no button", Screen);
			Assert.DoesNotContain("(nothing to tap", Screen);
			Assert.DoesNotContain("(a popup covers", Screen);
			Assert.DoesNotContain("(there is no board", Screen);
		}
		return Screen;
	}

	string Check(string screen)
	{
		Screen = screen;
		Assert.DoesNotContain("error:", screen);
		return screen;
	}

	/// <summary>Saves, with the game's own save code, an unfinished single game where the player
	/// (white, below) is to move and mates with d1-h5: 1. e4 f6 2. d4 g5.</summary>
	public void SaveMateInOne()
	{
		SaveGame(new[,] { { 1, 4, 3, 4 }, { 6, 5, 5, 5 }, { 1, 3, 3, 3 }, { 6, 6, 4, 6 } });
	}

	/// <summary>Saves an unfinished single game of the player (white) against the computer, from its
	/// moves as source row, column, destination row, column.</summary>
	public void SaveGame(int[,] moves)
	{
		GameDataManager data = GameDataManager.Instance;
		data.gameType = 0;
		Player computer = new Player(), player = new Player();
		computer.Init((int)Enums.GameType.AI, 1);
		player.Init((int)Enums.GameType.USER, 0);
		data.SavePlayer(0, computer);
		data.SavePlayer(1, player);
		System.Collections.Generic.List<MoveWay> gibo = new System.Collections.Generic.List<MoveWay>();
		for (int i = 0; i < moves.GetLength(0); i++)
			gibo.Add(new MoveWay { nSrcRow = moves[i, 0], nSrcCols = moves[i, 1], nDesRow = moves[i, 2], nDesCols = moves[i, 3] });
		data.SaveGibo(gibo);
	}

	/// <summary>The player's stones left, by type from king to pawn, such as "1 1 2 2 2 8".</summary>
	public static string Counts(Player p)
	{
		return string.Join(" ", (int[])typeof(Player).GetField("aOwnStone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p));
	}

	public T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>The board row as printed, such as "r n b q k b n r" for row 8.</summary>
	public string Row(int rank)
	{
		foreach (string line in Screen.Split('\n'))
			if (line.StartsWith(" " + rank + " ") && line.TrimEnd().EndsWith(" " + rank))
				return string.Join(" ", line.Substring(3, 24).Replace("*", " ").Replace("^", " ").Split(' ', StringSplitOptions.RemoveEmptyEntries));
		return null;
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
	}
}
