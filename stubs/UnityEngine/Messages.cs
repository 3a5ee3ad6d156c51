// Stand-in for Unity's message dispatch: finds a script's Awake, Update, ... by name, public or private, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<MethodInfo, bool> takesArg = new Dictionary<MethodInfo, bool>();

		// The method of the most derived class that declares one of that name
		internal static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!cache.TryGetValue(type, out methods)) cache[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (methods.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
			if (found != null) takesArg[found] = found.GetParameters().Length == 1;
			methods[name] = found;
			return found;
		}

		// False when the script has no such method
		internal static bool Send(MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(target, takesArg[m] ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { PlayerLoop.LogException(e.InnerException); }
			catch (ArgumentException e) { PlayerLoop.LogException(e); }
			return true;
		}
	}
}
