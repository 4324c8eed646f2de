// Stand-in for the UnityScript and Boo runtime pieces that the converted scripts call:
// UnityScript.Lang.Array, Boo.Lang.DuckTypedAttribute, Boo.Lang.Runtime.RuntimeServices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable array of objects.</summary>
	[Serializable]
	public class Array : IEnumerable
	{
		List<object> _items = new List<object>();

		public Array() { }
		public Array(int length) { for (int i = 0; i < length; i++) _items.Add(null); }
		public Array(params object[] items) { _items.AddRange(items); }

		public int length { get { return _items.Count; } }

		public object this[int index]
		{
			get { return _items[index]; }
			set { while (_items.Count <= index) _items.Add(null); _items[index] = value; }
		}

		public void Add(object value) { _items.Add(value); }
		public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
	}
}

namespace Boo.Lang
{
	public class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Calls a method by name, chosen by the arguments' run-time types; a Type target calls a static method.</summary>
		public static object Invoke(object target, string name, object[] args)
		{
			Type t = target as Type ?? target.GetType();
			BindingFlags flags = BindingFlags.Public | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo[] candidates = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length == args.Length).ToArray();
			MethodInfo best = candidates.FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType == args[i].GetType()).All(x => x))
				?? candidates.FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) || args[i] is IConvertible).All(x => x));
			if (best == null) throw new MissingMethodException(t.Name, name);
			object[] converted = best.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
			return best.Invoke(target is Type ? null : target, converted);
		}

		public static int UnboxInt32(object o) { return Convert.ToInt32(o); }
		public static float UnboxSingle(object o) { return Convert.ToSingle(o); }
	}
}
