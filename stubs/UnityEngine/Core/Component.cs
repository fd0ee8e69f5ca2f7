// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		internal bool awoken, started, onEnabled;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		internal virtual bool On { get { return true; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { Engine.Message(m_go, methodName, value, true, true); }

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (!m_go.activeInHierarchy) return;
				if (value) Engine.Activate(this);
				else if (onEnabled) { onEnabled = false; Engine.Send(this, "OnDisable"); }
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_go.activeInHierarchy; } }
		internal override bool On { get { return m_enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Method(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = Engine.Call(this, m, null) as IEnumerator;
			return e == null ? null : Engine.StartRoutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.name == methodName) c.done = true;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
		}
		public void StopAllCoroutines() { Engine.StopAll(this); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.time + time }); }

		public static void print(object message) { Debug.Log(message); }
	}
}
