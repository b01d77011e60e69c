/*
 * Attaches a value of type T to a range so that range operations carry data along: Clone copies
 * the value, and adjoining also requires equal values.
 */
using System;
using System.Linq;

namespace BraviRen.Common.Base
{
    public class DoubleRangeObject<T> : DoubleRange, ICloneable
    {
        private T _Value;
        public T Value { get { return _Value; } set { _Value = value; } }

        public DoubleRangeObject()
        {
        }

        public DoubleRangeObject(DoubleRange r)
            : base(r.Min, r.Max)
        {

        }

        public DoubleRangeObject(DoubleRange r, T v)
            : base(r.Min, r.Max)
        {
            _Value = v;
        }

        public DoubleRangeObject(double min, double max)
            : base(min, max)
        {
        }

        public DoubleRangeObject(double min, double max, T v)
            : base(min, max)
        {
            _Value = v;
        }

        /// <summary>
        /// Only another DoubleRangeObject&lt;T&gt; can adjoin, and only when the ends touch and
        /// both values are null or Equals says they match; AdjoinRanges therefore merges neighbours
        /// only when they hold the same value.
        /// </summary>
        public override bool IsAdjoined(DoubleRange obj, double tolerance)
        {
            DoubleRangeObject<T> r = obj as DoubleRangeObject<T>;
            if (r == null) return false;
            bool minmax = base.IsAdjoined(r, tolerance);
            if (Value == null && r.Value == null)
                return minmax;
            else if (Value != null && r.Value != null)
            {
                return minmax && Value.Equals(r.Value);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The value is assigned, not duplicated, so for a reference type T the clone shares the
        /// same object.
        /// </summary>
        public override object Clone()
        {
            DoubleRangeObject<T> ar = new DoubleRangeObject<T>();
            ar.Min = Min;
            ar.Max = Max;
            ar.Value = Value;
            return ar;
        }
    }
}
