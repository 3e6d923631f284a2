/*
 * A named value whose reads and writes each take a private lock. Two separate accesses are not
 * atomic together, so Program's Ask = Bid + 0.2 takes two locks.
 */
using AnalyzerInterface;

namespace OptionsCache
{
    public class Synchronized<T> : ISynchronized<T>
    {
        private readonly object _lock = new object();
        private readonly string _name;
        private T _value;

        /// <summary>
        /// Leaves Name null, which DynamicRecord.Store cannot use as a key.
        /// </summary>
        public Synchronized() : this(null) { }

        public Synchronized(string name) : this(name, default(T)) { }

        public Synchronized(string name, T value)
        {
            _name = name;
            _value = value;
        }

        public string Name { get { return _name; } }

        public T Value
        {
            get { lock (_lock) { return _value; } }
            set { lock (_lock) { _value = value; } }
        }

        public object ValueAsObject
        {
            get { return Value; }
            // A value of another type throws InvalidCastException, and null for a value-type T
            // throws NullReferenceException.
            set { Value = (T)value; }
        }
    }
}
