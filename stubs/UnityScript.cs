// Stand-in for the UnityScript runtime (UnityScript.Lang): the helpers that code converted from UnityScript calls.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	// UnityScript's dynamic array.
	public class Array
	{
		readonly List<object> items;

		public Array() { items = new List<object>(); }
		public Array(int capacity) { items = new List<object>(capacity); }

		public static explicit operator Array(System.Array a) {
			var result = new Array(a.Length);
			foreach (object o in a) result.items.Add(o);
			return result;
		}

		/// <summary>
		/// Read only here, unlike UnityScript's Array, whose indexer can also set an item.
		/// </summary>
		public object this[int index] {
			get { return items[index]; }
		}

		public void Push(object value) { items.Add(value); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) {
			if (obj is IEnumerator) return (IEnumerator) obj;
			if (obj is IEnumerable) return ((IEnumerable) obj).GetEnumerator();
			throw new System.ArgumentException("not enumerable: " + obj);
		}

		// UnityScript wrote loop variables back into value-type collections; nothing to do here.
		public static void Update(IEnumerator e, object newValue) {
		}
	}

	public static class UnityBuiltins
	{
		// Invariant culture, surrounding white space allowed; like JavaScript, "3.7" gives 3.
		// Text that is no number throws FormatException, as UnityScript's int.Parse did.
		public static int parseInt(string value) {
			return checked((int) double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
		}

		public static float parseFloat(string value) {
			return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
