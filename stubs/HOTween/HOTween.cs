// Stand-in for the HOTween tween library (Holoville.HOTween): a small tween engine ticked by its own MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
	public enum EaseType { EaseOutQuad, EaseInOutQuad, EaseOutCubic, EaseInCubic }
	public enum LoopType { Yoyo }
	public enum TweenType { To }

	public static class HOTween {
		static readonly List<Tweener> live = new List<Tweener>();
		static HOTweenTicker ticker;

		public static Tweener To(object target, float duration, TweenParms parms) {
			if (ticker == null) {
				GameObject go = new GameObject("HOTween");
				ticker = go.AddComponent<HOTweenTicker>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			Tweener t = new Tweener(target, duration, parms);
			live.Add(t);
			return t;
		}

		internal static void Tick(float dt) {
			foreach (Tweener t in live.ToArray()) t.Step(dt);
			live.RemoveAll(t => t.killed);
		}
	}

	public class HOTweenTicker : MonoBehaviour {
		void Update() {
			HOTween.Tick(Time.deltaTime);
		}
	}

	public class TweenParms {
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease;
		internal Action onComplete, onUpdate;
		internal int loops = 1;
		internal bool paused, autoKill = true;

		public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
		public TweenParms Ease(EaseType e) { ease = e; return this; }
		public TweenParms OnComplete(Action a) { onComplete = a; return this; }
		public TweenParms OnUpdate(Action a) { onUpdate = a; return this; }
		public TweenParms Loops(int n, LoopType type) { loops = n; return this; }
		public TweenParms Pause() { paused = true; return this; }
		public TweenParms AutoKill(bool b) { autoKill = b; return this; }
	}

	public class Tweener {
		class Member {
			public FieldInfo f; public PropertyInfo p; public object from, to;
			public Type type { get { return f != null ? f.FieldType : p.PropertyType; } }
			public object Get(object o) { return f != null ? f.GetValue(o) : p.GetValue(o); }
			public void Set(object o, object v) { if (f != null) f.SetValue(o, v); else p.SetValue(o, v); }
		}

		readonly object target;
		TweenParms parms;
		List<Member> members;
		float elapsed;
		bool complete;
		internal bool killed;
		public float duration { get; private set; }
		public float timeScale = 1;
		public bool isPaused { get; private set; }
		public bool destroyed { get { return killed; } }

		internal Tweener(object target, float duration, TweenParms parms) {
			this.target = target;
			Apply(duration, parms);
		}

		void Apply(float d, TweenParms p) {
			duration = d;
			parms = p;
			members = null;
			elapsed = 0;
			complete = false;
			timeScale = 1;
			isPaused = p.paused;
		}

		float End { get { return parms.loops < 0 ? float.PositiveInfinity : duration * parms.loops; } }

		public float position {
			get { return elapsed; }
			set { GoTo(value); }
		}

		public void Play() { isPaused = false; }
		public void Pause() { isPaused = true; }
		public void Kill() { killed = true; }
		public void Rewind() { isPaused = true; GoTo(0); }
		public void GoToAndPlay(float time, bool skipDelay) { isPaused = false; GoTo(time); }
		public void ResetAndChangeParms(TweenType type, float newDuration, TweenParms newParms) { Apply(newDuration, newParms); }

		internal void Step(float dt) {
			if (killed || isPaused || complete) return;
			if (target is UnityEngine.Object o && o == null) { killed = true; return; }
			GoTo(elapsed + dt * timeScale);
		}

		void GoTo(float time) {
			if (killed) return;
			if (members == null) Start();
			complete = time >= End;
			elapsed = Math.Min(Math.Max(time, 0), End);
			float k = 1;
			if (duration > 0) {
				int i = (int)(elapsed / duration);
				float l = elapsed - i * duration;
				if (complete && i > 0 && l <= 0) { i--; l = duration; }
				k = Ease(i % 2 == 1 ? 1 - l / duration : l / duration);
			}
			foreach (Member m in members) m.Set(target, Lerp(m, k));
			if (parms.onUpdate != null) parms.onUpdate();
			if (!complete) return;
			if (parms.onComplete != null) parms.onComplete();
			if (parms.autoKill) killed = true;
		}

		void Start() {
			members = new List<Member>();
			foreach (KeyValuePair<string, object> p in parms.props) {
				Member m = Find(target.GetType(), p.Key);
				m.from = m.Get(target);
				m.to = m.type == typeof(float) ? Convert.ToSingle(p.Value) : m.type == typeof(int) ? Convert.ToInt32(p.Value) : p.Value;
				members.Add(m);
			}
		}

		static Member Find(Type t, string name) {
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, all);
				if (f != null) return new Member { f = f };
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null) return new Member { p = p };
			}
			throw new MissingMemberException(name);
		}

		/// <summary>
		/// Only float, int, Vector3 and Color members can be tweened in this stub, and any other
		/// type fails the Color cast, while HOTween itself also tweens types such as Vector2,
		/// Quaternion and Rect.
		/// </summary>
		static object Lerp(Member m, float k) {
			if (m.from is float a) return L(a, (float)m.to, k);
			if (m.from is int i) return (int)Math.Round(L(i, (int)m.to, k));
			if (m.from is Vector3 v) {
				Vector3 e = (Vector3)m.to;
				return new Vector3(L(v.x, e.x, k), L(v.y, e.y, k), L(v.z, e.z, k));
			}
			Color c = (Color)m.from, d = (Color)m.to;
			return new Color(L(c.r, d.r, k), L(c.g, d.g, k), L(c.b, d.b, k), L(c.a, d.a, k));
		}

		static float L(float a, float b, float k) { return a + (b - a) * k; }

		float Ease(float t) {
			switch (parms.ease) {
				case EaseType.EaseOutQuad: return 1 - (1 - t) * (1 - t);
				case EaseType.EaseInOutQuad: return t < .5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
				case EaseType.EaseOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				default: return t * t * t;
			}
		}
	}
}
