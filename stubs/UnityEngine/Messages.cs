// Stand-in for the Unity engine (not rebuilt): the engine's message dispatch — a script method found by name on
// the script's class or its bases, at any access level. Its errors are logged (as the engine does) and kept in
// Engine.Errors; the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name, most derived class first (a method hidden or overridden further down is skipped).
		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					bool hidden = false;
					foreach (MethodInfo k in list)
						if (SameParameters(k, m)) { hidden = true; break; }
					if (!hidden) list.Add(m);
				}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			if (pa.Length != pb.Length) return false;
			for (int i = 0; i < pa.Length; i++) if (pa[i].ParameterType != pb[i].ParameterType) return false;
			return true;
		}

		static MethodInfo Parameterless(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static bool Has(MonoBehaviour target, string name) { return Parameterless(target.GetType(), name) != null; }

		/// <summary>Runs a parameterless message if the script has it; a message returning IEnumerator (Start)
		/// runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Parameterless(target.GetType(), name);
			if (m == null) return false;
			object result = Invoke(target, m, null);
			if (result is IEnumerator routine) Engine.StartCoroutine(target, routine);
			return true;
		}

		// A method taking the value if there is one that fits it, else one taking nothing, else one taking one
		// argument (given its default).
		static MethodInfo ForValue(Type type, string name, object value, out object[] args)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Find(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (value != null ? pt.IsInstanceOfType(value) : !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null)
					{
						if (value != null) { args = new[] { value }; return m; }
						if (one == null) one = m;
					}
					else if (value == null && one == null) one = m;
				}
			}
			if (none != null) { args = null; return none; }
			if (one != null)
			{
				Type pt = one.GetParameters()[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				return one;
			}
			args = null;
			return null;
		}

		/// <summary>Sends a message to every script on an active object; true if one had the method.</summary>
		internal static bool SendTo(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				object[] args;
				MethodInfo m = ForValue(mb.GetType(), name, value, out args);
				if (m == null) continue;
				received = true;
				object result = Invoke(mb, m, args);
				if (result is IEnumerator routine) Engine.StartCoroutine(mb, routine);
			}
			return received;
		}

		internal static void CallWith(MonoBehaviour target, string name, object value)
		{
			object[] args;
			MethodInfo m = ForValue(target.GetType(), name, value, out args);
			if (m != null) Invoke(target, m, args);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Engine.ReportError(e.InnerException ?? e);
				return null;
			}
		}
	}
}
