/*
 * Loads level 0, then reads commands from standard input until it ends. A line with fewer than two
 * words is skipped without being echoed. Every other line is echoed and dispatched on its first
 * word. "wait" advances the host in fixed frames and prints the status; the input commands only
 * change state, which the next frames read.
 */
using System;
using System.Globalization;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Velnotia.SimEngine;

/// <summary>
/// The start: does Unity's part (levels, frame loop, input) and prints what a player would see.
/// Argument: the config URL. Input lines: wait SECONDS, axis NAME VALUE, stick NAME VALUE,
/// key NAME, release NAME, click BUTTON.
/// </summary>
public static class Program
{
	/// <summary>
	/// At 30 frames per second, "wait 1" runs round(1 / (1/30)) = 30 steps.
	/// </summary>
	const float Frame = 1f / 30f;

	public static void Main(string[] args)
	{
		// Invariant culture makes float.Parse and ToString("F1") use a dot whatever the machine's
		// locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register(args.Length > 0 ? args[0] : null);
		Host.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length < 2) continue;
			Console.WriteLine("> " + line.Trim());
			string rest = string.Join(" ", w, 1, w.Length - 1);
			switch (w[0])
			{
				case "wait":
					// "wait 0.5" runs 15 frames. "wait 0.01" rounds to 0 frames but still prints
					// the status.
					for (int i = (int)Math.Round(float.Parse(w[1]) / Frame); i > 0; i--) Host.Step(Frame);
					PrintStatus();
					break;
				case "axis": Input.SetAxis(w[1], float.Parse(w[2])); break;
				case "stick": CnInputManager.SetAxis(w[1], float.Parse(w[2])); break;
				// key and release take the rest of the line, so a key name may contain spaces.
				case "key": Input.Press(rest); break;
				case "release": Input.Release(rest); break;
				case "click": Click(w[1]); break;
			}
		}
	}

	static void Click(string name)
	{
		// Only the first active button with that name, in creation order, is clicked.
		foreach (Button button in Host.Find<Button>())
		{
			if (button.name == name) { button.onClick.Invoke(); return; }
		}
		Console.WriteLine("no button " + name);
	}

	static void PrintStatus()
	{
		Console.WriteLine("level " + Application.loadedLevel + ", time " + Time.time.ToString("F2"));
		// Each LiveSystem line shows x, z, the animator's current state name and health; every
		// active Text follows.
		foreach (LiveSystem live in Host.Find<LiveSystem>())
		{
			Vector3 p = live.transform.position;
			Console.WriteLine("  " + live.name + " x=" + p.x.ToString("F1") + " z=" + p.z.ToString("F1") + " " +
				live.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).name + " health " + live.CurrentHealth + "/" + live.MaxHealth);
		}
		foreach (Text text in Host.Find<Text>()) Console.WriteLine("  [" + text.name + "] " + text.text);
	}
}
