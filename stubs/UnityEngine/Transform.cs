// Stand-in for the Unity engine (UnityEngine): the transform hierarchy (position, rotation, scale, children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal Quaternion localRotation = Quaternion.identity;

		internal Quaternion rotation { get { return _parent == null ? localRotation : _parent.rotation * localRotation; } }
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Mul(_parent.lossyScale, localScale); } }
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Mul(_parent.lossyScale, localPosition); }
			set { localPosition = _parent == null ? value : Vector3.Div(_parent.rotation.inverse * (value - _parent.position), _parent.lossyScale); }
		}
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Attach(value);
				localRotation = value == null ? r : value.rotation.inverse * r;
				localScale = value == null ? s : Vector3.Div(s, value.lossyScale);
				position = p;
				PlayerLoop.Wake(gameObject);
			}
		}
		internal void Detach() {
			if (_parent != null) _parent.children.Remove(this);
			else PlayerLoop.roots.Remove(gameObject);
			_parent = null;
		}
		internal void Attach(Transform p) {
			Detach();
			_parent = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.template) PlayerLoop.roots.Add(gameObject);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// A foreach over a transform walks a copy of the child list in this stub, so children
		/// added or removed during the loop do not change which ones are visited; Unity's
		/// enumerator instead reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform FindChild(string name) {
			Transform t = this;
			foreach (string n in name.Split('/')) {
				t = t.children.Find(c => c.name == n);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void Translate(float x, float y, float z, Transform relativeTo) {
			Vector3 v = new Vector3(x, y, z);
			position += relativeTo != null ? relativeTo.rotation * v : v;
		}
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
	}
}
