// Stand-in for the UnitySerializer save plug-in: saves an object's components and their serialized fields as JSON and rebuilds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class LevelSerializer {
	public static string PlayerName = "";
}

public class JSONLevelLoader {
	public GameObject Last;
}

public class PrefabIdentifier : MonoBehaviour {
	public List<string> Components = new List<string>();
}

public static class Radical {
	public static void RemoveComponent(GameObject go, Type type) {
		UnityEngine.Object.DestroyImmediate(go.GetComponent(type));
	}
}

public static class JSONLevelSerializer {
	class UnityRule : DefaultContractResolver {
		protected override List<MemberInfo> GetSerializableMembers(Type t) {
			return Fields(t).Cast<MemberInfo>().ToList();
		}

		protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms) {
			JsonProperty p = base.CreateProperty(m, ms);
			p.Readable = p.Writable = true;
			return p;
		}
	}

	static readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new UnityRule() });

	static IEnumerable<FieldInfo> Fields(Type t) {
		for (; t != null && (t.IsValueType || t.Namespace != "UnityEngine"); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
					yield return f;
	}

	/// <summary>
	/// In this stub only the object's own components are saved, not its children, unlike
	/// UnitySerializer, which saves the whole tree beneath the object.
	/// </summary>
	public static string SaveObjectTree(GameObject go) {
		JArray components = new JArray();
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is Transform) continue;
			JObject fields = new JObject();
			foreach (FieldInfo f in Fields(c.GetType())) {
				object v = f.GetValue(c);
				fields[f.Name] = v == null ? JValue.CreateNull() : JToken.FromObject(v, json);
			}
			components.Add(new JObject { ["type"] = c.GetType().FullName, ["fields"] = fields });
		}
		return new JObject { ["name"] = go.name, ["components"] = components }.ToString(Formatting.None);
	}

	public static void LoadObjectTree(string data, Action<JSONLevelLoader> onComplete) {
		JObject saved = JObject.Parse(data);
		GameObject go = new GameObject((string)saved["name"]);
		foreach (JObject c in saved["components"]) {
			Type type = Type.GetType((string)c["type"]);
			Component comp = go.AddComponent(type);
			foreach (FieldInfo f in Fields(type)) {
				JToken v = c["fields"][f.Name];
				if (v != null) f.SetValue(comp, v.ToObject(f.FieldType, json));
			}
		}
		onComplete(new JSONLevelLoader { Last = go });
	}
}
