using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

// Runs a fresh copy of the game inside the test, in a load context of its own (so its statics are
// its own), for the tests whose own calls must reach the running game. Its working folder is
// the process's, where PlayerPrefs.txt lands.
public class GameInProcess {
	// The tests that change the process's working folder, run one at a time.
	[Xunit.CollectionDefinition("in process", DisableParallelization = true)]
	public class Alone {
	}

	readonly Assembly game;

	public GameInProcess(string folder) {
		Directory.SetCurrentDirectory(folder);
		game = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
		call("UnityEngine.Application", "LoadLevelAdditive", "stub");
		wait(1);
	}

	public dynamic call(string type, string method, params object[] args) {
		return game.GetType(type).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
	}

	public Type type(string name) {
		return game.GetType(name);
	}

	public dynamic get(string type, string member) {
		Type t = game.GetType(type);
		PropertyInfo p = t.GetProperty(member);
		return p != null ? p.GetValue(null) : t.GetField(member).GetValue(null);
	}

	public void wait(int frames) {
		for (int i = 0; i < frames; i++) call("UnityEngine.PlayerLoop", "Frame");
	}

	// The first start's way to the main menu, as HostRun.toMenu.
	public void toMenu() {
		wait(30);
		tap("bt_exitTitle");
		wait(300);
		press("pause");
		tap("bt_showMainMenuP");
		wait(60);
	}

	public void tap(string name) {
		dynamic go = call("UnityEngine.GameObject", "Find", name);
		go.SendMessage("select", false, (dynamic)Enum.ToObject(game.GetType("UnityEngine.SendMessageOptions"), 1));
		wait(1);
	}

	public void press(string button) {
		call("UnityEngine.Input", "pressButton", button);
		wait(1);
	}
}
