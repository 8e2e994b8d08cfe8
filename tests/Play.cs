using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the example's levels the way the program does and drives them with the player's commands.
public static class Play
{
	static bool registered;
	public static StringWriter Log;

	public static void Start(int level, string prefsFile = null)
	{
		if (!registered) Levels.Register();
		registered = true;
		typeof(Settings).TypeInitializer.Invoke(null, null);
		Log = new StringWriter();
		Player.Out = Log;
		Player.Start(prefsFile, level);
		Player.Frames(2);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Player.Command(c);
	}

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
