// Stand-in for the Unity engine's Animator (parameters kept in tables, the last played state), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		private Dictionary<int, float> floats = new Dictionary<int, float>();
		private Dictionary<int, int> ints = new Dictionary<int, int>();
		private Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private HashSet<int> triggers = new HashSet<int>();
		private string state;

		/// <summary>Host side: the state last asked for with Play.</summary>
		public string CurrentState { get { return this.state; } }

		internal override void OnEngineAdded()
		{
			this.floats = new Dictionary<int, float>(this.floats);
			this.ints = new Dictionary<int, int>(this.ints);
			this.bools = new Dictionary<int, bool>(this.bools);
			this.triggers = new HashSet<int>(this.triggers);
		}

		public void SetBool(string name, bool value) { this.bools[Shader.PropertyToID(name)] = value; }

		public bool GetBool(string name)
		{
			bool v;
			return this.bools.TryGetValue(Shader.PropertyToID(name), out v) && v;
		}

		public void SetFloat(string name, float value) { this.floats[Shader.PropertyToID(name)] = value; }

		public float GetFloat(string name)
		{
			float v;
			return this.floats.TryGetValue(Shader.PropertyToID(name), out v) ? v : 0f;
		}

		public void SetInteger(string name, int value) { this.ints[Shader.PropertyToID(name)] = value; }

		public int GetInteger(string name)
		{
			int v;
			return this.ints.TryGetValue(Shader.PropertyToID(name), out v) ? v : 0;
		}

		public void SetTrigger(string name) { this.triggers.Add(Shader.PropertyToID(name)); }
		public void ResetTrigger(string name) { this.triggers.Remove(Shader.PropertyToID(name)); }

		/// <summary>Host side: whether a trigger is set and not yet reset (no state machine consumes it).</summary>
		public bool IsTriggerSet(string name)
		{
			return this.triggers.Contains(Shader.PropertyToID(name));
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			this.state = stateName;
		}

		public void Rebind()
		{
			this.floats.Clear();
			this.ints.Clear();
			this.bools.Clear();
			this.triggers.Clear();
			this.state = null;
		}
	}
}
