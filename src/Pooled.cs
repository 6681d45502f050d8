/*
 * Recycles prefab instances loaded from Resources, keyed by their resource path. instantiate hands
 * out a parked copy that is still alive and wakes it with similiInit, or builds a new one whose
 * IPoolable components get init. pool parks an object far off screen and clears its Puppet
 * updates. Only parked objects are tracked, so releaseType and clearPool destroy those and leave
 * objects in use alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pooled : MonoBehaviour {

	static Dictionary<string, List<Pooled>> free = new Dictionary<string, List<Pooled>>();
	static int numPooled;
	string path;

	public static GameObject instantiate(string path) {
		List<Pooled> l = freeOf(path);
		// Parked entries whose object was destroyed elsewhere test false and are dropped here; a
		// reused object keeps its off-screen position, which this method does not reset.
		while (l.Count > 0) {
			Pooled p = l[0];
			l.RemoveAt(0);
			if (p) {
				wake(p.gameObject, false);
				return p.gameObject;
			}
		}
		return make(path);
	}

	public static GameObject preload(string path) {
		GameObject go = make(path);
		go.GetComponent<Pooled>().pool();
		return go;
	}

	/// <summary>
	/// Since numPooled only grows, the first object parked in a run goes to x = -10000, the second
	/// to -11000 and the third to -12000.
	/// </summary>
	public void pool() {
		// Each pooled object gets its own spot far off screen, so pooled triggers never meet.
		transform.position = new Vector3(-10000f - 1000f * numPooled++, -10000f, 0f);
		foreach (Puppet p in GetComponentsInChildren<Puppet>(true)) p.clearUpdates();
		List<Pooled> l = freeOf(path);
		// Pooling an object twice leaves a single entry.
		if (!l.Contains(this)) l.Add(this);
	}

	public static void releaseType(string path) {
		List<Pooled> l;
		if (free.TryGetValue(path, out l)) {
			destroyAll(l);
			free.Remove(path);
		}
	}

	public static void clearPool() {
		foreach (List<Pooled> l in free.Values) destroyAll(l);
		free.Clear();
	}

	static void destroyAll(List<Pooled> l) {
		foreach (Pooled p in l) {
			if (p) Destroy(p.gameObject);
		}
	}

	static List<Pooled> freeOf(string path) {
		List<Pooled> l;
		if (!free.TryGetValue(path, out l)) free[path] = l = new List<Pooled>();
		return l;
	}

	static GameObject make(string path) {
		// A path with no resource loads null, and Instantiate then throws.
		GameObject go = (GameObject)Instantiate(Resources.Load(path));
		Pooled p = go.GetComponent<Pooled>();
		if (!p) p = go.AddComponent<Pooled>();
		p.path = path;
		wake(go, true);
		return go;
	}

	static void wake(GameObject go, bool fresh) {
		// Only components on the root object are woken, not those on children.
		foreach (Component c in go.GetComponents<Component>()) {
			IPoolable i = c as IPoolable;
			if (i == null) continue;
			if (fresh) i.init();
			else i.similiInit();
		}
	}
}
