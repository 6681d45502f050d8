using System;
using System.Diagnostics;
using System.IO;

// Runs the built host in a working folder of its own, writes commands to its input and returns what it printed.
public class HostRun {
	public readonly string folder = Directory.CreateTempSubdirectory("climb").FullName;
	// A first start reaches the main menu through the intro's run and the pause page.
	public const string toMenu = "wait 30; tap bt_exitTitle; wait 300; press pause; tap bt_showMainMenuP; wait 60; ";
	// The first start's run, thrown hard (the meter near its top), its tutorial closed.
	public const string strongRun = "wait 30; tap bt_exitTitle; wait 290; touch; wait 100; tap bt_closeMeGameplay; ";

	// Tilting sweeps the character across the tower, into the enemies and away from the shots.
	public static string steered(int frames) {
		return string.Concat(System.Linq.Enumerable.Repeat("tilt 0.4 0.2 -1; wait 40; tilt -0.4 0.2 -1; wait 40; ", frames / 80));
	}

	public string saved {
		get { return File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")); }
	}

	public string run(string commands) {
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
		};
		using Process p = Process.Start(info);
		var err = p.StandardError.ReadToEndAsync();
		var output = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
		p.StandardInput.Close();
		if (!p.WaitForExit(120000)) {
			p.Kill(true);
			throw new TimeoutException("host did not end: " + output.Result);
		}
		return output.Result + err.Result;
	}

	public static string once(string commands) {
		return new HostRun().run(commands);
	}
}
