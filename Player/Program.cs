using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the engine's part of starting the game. It registers the scenes, loads the boot
/// scene (or the one named on the command line), then reads commands on standard input (click X Y,
/// type TEXT, wait SECONDS, screen, quit), runs the frames and prints the screen. Points are in
/// screen pixels from the top-left corner, as the GUI draws.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.RegisterAll();
		EngineHost.LoadScene(args.Length > 0 ? args[0] : Scenes.BOOT);
		EngineHost.Run(0.5f);
		PrintScreen();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] p = line.Trim().Split(new[] { ' ' }, 2);
			string arg = p.Length > 1 ? p[1] : "";
			switch (p[0])
			{
				case "click":
					string[] xy = arg.Split(' ');
					EngineHost.Click(float.Parse(xy[0], CultureInfo.InvariantCulture), Screen.height - float.Parse(xy[1], CultureInfo.InvariantCulture));
					EngineHost.Step();
					break;
				case "type":
					EngineHost.Type(arg);
					EngineHost.Step();
					break;
				case "wait":
					EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "screen":
				case "":
					break;
				case "quit":
					PlayerPrefs.Save();
					return;
				default:
					Console.WriteLine("commands: click X Y | type TEXT | wait SECONDS | screen | quit");
					continue;
			}
			PrintScreen();
		}
		PlayerPrefs.Save();
	}

	static void PrintScreen()
	{
		Console.WriteLine("== level " + Application.loadedLevelName + "  time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s  cursor " + Cursor.current);
		foreach (GuiDraw d in EngineHost.draws)
			Console.WriteLine("  " + d);
		Camera cam = Camera.main;
		if (cam == null) return;
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>())
		{
			if (!r.enabled) continue;
			Vector3 s = r.collider != null ? r.collider.size : new Vector3(1, 1, 1);
			Vector3 c = cam.WorldToScreenPoint(r.transform.position);
			TextMesh text = r.GetComponent<TextMesh>();
			Console.WriteLine("  3D " + r.name + " " + new Rect(c.x - s.x / 2, Screen.height - c.y - s.y / 2, s.x, s.y) + (text != null ? " \"" + text.text + "\"" : ""));
		}
	}
}
