using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Runs the start as the README says, on a fresh launch, with typed lines.</summary>
static class Launch
{
	/// <summary>The tests that run the game's code in this process keep their PlayerPrefs apart.</summary>
	[ModuleInitializer]
	internal static void KeepPrefsApart () { Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", NewPrefs ()); }

	public static string Logged (Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	public static string NewPrefs () { return Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".json"); }

	public static string Run (params string[] lines) { return RunWith (NewPrefs (), lines); }

	public static string RunWith (string prefs, params string[] lines)
	{
		var start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true,
		};
		start.Environment["PLAYERPREFS_PATH"] = prefs;
		using (Process process = Process.Start (start)) {
			process.StandardInput.Write (string.Join ("\n", lines) + "\n");
			process.StandardInput.Close ();
			string output = process.StandardOutput.ReadToEnd ();
			process.WaitForExit ();
			return output;
		}
	}

	/// <summary>What was printed before the first command (0), then after each command.</summary>
	public static string[] Steps (string output) { return Regex.Split (output, "^> .*\n", RegexOptions.Multiline); }

	public static string Screen (string step) { return step.Split ('\n').Last (l => l.StartsWith ("screen: ")); }

	public static int Score (string step) { return int.Parse (Regex.Match (Screen (step), @"\| score (\d+)").Groups[1].Value); }

	public static float FlyHeight (string step) { return float.Parse (Regex.Match (Screen (step), @"fly at \(-200, (-?[\d.]+)").Groups[1].Value); }

	/// <summary>Taps every 37 frames, which holds the fly at its height.</summary>
	public static string[] Hover (int taps) { return Enumerable.Repeat (new[] { "tap", "wait 0.6" }, taps).SelectMany (x => x).ToArray (); }

	public static string[] Concat (params object[] parts)
	{
		return parts.SelectMany (p => p as string[] ?? new[] { (string)p }).ToArray ();
	}
}
