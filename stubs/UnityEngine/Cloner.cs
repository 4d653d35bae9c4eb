// Stand-in for the Unity engine (not rebuilt): what Object.Instantiate does — a GameObject is copied with its
// children and its components' field values (values and strings copied, arrays and lists copied element by
// element, serializable plain classes copied, references to objects inside the copied hierarchy pointed at the
// copies, other references shared); then the copy joins the scene and its scripts wake (Awake, OnEnable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are read as the engine reads them

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component asComponent = original as Component;
			if (go == null && asComponent != null) go = asComponent.gameObject;
			if (go == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(go, null, map, pairs);
			root.name = go.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map, false);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;

			Engine.SetLive(root, true);
			if (root.Running) Engine.ActivityChanged(root, false);
			if (asComponent != null) return (Object)map[asComponent];
			return root;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf) copy.SetActive(false);
			Transform t = copy.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component.constructingFor = copy;
				Component cc;
				try { cc = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (TargetInvocationException e) { throw e.InnerException ?? e; }
				finally { Component.constructingFor = null; }
				cc.Attach(copy);
				copy.components.Add(cc);
				if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed) CopyTree(child.gameObject, t, map, pairs);
			return copy;
		}

		static bool EngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		// plain: a copied plain object (all its fields, delegates re-pointed); else a component (as the engine
		// serializes it: no readonly, [NonSerialized] or delegate fields).
		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, bool plain)
		{
			for (Type t = type; t != null && !EngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral) continue;
					if (!plain && (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
					object value;
					if (Copy(f.GetValue(source), map, out value)) f.SetValue(target, value);
				}
		}

		// false: the value is not one the engine copies; the copy keeps its own.
		static bool Copy(object value, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (value == null || value is string) return true;
			object known;
			if (map.TryGetValue(value, out known)) { result = known; return true; }
			Type type = value.GetType();
			if (type.IsValueType || value is Object) return true;
			if (value is Delegate d)
			{
				Delegate[] list = d.GetInvocationList();
				Delegate[] copies = new Delegate[list.Length];
				for (int i = 0; i < list.Length; i++)
				{
					object target;
					copies[i] = list[i].Target != null && map.TryGetValue(list[i].Target, out target)
						? Delegate.CreateDelegate(list[i].GetType(), target, list[i].Method)
						: list[i];
				}
				result = Delegate.Combine(copies);
				return true;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					copy.SetValue(Copy(array.GetValue(i), map, out item) ? item : array.GetValue(i), i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object element in (IList)value)
				{
					object item;
					copy.Add(Copy(element, map, out item) ? item : element);
				}
				result = copy;
				return true;
			}
			if (IsSystemType(type)) return false;
			if (PlainSerializable(type))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, type, map, true);
				result = copy;
				return true;
			}
			return true;
		}

		static bool IsSystemType(Type type)
		{
			string ns = type.Namespace ?? "";
			return ns == "System" || ns.StartsWith("System.");
		}

		// A class the engine would serialize by value: marked [Serializable] (or a plain class of the stand-ins),
		// not a collection, not derived from a library class.
		static bool PlainSerializable(Type type)
		{
			if (!type.IsClass || typeof(IEnumerable).IsAssignableFrom(type)) return false;
			if ((type.Attributes & TypeAttributes.Serializable) == 0 && type.Assembly != typeof(Object).Assembly) return false;
			for (Type t = type.BaseType; t != null && t != typeof(object); t = t.BaseType)
				if (IsSystemType(t)) return false;
			return true;
		}
	}
}
