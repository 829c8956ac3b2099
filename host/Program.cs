// The start command: plays the Unity player's part for the game from typed commands, one a line.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost host = new GameHost();
		host.Start(GameHost.DefaultDataPath);
		Console.Write(host.Screen());
		host.RunUntilIdle();
		Console.Write(host.Screen());
		Console.WriteLine("Commands: a button's name (as listed), a square such as e2, esc, wait N, quit");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			Console.Write(host.Command(line));
		}
		if (Engine.QuitRequested) Console.WriteLine("(the game quit)");
		return 0;
	}
}
