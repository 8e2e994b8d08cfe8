using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the example's levels the way the program does and drives them with the player's commands.
public static class Play
{
	static Dictionary<FieldInfo, object> fresh;
	public static StringWriter Log;

	public static void Start(int level, string prefsFile = null)
	{
		if (fresh == null)
		{
			Levels.Register();
			fresh = typeof(Settings).GetFields(BindingFlags.Static | BindingFlags.Public).ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (var f in fresh) f.Key.SetValue(null, f.Value);
		Battle.player_run = false;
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
