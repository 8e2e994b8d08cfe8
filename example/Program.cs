// The start: registers the levels and assets, loads level 0 and runs the player on the typed commands.
// An optional argument names a file that keeps PlayerPrefs between runs.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Levels.Register();
		Player.Start(args.Length > 0 ? args[0] : null, 0);
		Player.Run(Console.In);
	}
}
