/*
 * The start: it does the host's part and no more. It builds the two scenes (Scenes.cs), loads
 * `menu`, runs frames and takes a player's input as typed commands, one a line, until the input
 * ends or the game quits. What the game logs goes to standard output. The commands are in README.md.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	// Frames are paced to the real clock, so that the level timer agrees with game time.
	public static bool RealTime = true;

	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
		Engine.Frame();
		Engine.Frame();
	}

	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			Command(w);
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("? " + line);
		}
	}

	static void Command(string[] w)
	{
		switch (w[0])
		{
		case "wait":
			Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
			return;
		case "key":
			Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
			Wait(0);
			Input.keys.Clear();
			return;
		case "touch":
			Input.touches = new[] { new Touch { fingerId = int.Parse(w[1]), phase = Enum.Parse<TouchPhase>(w[2]),
				position = new Vector2(float.Parse(w[3], CultureInfo.InvariantCulture), float.Parse(w[4], CultureInfo.InvariantCulture)) } };
			Wait(0);
			Input.touches = new Touch[0];
			return;
		case "show":
			GameObject shown = Engine.Find(w[1], true);
			Console.WriteLine(shown == null ? w[1] + " is not found" : Describe(shown));
			return;
		}
		GameObject a = Find(w[1]);
		if (a == null) return;
		switch (w[0])
		{
		case "tap":
			if (Press(a, true)) Press(a, false);
			return;
		case "press":
		case "release":
			Press(a, w[0] == "press");
			return;
		case "send":
			if (w.Length > 3) a.SendMessage(w[2], w[3]);
			else a.SendMessage(w[2]);
			return;
		case "enter":
		case "exit":
		case "hit":
			GameObject b = Find(w[2]);
			if (b != null) Engine.Contact(a, b, w[0] == "enter" ? "OnTriggerEnter" : w[0] == "exit" ? "OnTriggerExit" : "OnCollisionEnter");
			return;
		}
		Console.WriteLine("? " + string.Join(" ", w));
	}

	// One frame for wait 0; each frame waits for its time on the real clock.
	static void Wait(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
		for (int i = 1; i <= frames && !Engine.quit; i++)
		{
			Engine.Frame();
			if (RealTime) Thread.Sleep(Math.Max(0, (int)(i * Time.fixedDeltaTime * 1000 - clock.ElapsedMilliseconds)));
		}
	}

	static GameObject Find(string name)
	{
		GameObject go = Engine.Find(name, true);
		if (go != null && go.activeInHierarchy) return go;
		Console.WriteLine(name + (go == null ? " is not found" : " is hidden"));
		return null;
	}

	static bool Press(GameObject go, bool down)
	{
		bool taken = Engine.Touch(go, down);
		if (!taken) Console.WriteLine(go.name + " takes no touch");
		return taken;
	}

	static string Describe(GameObject go)
	{
		Transform t = go.transform;
		string text = go.GetComponent<TextMesh>() is TextMesh mesh ? " text=\"" + mesh.text.Replace("\n", "\\n") + "\"" : "";
		string material = go.GetComponent<Renderer>() is Renderer r ? " material=" + r.material?.name : "";
		return go.name + (go.activeInHierarchy ? " active" : " inactive") + " position=" + t.position
			+ " rotation=" + t.eulerAngles + " scale=" + t.localScale + text + material;
	}
}
