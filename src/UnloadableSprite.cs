using System.Collections.Generic;

// No art here: only the names of the loaded sprite collections are kept.
public static class UnloadableSprite {

	public static HashSet<string> loaded = new HashSet<string>();

	public static void loadCollection(string name) {
		loaded.Add(name);
	}

	public static void unloadCollection(string name) {
		loaded.Remove(name);
	}
}
