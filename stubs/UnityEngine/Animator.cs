// Stand-in for the Unity engine (not rebuilt): Animator — no clips; it keeps the state last played, and the
// state's normalized time runs from 0 at 1 per second times speed. A state answers IsTag for any tag.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		private string state = "";
		private int stateHash;
		private double anchor;
		private float progressAtAnchor;
		private float playSpeed = 1f;

		public Animator() { anchor = Engine.clock; }

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed
		{
			get { return playSpeed; }
			set
			{
				progressAtAnchor = Progress;
				anchor = Engine.clock;
				playSpeed = value;
			}
		}

		float Progress { get { return progressAtAnchor + (float)(Engine.clock - anchor) * playSpeed; } }

		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") h = (h ^ c) * 16777619;
				int hash = (int)h;
				names[hash] = name;
				return hash;
			}
		}

		public void Play(string stateName)
		{
			if (stateName == null) return;
			string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
			if (shortName == state) return;
			state = shortName;
			stateHash = StringToHash(shortName);
			anchor = Engine.clock;
			progressAtAnchor = 0f;
		}

		public void Play(int stateNameHash)
		{
			string stateName;
			if (names.TryGetValue(stateNameHash, out stateName)) Play(stateName);
			else if (stateNameHash != stateHash)
			{
				state = "";
				stateHash = stateNameHash;
				anchor = Engine.clock;
				progressAtAnchor = 0f;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, stateHash, Progress);
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string state;

		internal AnimatorStateInfo(string state, int hash, float normalizedTime)
		{
			this.state = state ?? "";
			nameHash = hash;
			this.normalizedTime = normalizedTime;
		}

		public int nameHash { get; }
		public float normalizedTime { get; }

		/// <summary>True for the state's name, alone or after a layer name ("Base Layer.zhanli").</summary>
		public bool IsName(string name)
		{
			if (name == null || state.Length == 0) return false;
			return name == state || name.EndsWith("." + state);
		}

		public bool IsTag(string tag) { return state.Length > 0 || nameHash != 0; }
	}

	public class RuntimeAnimatorController : Object
	{
		internal RuntimeAnimatorController() { }
	}
}
