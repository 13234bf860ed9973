// Stands in for the Unity engine's script runtime (Boo.Lang) that the game's compiled generator
// classes derive from; it is not that runtime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	// MoveNext is a switch on _state; Yield keeps the state to resume in and the value to hand out
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected T _current;
		protected int _state;

		public T Current { get { return _current; } }
		object IEnumerator.Current { get { return _current; } }

		public abstract bool MoveNext();
		public void Reset() { throw new NotSupportedException(); }
		public void Dispose() { }

		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state) { return Yield(state, default(T)); }
	}
}
