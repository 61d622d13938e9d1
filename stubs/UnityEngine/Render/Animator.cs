// Stand-in for the Unity engine's Animator (float and bool parameters kept in tables), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<int, float> floats = new Dictionary<int, float>();
		private Dictionary<int, bool> bools = new Dictionary<int, bool>();

		internal override void OnEngineAdded()
		{
			this.floats = new Dictionary<int, float>(this.floats);
			this.bools = new Dictionary<int, bool>(this.bools);
		}

		public void SetBool(string name, bool value) { this.bools[Shader.PropertyToID(name)] = value; }

		public bool GetBool(string name)
		{
			bool v;
			return this.bools.TryGetValue(Shader.PropertyToID(name), out v) && v;
		}

		public void SetFloat(string name, float value) { this.floats[Shader.PropertyToID(name)] = value; }

		public void SetTrigger(string name) { }
	}
}
