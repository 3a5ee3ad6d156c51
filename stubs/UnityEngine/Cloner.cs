// Stand-in for Unity's serialization as Instantiate uses it: a deep copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// Fresh components (constructors run), their serialized fields copied, references into the copy re-pointed
		internal static Object Instantiate(Object original)
		{
			GameObject g = original as GameObject;
			Component c = original as Component;
			if (g == null && c == null) return original.CloneAsset();
			GameObject source = g ?? c.owner, copy;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			PlayerLoop.holdAwake++;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPos = source.transform.position;
				copy.transform.localRot = source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (!(pair.Key is Component) || pair.Key is Transform) continue;
					foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), f.FieldType, map, 0));
					if (pair.Key is Behaviour) ((Behaviour)pair.Value).isEnabled = ((Behaviour)pair.Key).isEnabled;
				}
			}
			finally { PlayerLoop.holdAwake--; }
			if (copy.activeInHierarchy) copy.ActiveChanged(true);
			return g != null ? copy : map[c];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.localPos = st.localPos;
			ct.localRot = st.localRot;
			ct.localScl = st.localScl;
			foreach (Component c in source.components) map[c] = c is Transform ? ct : copy.AddComponent(c.GetType());
			foreach (Transform child in st.children) CopyTree(child.owner, map).transform.SetParentRaw(ct);
			return copy;
		}

		// Public fields of scripts and [Serializable] classes, every field of the engine's own components,
		// when Unity would serialize their type
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				// Only public script fields pass here. Unity also serializes private fields marked
				// [SerializeField], which this stub does not copy into the clone.
				foreach (FieldInfo f in t.GetFields(Declared))
					if ((f.IsPublic || engine) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType)) list.Add(f);
			}
			fieldCache[type] = fields = list.ToArray();
			return fields;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
			return IsElement(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || t.IsGenericType || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || Marked(t);
			return Marked(t) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		}

		static bool Marked(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		// As Unity's serializer: null strings become "", null arrays and lists empty, null [Serializable] objects new ones
		internal static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (t == typeof(string)) return v ?? "";
			if (t.IsValueType) return v;
			if (typeof(Object).IsAssignableFrom(t))
			{
				Object mapped;
				return v != null && map != null && map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (depth > 7) return null;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array source = (Array)v;
				Array a = Array.CreateInstance(e, source == null ? 0 : source.Length);
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(source.GetValue(i), e, map, depth + 1), i);
				return a;
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				if (v != null) foreach (object item in (IList)v) list.Add(CopyValue(item, e, map, depth + 1));
				return list;
			}
			object copy = New(t), from = v ?? copy;
			foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(from), f.FieldType, map, depth + 1));
			return copy;
		}

		// The serialized fields of a new object as Unity's serializer leaves them
		internal static void Normalize(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
				if (!f.FieldType.IsValueType && !typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(target, CopyValue(f.GetValue(target), f.FieldType, null, 0));
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}
	}
}
