// Stand-in for the Unity engine (not rebuilt): MonoBehaviour — a script on a GameObject. Its messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), Invoke targets and coroutine methods are found by
// name through reflection at any access level and run by Engine.Step.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;

		internal override void Activated()
		{
			if (destroyed) return;
			if (!awoken)
			{
				awoken = true;
				Messages.Call(this, "Awake");
				if (destroyed || !gameObject.Running) return;
			}
			if (enabled && !enableCalled)
			{
				enableCalled = true;
				Messages.Call(this, "OnEnable");
			}
		}

		internal override void Deactivated()
		{
			Engine.StopCoroutines(this);
			if (enableCalled)
			{
				enableCalled = false;
				Messages.Call(this, "OnDisable");
			}
		}

		internal override void EnabledChanged()
		{
			if (gameObject == null || !gameObject.Running || !awoken) return;
			if (enabled && !enableCalled)
			{
				enableCalled = true;
				Messages.Call(this, "OnEnable");
			}
			else if (!enabled && enableCalled)
			{
				enableCalled = false;
				Messages.Call(this, "OnDisable");
			}
		}

		internal override void Destroying()
		{
			if (enableCalled)
			{
				enableCalled = false;
				Messages.Call(this, "OnDisable");
			}
			if (awoken) Messages.Call(this, "OnDestroy");
			Engine.CancelInvokes(this, null);
			Engine.StopCoroutines(this);
		}

		// Eligible for Start and Update this frame.
		internal bool Updating { get { return !destroyed && enableCalled && gameObject != null && gameObject.Running; } }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		public bool IsInvoking() { return Engine.IsInvoking(this, null); }

		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	/// <summary>What StartCoroutine returns; a coroutine may yield it to wait for that one to end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal IEnumerator root;
		internal bool done;
		internal int yieldFrame;
		internal double waitUntil;
		internal Coroutine waitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
