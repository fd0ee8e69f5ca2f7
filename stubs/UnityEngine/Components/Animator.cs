// Stands in for UnityEngine.Animator: keeps its parameters and the last state played; nothing animates.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Parameters are run-time state: a clone starts without them, as in Unity.
		static ConditionalWeakTable<Animator, Dictionary<string, object>> parameters = new ConditionalWeakTable<Animator, Dictionary<string, object>>();

		public float speed { get; set; } = 1f;
		public string CurrentState { get; private set; }

		Dictionary<string, object> Parameters { get { return parameters.GetOrCreateValue(this); } }

		public void SetTrigger(string name) { Parameters[name] = true; }
		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public void SetFloat(string name, float value) { Parameters[name] = value; }

		public bool GetBool(string name) { object v; return Parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public float GetFloat(string name) { object v; return Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

		public void Play(string stateName) { CurrentState = stateName; }
		public void Play(string stateName, int layer) { CurrentState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
	}
}
