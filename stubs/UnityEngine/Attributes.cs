// Stand-in for the Unity engine (not rebuilt): the editor's field attributes (no effect here) and
// ScriptableObject, a data asset that is not on a GameObject.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class ScriptableObject : Object { }
}
