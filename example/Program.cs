// The start: does the host's part. Registers the two levels the scripts expect (built in code by Scenes),
// loads one, then reads commands from standard input, one a line, and runs frames of 1/60 s.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] p_args)
	{
		string start = p_args.Length > 0 ? p_args[0] : "";
		Scenes.Register(start == "proto");
		Host.LoadLevel(start == "" ? 0 : 1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			try { Console.WriteLine(Command(line)); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read \"" + line.Trim() + "\": " + (e is IndexOutOfRangeException ? "too few words" : e.Message));
			}
		}
	}

	static float Number(string p_s) { return float.Parse(p_s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command of shared/JOBS.md and returns what it prints.</summary>
	public static string Command(string p_line)
	{
		string[] w = p_line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait":
				Host.Run(Number(w[1]));
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Host.SetKey(key, true);
				Hold(w.Length > 2 ? Number(w[2]) : 0f);
				Host.SetKey(key, false);
				Host.Step();
				break;
			case "button":
				Host.SetButton(w[1], true);
				Hold(w.Length > 2 ? Number(w[2]) : 0f);
				Host.SetButton(w[1], false);
				Host.Step();
				break;
			case "axis":
				Host.SetAxis(w[1], Number(w[2]));
				Hold(Number(w[3]));
				Host.SetAxis(w[1], 0f);
				Host.Step();
				break;
			case "click":
				// The GUI library sees the mouse over an element a pass or two before it takes a press there.
				Host.SetMouse(Number(w[1]), Number(w[2]));
				Host.Run(3 * Host.FRAME);
				Host.SetMouseButton(0, true);
				Host.Step();
				Host.SetMouseButton(0, false);
				Host.Step();
				Host.Step();
				break;
			case "drag":
				Host.SetMouse(Number(w[1]), Number(w[2]));
				Host.Step();
				Host.SetKey(KeyCode.LeftAlt, true);
				Host.SetMouseButton(0, true);
				Host.Step();
				Host.SetMouse(Number(w[3]), Number(w[4]));
				Host.Step();
				Host.Step();
				Host.SetMouseButton(0, false);
				Host.SetKey(KeyCode.LeftAlt, false);
				Host.Step();
				break;
			case "screen":
				return string.Join("\n", ScreenRecord.lastFrame.ConvertAll(i => "  " + i));
			case "state":
				return Scenes.State();
			case "page":
				GameObject target = GameObject.Find(w[1]);
				if (target == null) return "no GameObject " + w[1];
				target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
				Host.Step();
				break;
			default:
				return "unknown command: " + w[0];
		}
		return Scenes.Line();
	}

	static void Hold(float p_seconds)
	{
		Host.Step();
		if (p_seconds > Host.FRAME) Host.Run(p_seconds - Host.FRAME);
	}
}
