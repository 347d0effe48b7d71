using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes afresh for a test and runs them.</summary>
public static class Play
{
	public static void Level(int p_level, bool p_proto = false)
	{
		Host.echo = false;
		Scenes.Start(p_level, p_proto);
	}

	public static string Do(string p_commands)
	{
		string last = "";
		foreach (string line in p_commands.Split('\n')) if (line.Trim().Length > 0) last = Program.Command(line);
		return last;
	}
}
