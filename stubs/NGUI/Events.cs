// Stand-in for NGUI 3 (renderer, not rebuilt): events. EventDelegate (a target behaviour and method name with
// parameters, or a plain callback) is run by reflection; UICamera.Notify sends an event message (OnClick, OnPress,
// OnDrag...) to an object; UIEventListener, UIEventTrigger and UIButtonMessage act on the messages they receive.
// There is no input and no rendering, so nothing is ever hit by a ray: the host sends the messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>A call to a method of a behaviour, by name, with parameters; or a plain callback.</summary>
public class EventDelegate
{
	/// <summary>One argument of the call.</summary>
	public class Parameter
	{
		object mValue;

		/// <summary>The type the method expects for this argument.</summary>
		public Type expectedType = typeof(void);

		public Parameter() { }

		public Parameter(object val) { mValue = val; }

		public object value
		{
			get { return mValue; }
			set { mValue = value; }
		}
	}

	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	Callback mCallback;
	[NonSerialized] MethodInfo mMethod;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>One parameter per argument of the target method (null when it takes none).</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mMethod == null) Cache();
			return mParameters;
		}
	}

	// Finds the target's method by name (the one with the most arguments, if there are several) and gives
	// `parameters` one entry per argument, keeping the values already set.
	void Cache()
	{
		if (mCallback != null || ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName)) return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != mMethodName) continue;
				if (mMethod == null || m.GetParameters().Length > mMethod.GetParameters().Length) mMethod = m;
			}
		}
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return;
		}
		ParameterInfo[] infos = mMethod.GetParameters();
		if (infos.Length == 0)
		{
			mParameters = null;
			return;
		}
		if (mParameters == null || mParameters.Length != infos.Length)
		{
			mParameters = new Parameter[infos.Length];
			for (int i = 0; i < infos.Length; ++i) mParameters[i] = new Parameter();
		}
		for (int i = 0; i < infos.Length; ++i) mParameters[i].expectedType = infos[i].ParameterType;
	}

	/// <summary>Runs the call; false when there is nothing to call (no method, or its target is destroyed).</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mMethod == null) Cache();
		if (mMethod == null || mTarget == null) return false;
		object[] args = null;
		if (mParameters != null)
		{
			args = new object[mParameters.Length];
			for (int i = 0; i < mParameters.Length; ++i) args[i] = mParameters[i] != null ? mParameters[i].value : null;
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
		}
		return true;
	}

	/// <summary>Runs every delegate of the list, in order (the list may change while it runs).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	/// <summary>Adds the callback to the list unless it is there already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback != null && d.mCallback.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	/// <summary>Adds the delegate to the list unless an equal one is there already.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
		{
			if (ReferenceEquals(d, ev)) return;
			if (d != null && d.mCallback == null && ev.mCallback == null && ReferenceEquals(d.mTarget, ev.mTarget)
				&& d.mMethodName == ev.mMethodName && d.mParameters == null && ev.mParameters == null) return;
		}
		list.Add(ev);
	}
}

/// <summary>The UI event camera: sends event messages to objects; keeps the current touch and hovered object.</summary>
public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always }

	/// <summary>State of the pointer during an event.</summary>
	public class MouseOrTouch
	{
		public GameObject dragged;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	/// <summary>The object under the pointer (set by the host; nothing is ray-cast here).</summary>
	public static GameObject hoveredObject;

	/// <summary>The pointer of the current event (the mouse).</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>Id of the current pointer: -1 is the left mouse button.</summary>
	public static int currentTouchID = -1;

	static bool mNotifying;

	/// <summary>No widgets are rendered, so no point is ever over the UI.</summary>
	public static bool Raycast(Vector3 inPos) { return false; }

	/// <summary>Sends funcName (with obj) to go when go is active in the hierarchy.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying) return;
		mNotifying = true;
		try
		{
			if (go != null && go.activeInHierarchy)
				go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			mNotifying = false;
		}
	}
}

/// <summary>Per-object event handlers, run when the object gets the matching event message.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;
	public VoidDelegate onDragStart;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }

	/// <summary>The object's listener, added when it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>Runs its onClick delegates when the object is clicked.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}

/// <summary>On a click, sends functionName (with this object) to the target object (itself when none).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
