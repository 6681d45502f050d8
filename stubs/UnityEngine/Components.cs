// Stand-in for the Unity engine (UnityEngine): colliders, renderers, cameras, audio sources and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Checks only whether the ray's origin lies within the box in x and y, and measures
		/// distance along z, ignoring the direction; Unity instead casts along the ray against the
		/// collider's real shape.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Bounds b = bounds;
			Vector3 o = ray.origin, min = b.min, max = b.max;
			if (o.x < min.x || o.x > max.x || o.y < min.y || o.y > max.y || o.z > max.z) return false;
			hit.distance = Math.Max(0, min.z - o.z);
			return hit.distance <= distance;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2; } }
		public override Bounds bounds { get { return new Bounds(transform.position + Vector3.Mul(center, transform.lossyScale), Vector3.Mul(size, transform.lossyScale).abs); } }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer {
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Mul(size, transform.lossyScale).abs); } }
	}

	public class Camera : Behaviour {
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			Vector3 c = transform.position;
			return new Vector3(s.x - Screen.width / 2f + c.x, s.y - Screen.height / 2f + c.y, c.z + s.z);
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward); }
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
	}

	public static class LayerMask {
		static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
		/// <summary>
		/// An unknown name is added here and given the next index, while Unity returns -1 for it.
		/// </summary>
		internal static int NameToLayer(string name) {
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}
}
