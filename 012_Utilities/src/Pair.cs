/*
 * Mutable generic pair with value equality. Clone copies the two members into a new Pair, so
 * reference-type members are shared rather than cloned.
 */
using System;

namespace Utilities {
	public partial class Pair<T, U> : ICloneable, IEquatable<Pair<T, U>> {
		private T _first;
		private U _second;
		public T First { get { return _first; } set { _first = value; } }
		public U Second { get { return _second; } set { _second = value; } }
		public Pair() {	}
		public Pair(T first, U second) {
			_first = first;
			_second = second;
		}
		public object Clone() {
			Pair<T, U> pair = new Pair<T, U>(_first, _second);
			return pair;
		}
		public bool Equals(Pair<T, U> other) {
			// The static object.Equals treats two null members as equal.
			return other != null && Equals(_first, other._first) && Equals(_second, other._second);
		}
		public override bool Equals(object obj) {
			return Equals(obj as Pair<T, U>);
		}
		public override int GetHashCode() {
			// A null member contributes 0; with hashes 1 and 2 the result is 31 ^ 2 = 29.
			return (_first == null ? 0 : _first.GetHashCode() * 31) ^ (_second == null ? 0 : _second.GetHashCode());
		}
		public override string ToString() {
			return String.Format("{0} => {1}", _first, _second);
		}
	}
}
