// Stand-in for UnityEngine: MonoBehaviour, coroutines, Invoke and message dispatch by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal bool done, additive;
		public bool isDone { get { return done; } }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal float until;
		internal int stepFrame;

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { done = true; EngineHost.Report(e); return; }
			wait = routine.Current;
			stepFrame = Time.frameCount;
			if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
		}
		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.time >= until && Time.frameCount > stepFrame;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return Time.frameCount > stepFrame;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Run((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		Coroutine Run(IEnumerator routine, string name)
		{
			// The quoted name is the coroutine's method name, which is null for the IEnumerator
			// overload, whereas Unity's message names the game object.
			if (go == null || !go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { routine = routine, owner = this, methodName = name };
			c.Step();
			if (!c.done) EngineHost.coroutines.Add(c);
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, at = Time.time + time }); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }

	}

	// Finds message methods by name at any visibility, in the class and its bases; cached per type.
	static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, bool allowOneArg)
		{
			var key = (type, name, allowOneArg);
			MethodInfo res;
			if (cache.TryGetValue(key, out res)) return res;
			for (Type t = type; res == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && (m.GetParameters().Length == 0 || (allowOneArg && m.GetParameters().Length == 1)))
					{
						if (res == null || m.GetParameters().Length == 1) res = m;
					}
			return cache[key] = res;
		}

		// Engine message (no argument). A Start/other message returning IEnumerator runs as a
		// coroutine.
		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, false);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, null);
				if (r is IEnumerator && !mb.destroyed && mb.go.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { EngineHost.Report(e.InnerException); }
		}
		internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name, false) != null; }

		// SendMessage: a one-parameter method gets the value; a parameterless one is called anyway.
		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, true);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value)) return false;
			try
			{
				object r = m.Invoke(mb, ps.Length == 1 ? new[] { value } : null);
				if (r is IEnumerator && mb.go.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { EngineHost.Report(e.InnerException); }
			return true;
		}
	}
}
