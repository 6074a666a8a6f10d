using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as example/ does, after the static state of the game and of the engine
// stand-in is set back to what it was before the first test; what the game logs is kept, and no exception may be logged.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	static Dictionary<FieldInfo, object> start;

	protected GameTest()
	{
		Console.SetOut(log);
		bool first = start == null;
		start ??= new Dictionary<FieldInfo, object>();
		foreach (FieldInfo f in new[] { typeof(Engine), typeof(mainmenu) }.SelectMany(t => t.Assembly.GetTypes())
			.Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly))
		{
			if (first) start[f] = Copy(f.GetValue(null));
			f.SetValue(null, Copy(start[f]));
		}
		Program.RealTime = false;
		Program.Start();
	}

	static object Copy(object value) => value is Array array ? array.Clone()
		: value is IEnumerable && !(value is string) ? Activator.CreateInstance(value.GetType(), value) : value;

	public void Dispose() => Assert.DoesNotContain("Exception", log.ToString());

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	protected static GameObject Find(string path) => Engine.Find(path, true);
	protected static T Get<T>(string path) => Find(path).GetComponent<T>();
	protected static string Text(string path) => Get<TextMesh>(path).text;
	protected static string Material(string path) => Get<Renderer>(path).material.name;
	protected static bool Active(string path) => Find(path).activeInHierarchy;
	protected static Vector3 Position(string path) => Find(path).transform.position;

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

	protected static void ToTrucks(int truck = 0)
	{
		Run("tap btnPlay", "wait 2.5");
		for (int i = 0; i < truck; i++) Run("tap btnNext", "wait 2.5");
	}

	protected static void ToLevels(int truck = 0)
	{
		ToTrucks(truck);
		Run("tap btnGo", "wait 2");
	}

	// Unlocks level (1 to 30) for the truck, as clearing the level before it does.
	protected static void Unlock(int level, int truck = 0) =>
		CommonFunctions.changeGameDictionary("level" + (level - 1) + "player" + truck + "locked", "no");

	protected static void Play(int level = 1, int truck = 0)
	{
		Unlock(level, truck);
		ToLevels(truck);
		Run("tap btnLevel" + level, "wait 2.2");
	}
}
