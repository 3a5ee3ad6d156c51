// Stand-in for Unity's scene and prefab files: builds GameObjects from the JSON files under assets/.
//
// Scene, assets/Scenes/NAME.json: {"objects":[OBJ, ...]}.  Prefab, assets/Resources/PATH.json: one OBJ (its root takes
// the file's name).
// OBJ:  {"name":"x", "active":true, "tag":"MainCamera", "position":[x,y(,z)], "scale":[x,y(,z)], "rotation":zDegrees,
//        "components":[COMP, ...], "children":[OBJ, ...]}   (all optional but name; position, scale, rotation are local)
// COMP: {"type":"ClassName", "enabled":true, "<public field or settable property>":VALUE, ...}   (no Transform);
//        {"class":"ClassName", "type":VALUE, ...} for a component with a member named type
// VALUE by the member's type: number, bool, string; enum by name or number; Vector2/3 [x,y(,z)]; Color [r,g,b(,a)];
//   Rect [x,y,w,h]; array or List [..]; [Serializable] class {"field":VALUE, ...};
//   GameObject or Component: {"ref":"top/child/leaf"} (an object of the same file by its path of names) or
//   {"prefab":"Path/Under/Resources"}; a Component field gets that object's component of the field's type;
//   Sprite: [w,h] or {"sprite":[w,h],"pivot":[px,py],"name":"x"} (a blank placeholder; pivot 0..1, default centre); Material, AudioClip and other assets: "name".
// Members are set once every object of the file exists; then, for a scene, Awake/OnEnable run in file order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class SceneLoader
	{
		class Pending { public Component component; public JObject json; }

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static readonly Dictionary<string, Object> namedAssets = new Dictionary<string, Object>();

		internal static void LoadScene(string file)
		{
			List<GameObject> tops = new List<GameObject>();
			PlayerLoop.holdAwake++;
			try
			{
				List<Pending> pending = new List<Pending>();
				foreach (JObject o in Parse(file)["objects"]) tops.Add(Build(o, null, pending));
				SetMembers(pending, tops);
			}
			catch (Exception e) when (!IsReported(e)) { throw new InvalidDataException(file + ": " + e.Message, e); }
			finally { PlayerLoop.holdAwake--; }
			foreach (GameObject g in tops) if (!g.destroyed && g.activeInHierarchy) g.ActiveChanged(true);
		}

		internal static GameObject LoadPrefab(string file, string path)
		{
			bool wasBuilding = PlayerLoop.buildingAssets;
			PlayerLoop.buildingAssets = true;
			try
			{
				List<Pending> pending = new List<Pending>();
				GameObject root = Build(Parse(file), null, pending);
				Resources.cache[path] = root;
				SetMembers(pending, new List<GameObject> { root });
				root.name = Path.GetFileName(path);
				return root;
			}
			catch (Exception e)
			{
				Resources.cache.Remove(path);
				if (IsReported(e)) throw;
				throw new InvalidDataException(file + ": " + e.Message, e);
			}
			finally { PlayerLoop.buildingAssets = wasBuilding; }
		}

		static JObject Parse(string file) { return JObject.Parse(File.ReadAllText(file)); }

		// An error of a nested prefab already names its file
		static bool IsReported(Exception e) { return e is InvalidDataException && e.Message.Contains(".json: "); }

		static GameObject Build(JObject o, Transform parent, List<Pending> pending)
		{
			GameObject g = new GameObject((string)o["name"] ?? "GameObject");
			g.activeSelfFlag = (bool?)o["active"] ?? true;
			g.tag = (string)o["tag"] ?? g.tag;
			Transform t = g.transform;
			if (o["position"] != null) t.localPos = ToVector3(o["position"], 0f);
			if (o["scale"] != null) t.localScl = ToVector3(o["scale"], 1f);
			if (o["rotation"] != null) t.localRot = Quaternion.Euler(0f, 0f, (float)o["rotation"]);
			if (parent != null) t.SetParentRaw(parent);
			if (o["components"] != null)
				foreach (JObject c in o["components"]) pending.Add(new Pending { component = g.AddComponent(FindType(ClassKey(c))), json = c });
			if (o["children"] != null)
				foreach (JObject child in o["children"]) Build(child, t, pending);
			return g;
		}

		static void SetMembers(List<Pending> pending, List<GameObject> tops)
		{
			foreach (Pending p in pending)
			{
				Cloner.Normalize(p.component);
				foreach (JProperty prop in p.json.Properties())
				{
					if (prop.Name == (p.json["class"] != null ? "class" : "type")) continue;
					try { SetMember(p.component, prop.Name, prop.Value, tops); }
					catch (Exception e) when (!IsReported(e))
					{
						throw new InvalidDataException(p.component.name + "/" + ClassKey(p.json) + "." + prop.Name + ": " + e.Message, e);
					}
				}
			}
		}

		static string ClassKey(JObject c) { return (string)(c["class"] ?? c["type"]); }

		// A component class by its simple name, in UnityEngine or an assembly that uses it (the game's)
		static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				if (pass == 1) try { Assembly.Load("Game"); } catch (IOException) { }
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a != typeof(Object).Assembly && !a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine")) continue;
					found = a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
					if (found != null) break;
				}
			}
			if (found == null) throw new InvalidDataException("no component class " + name);
			types[name] = found;
			return found;
		}

		static void SetMember(object target, string key, JToken value, List<GameObject> tops)
		{
			Type type = target.GetType();
			FieldInfo f = type.GetField(key, BindingFlags.Instance | BindingFlags.Public);
			if (f != null) { f.SetValue(target, ToValue(value, f.FieldType, f.GetValue(target), tops)); return; }
			PropertyInfo p = type.GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
			if (p == null || !p.CanWrite) throw new InvalidDataException(type.Name + " has no public field or settable property " + key);
			p.SetValue(target, ToValue(value, p.PropertyType, p.CanRead ? p.GetValue(target) : null, tops));
		}

		static object ToValue(JToken tok, Type t, object existing, List<GameObject> tops)
		{
			if (tok.Type == JTokenType.Null) return null;
			if (typeof(Object).IsAssignableFrom(t)) return ToObject(tok, t, tops);
			if (t == typeof(Vector2)) return new Vector2((float)tok[0], (float)tok[1]);
			if (t == typeof(Vector3)) return ToVector3(tok, 0f);
			if (t == typeof(Color)) return new Color((float)tok[0], (float)tok[1], (float)tok[2], tok.Count() > 3 ? (float)tok[3] : 1f);
			if (t == typeof(Rect)) return new Rect((float)tok[0], (float)tok[1], (float)tok[2], (float)tok[3]);
			if (t.IsEnum) return tok.Type == JTokenType.String ? Enum.Parse(t, (string)tok) : Enum.ToObject(t, (long)tok);
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = Array.CreateInstance(e, tok.Count());
				for (int i = 0; i < a.Length; i++) a.SetValue(ToValue(tok[i], e, null, tops), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JToken item in tok) list.Add(ToValue(item, t.GetGenericArguments()[0], null, tops));
				return list;
			}
			if (tok is JObject && t != typeof(string))
			{
				object obj = existing;
				if (obj == null) Cloner.Normalize(obj = Cloner.New(t));
				foreach (JProperty prop in ((JObject)tok).Properties()) SetMember(obj, prop.Name, prop.Value, tops);
				return obj;
			}
			return tok.ToObject(t);
		}

		static Object ToObject(JToken tok, Type t, List<GameObject> tops)
		{
			JObject o = tok as JObject;
			if (o != null && (o["ref"] != null || o["prefab"] != null))
			{
				GameObject g = o["ref"] != null ? FindInFile(tops, (string)o["ref"]) : Resources.Load((string)o["prefab"]) as GameObject;
				if (g == null) throw new InvalidDataException("no object " + o.ToString(Newtonsoft.Json.Formatting.None));
				if (t.IsAssignableFrom(typeof(GameObject))) return g;
				Component c = g.GetComponent(t);
				if (c == null) throw new InvalidDataException("no " + t.Name + " on " + o.ToString(Newtonsoft.Json.Formatting.None));
				return c;
			}
			JToken size = o != null ? o["sprite"] : tok as JArray;
			string name = o != null ? (string)o["name"] : tok.Type == JTokenType.String ? (string)tok : null;
			Object asset;
			string key = t.FullName + ":" + name;
			if (size == null && namedAssets.TryGetValue(key, out asset)) return asset;
			JToken pivot = o != null ? o["pivot"] : null;
			asset = NewAsset(t, size == null ? new float[0] : pivot == null ? new[] { (float)size[0], (float)size[1] }
				: new[] { (float)size[0], (float)size[1], (float)pivot[0], (float)pivot[1] });
			asset.name = name ?? "";
			if (size == null) namedAssets[key] = asset;
			return asset;
		}

		// A blank placeholder through the asset class's constructor of that many numbers
		static Object NewAsset(Type t, float[] numbers)
		{
			ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == numbers.Length);
			if (ctor == null) throw new InvalidDataException(t.Name + " is made from " + (numbers.Length == 0 ? "a size [w,h]" : "a name"));
			ParameterInfo[] ps = ctor.GetParameters();
			return (Object)ctor.Invoke(ps.Select((p, i) => System.Convert.ChangeType(numbers[i], p.ParameterType)).ToArray());
		}

		static GameObject FindInFile(List<GameObject> tops, string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject top = tops.Find(g => g.name == parts[0]);
			if (top == null || parts.Length == 1) return top;
			Transform t = top.transform.Find(parts[1]);
			return t == null ? null : t.owner;
		}

		static Vector3 ToVector3(JToken tok, float z)
		{
			return new Vector3((float)tok[0], (float)tok[1], tok.Count() > 2 ? (float)tok[2] : z);
		}
	}
}
