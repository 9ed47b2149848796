/*
 * An immutable modifier value with its kind, sort position and optional source, consumed by
 * CharacterStat.
 */
using System;
using Newtonsoft.Json;

namespace ObmeRix
{
    public class StatModifier
    {
        public readonly float Value;
        public readonly StatModType Type;
        public readonly int Order;
        /// <summary>
        /// Compared by reference when CharacterStat removes modifiers by source; null when none is
        /// given.
        /// </summary>
        public readonly object Source;

        public StatModifier(float value, StatModType type, int order, object source)
        {
            Value = value;
            Type = type;
            Order = order;
            Source = source;
        }

        /// <summary>
        /// Without an explicit order, the type's numeric value is used, so modifiers of one kind
        /// sort together.
        /// </summary>
        public StatModifier(float value, StatModType type) : this(value, type, (int)type, null)
        {}

        public StatModifier(float value, StatModType type, int order) : this(value, type, order, null)
        {}

        public StatModifier(float value, StatModType type, object source) : this(value, type, (int)type, source)
        { }
    }
}
