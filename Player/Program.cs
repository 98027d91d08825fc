using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine player's part. It builds the scenes, runs frames, feeds the mouse from
/// the commands read on standard input and prints what a player would see and hear.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Start(args.Contains("edit"), Console.Out);
		Run(Console.In, Console.Out);
		return 0;
	}

	/// <summary>
	/// Opens the main menu, or the level editor in the Sliders scene.
	/// </summary>
	public static void Start(bool edit, TextWriter output)
	{
		Scenes.Register();
		EngineLoop.clipStarted = (source, clip, oneShot) =>
			output.WriteLine("{0} {1}", oneShot ? "sound" : source.GetComponent<MusicManager>() ? "music" : "loop", clip.name);
		EngineLoop.urlOpened = url => output.WriteLine("open " + url);
		GameManager.mode = edit ? GameMode.Edit : GameMode.Play;
		EngineLoop.LoadScene(edit ? "Sliders" : "MainMenu");
		output.WriteLine("scene " + Application.loadedLevelName);
	}

	/// <summary>
	/// Runs the commands, one a line, until quit or the end of input.
	/// </summary>
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			float[] n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
			switch (words[0])
			{
			case "wait":
				for (int i = 0; i < Mathf.Max(1, Mathf.RoundToInt(n[0] / EngineLoop.frameTime)); i++)
					Frame(output);
				break;
			case "click":
				Mouse(n[0], n[1], true, output);
				Mouse(n[0], n[1], false, output);
				break;
			case "drag":
				Mouse(n[0], n[1], true, output);
				for (int i = 1; i <= 10; i++)
					Mouse(n[0] + (n[2] - n[0]) * i / 10f, n[1] + (n[3] - n[1]) * i / 10f, true, output);
				Mouse(n[2], n[3], false, output);
				break;
			case "pause":
			case "resume":
				EngineLoop.SendApplicationPause(words[0] == "pause");
				break;
			case "screen":
				Screenshot(output);
				break;
			case "quit":
				return;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
	}

	// The mouse at a screen point given from the top-left corner, for one frame.
	static void Mouse(float x, float y, bool held, TextWriter output)
	{
		Input.Set(new Vector3(x, Screen.height - y, 0f), held);
		Frame(output);
	}

	static void Frame(TextWriter output)
	{
		string scene = Application.loadedLevelName;
		EngineLoop.Frame();
		if (scene != Application.loadedLevelName)
			output.WriteLine("scene " + Application.loadedLevelName);
	}

	// What the last frame showed: each GUI control, then each visible object with the point that
	// a click hits (all points from the top-left corner).
	static void Screenshot(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		var controls = GUI.controls;
		for (int i = 0; i < controls.Count; i++)
		{
			GUIControl c = controls[i];
			// An outlined label is drawn nine times; the last, inner one stands for them.
			if (c.kind == "Label" && i + 1 < controls.Count && controls[i + 1].kind == "Label" && controls[i + 1].text == c.text && controls[i + 1].style == c.style)
				continue;
			output.WriteLine("  {0} [{1:0},{2:0} {3:0}x{4:0}] \"{5}\" style={6}{7}", c.kind, c.rect.x, c.rect.y, c.rect.width, c.rect.height,
				c.text.Replace("\n", "\\n"), c.style, c.enabled ? string.Empty : " disabled");
		}
		Camera cam = Camera.main;
		if (!cam)
			return;
		foreach (GameObject go in EngineLoop.objects.ToArray())
		{
			GUIText text = go.GetComponent<GUIText>();
			if (text && text.enabled && text.text.Length > 0)
				output.WriteLine("  text \"{0}\"", text.text.Replace("\n", "\\n"));
			Renderer r = go.renderer;
			if (!r || !r.enabled || r is TrailRenderer)
				continue;
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			MeshCollider mc = go.GetComponent<MeshCollider>();
			string click = string.Empty;
			if (mc)
			{
				Vector3 c = mc.ScreenCentre(cam);
				click = string.Format(" click {0:0} {1:0}", c.x, Screen.height - c.y);
			}
			output.WriteLine("  object {0} at {1:0} {2:0}{3}", go.name, p.x, Screen.height - p.y, click);
		}
	}
}
