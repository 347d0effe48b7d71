using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes afresh for a test and runs them with the example's commands.</summary>
public static class Play
{
	/// <summary>Loads a level of the example; the stage and HUD are cleared first, as the game does before a load.</summary>
	public static void Level(int p_level, bool p_proto = false)
	{
		Host.echo = false;
		GUIStage.stage = null;
		GUIManager.screenGame = null;
		Scenes.Start(p_level, p_proto);
	}

	public static string Do(string p_commands)
	{
		string last = "";
		foreach (string line in p_commands.Split('\n')) if (line.Trim().Length > 0) last = Program.Command(line);
		return last;
	}

	/// <summary>What the last frame drew of a texture or text, with alpha above 0.</summary>
	public static List<ScreenRecord.Item> Drawn(string p_what)
	{
		return ScreenRecord.lastFrame.Where(i => i.what == p_what && i.alpha > 0.01f).ToList();
	}

	/// <summary>The six digit cells of the points sheet (31 px each) drawn on a row.</summary>
	public static string Digits(float p_y)
	{
		return string.Concat(ScreenRecord.lastFrame.Where(i => i.what.StartsWith("points[") && System.Math.Abs(i.rect.y - p_y) < 0.01f)
			.OrderBy(i => i.rect.x).Select(i => int.Parse(i.what.Split('[', ',')[1]) / 31));
	}

	public static List<string> Printed(string p_start) { return Host.printed.Where(l => l.StartsWith(p_start)).ToList(); }
}
