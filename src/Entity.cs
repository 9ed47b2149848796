/*
 * Gives each Entity a SID, a serializable ulong identifier drawn from one static counter shared by
 * the whole process. SID.Generate pre-increments that counter and returns an enabled value.
 * SID.Clear resets it, so IDs issued after a Clear start again and can repeat earlier ones.
 * Equality, hashing and text all use only the numeric value.
 */
using UnityEngine;

namespace ObmeRix {
    public class Entity : XBehaviour {
        public SID SID;

        public void Generate()
        {
            SID = SID.Generate();
        }
    }

    [System.Serializable]
    public struct SID {
        [SerializeField]
        private ulong _value;
        /// <summary>
        /// Not marked for serialization, and ignored by equality and hashing, so Null equals the
        /// SID made from the int 0.
        /// </summary>
        private bool _enabled;

        public static readonly SID Null = new SID(0, false);

        private SID(ulong value, bool enabled) {
            _value = value;
            _enabled = enabled;
        }

        /// <summary>
        /// Starts at 1, and Generate pre-increments it, so the first SID issued is 2. After Clear,
        /// the next one issued is 1.
        /// </summary>
        private static ulong IssuedValue = 1;

        public static SID Generate() {
            return new SID(++IssuedValue, true);
        }

        public static void Clear()
        {
            IssuedValue = 0;
        }

        // Conversions
        public static explicit operator int(SID x) {
            // In an unchecked context this cast drops the high bits of values above int.MaxValue,
            // whereas ToInt throws OverflowException for them.
            return (int)(x._value);
        }

        public static explicit operator ulong(SID x) {
            return x._value;
        }

        public static implicit operator SID(int x) {
            return new SID((ulong)x, true);
        }

        public static bool operator ==(SID a, SID b) {
            return a._value == b._value;
        }

        public static bool operator !=(SID a, SID b) {
            return a._value != b._value;
        }

        public override bool Equals(object o) {
            try {
                // Unboxing anything that is not a boxed SID throws, including null or a boxed int,
                // and the catch turns that into false.
                return this == (SID)o;
            } catch {
                return false;
            }
        }

        public override int GetHashCode() {
            return (int)_value;
        }

        public int ToInt() {
            return System.Convert.ToInt32(_value);
        }

        public override string ToString() {
            return _value.ToString();
        }

        public void SetEnabled(bool enabled) {
            _enabled = enabled;
        }
    }
}
