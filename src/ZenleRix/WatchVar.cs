/*
 * Typed wrapper over WatchVarBase that keeps its value in the base's _value field and casts it to
 * T on every read.
 */
using UnityEngine;

namespace ZenleRix
{
    public class WatchVar<T> : WatchVarBase
    {
        public WatchVar(string name) : base(name)
        {

        }

        public WatchVar(string name, T val) : base(name, val)
        {
        }

        public T Value
        {
            get { return (T)_value; }
            set
            {
                _value = value;
            }
        }
    }
}
