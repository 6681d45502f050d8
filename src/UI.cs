/*
 * Static registry for the persistent "UI" hierarchy and base class of its components. begin must
 * run once before any other static member. It keeps the root across level loads, indexes every
 * child object by name, writes the UI camera's visible area into Master, collects every Page, and
 * calls init on every UI component, inactive ones included. Last it calls init and then begin on
 * FPI.instance. After that, pages are found by name and shown or hidden singly or by group. The
 * static caller broadcasts "disableAll", "enableAll" and "disableAllBut" to whoever listens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI : MonoBehaviour {

	public static Caller caller;
	public static Dictionary<string, List<Button>> buttonGroups;
	static Dictionary<string, GameObject> items;
	protected static List<Page> pages;
	static Camera cam;

	public static bool exists {
		// Searched afresh on every read, and only an active root counts.
		get { return GameObject.Find("UI") != null; }
	}

	public static Camera Cam {
		get { return cam; }
	}

	public static void begin() {
		GameObject root = GameObject.Find("UI");
		DontDestroyOnLoad(root);
		items = new Dictionary<string, GameObject>();
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) {
			// When names repeat, the first object in GetComponentsInChildren order keeps the name
			// and later ones can't be reached through getItem.
			if (!items.ContainsKey(t.name)) items.Add(t.name, t.gameObject);
		}
		cam = GameObject.Find("UI Camera").GetComponent<Camera>();
		Vector3 min = cam.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 max = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		Master.minX = min.x;
		Master.maxX = max.x;
		// Width over height of the visible world area, taken from the corners at screen (0, 0) and
		// (width, height); a view spanning x from -512 to 512 and y from -384 to 384 gives 1024 /
		// 768, about 1.33.
		Master.ratio = (max.x - min.x) / (max.y - min.y);
		caller = new Caller();
		buttonGroups = new Dictionary<string, List<Button>>();
		pages = new List<Page>(root.GetComponentsInChildren<Page>(true));
		// Called here rather than from Awake: most pages start inactive and get no Awake.
		foreach (UI u in root.GetComponentsInChildren<UI>(true)) u.init();
		FPI.instance.init();
		FPI.instance.begin();
	}

	public static GameObject getItem(string name) {
		GameObject go;
		// An unknown name gives null.
		items.TryGetValue(name, out go);
		return go;
	}

	public static Page getPage(string name) {
		GameObject go = getItem(name);
		return go == null ? null : go.GetComponent<Page>();
	}

	public static Page getParent(GameObject go) {
		Transform t = go.transform.parent;
		while (t != null && t.GetComponent<Page>() == null) t = t.parent;
		// Starts from the parent, so a Page is never returned as its own parent.
		return t == null ? null : t.GetComponent<Page>();
	}

	public static void addButtonToGroup(Button b, string group) {
		List<Button> l;
		if (!buttonGroups.TryGetValue(group, out l)) buttonGroups[group] = l = new List<Button>();
		l.Add(b);
	}

	public static void setText(string itemName, string text) {
		// An unknown item name makes getItem return null, and this line then throws.
		tk2dTextMesh mesh = getItem(itemName).GetComponent<tk2dTextMesh>();
		mesh.text = text;
		mesh.Commit();
	}

	public static void showGroup(string group, bool instant = false) {
		foreach (Page p in pages) {
			// overrideGroup is passed so all pages of the group stay shown instead of replacing
			// one another.
			if (p.group == group) p.show(true, instant);
		}
	}

	public static void hideGroup(string group, bool instant = false) {
		foreach (Page p in pages) {
			if (p.group == group) p.hide(instant);
		}
	}

	public static void disableAllButtons() {
		caller.Call("disableAll");
	}

	public static void enableAllButtons() {
		caller.Call("enableAll");
	}

	public static void disableAllButtonsButTag(string tag) {
		// Listeners of "disableAllBut" receive the tag as their string argument.
		caller.Call("disableAllBut", tag);
	}

	public virtual void init() {
	}

	protected virtual void Awake() {
	}
}
