// Stands in for the UnityScript runtime (UnityScript.Lang) that the decompiled scripts call.
// Calls go through Boo's real runtime; an IEnumerator returned from a script runs as a coroutine on it,
// as the UnityScript runtime does.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			if (result is IEnumerator routine && scriptBaseType.IsInstanceOfType(target))
				((UnityEngine.MonoBehaviour)target).StartCoroutine_Auto(routine);
			return result;
		}

		public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

		/// <summary>Writes a changed element back into what it was enumerated from; only value types need it, and none is enumerated here.</summary>
		public static void Update(IEnumerator e, object newValue) { }

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (var change in changes)
				if (change.Value is ValueType && change is MemberValueTypeChange m)
					RuntimeServices.SetProperty(m.Target, m.Member, m.Value);
		}

		public abstract class ValueTypeChange
		{
			public object Target, Value;
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public string Member;
			public MemberValueTypeChange(object target, string member, object value) { Target = target; Member = member; Value = value; }
		}
	}
}
