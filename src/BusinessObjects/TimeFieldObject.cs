/*
 * Time up-down field that keeps its limits in nanoseconds plus a step per unit, and derives Min,
 * Max and Step for the current Unit. Changing Unit rescales the bounds and converts Value through
 * ConvertValue, but only while the inherited UpdateEnabled flag is on. ToString appends the unit's
 * display name to the value.
 */
using System;
using MPSDK.Protocol;
using MPModel.Tools.Enums;
using System.Globalization;

namespace LanraRa.BusinessObjects
{
    public class TimeFieldObject : LongUpDownFieldObject
    {
        private EUnit _unit;

        public TimeFieldObject()
        {
            Unit = EUnit.Microsecond;
            MinValueNs = 10000;
            MaxValueNs = 10000000000; // 10s
            StepNs = 100;
            StepUs = 1;
            StepMs = 1;
            StepS = 1;
            StepClk = 1;
            // Bounds start in microseconds: 10000 ns / 1000 gives 10 and 10000000000 ns / 1000
            // gives 10000000.
            Min = MinValueNs / 1000;
            Max = MaxValueNs / 1000;
            Step = StepUs;
        }

        public TimeFieldObject(EUnit unit)
            : this()
        {
            // Writes _unit directly, so Min, Max, Step and Value keep the microsecond settings
            // from the default constructor.
            _unit = unit;
        }

        public EUnit Unit
        {
            get { return _unit; }
            set
            {
                if (_unit == value)
                    return;
                EUnit oldTimeUnit = _unit;
                _unit = value;
                // With UpdateEnabled off, only the unit is stored and the bounds and value keep
                // their old scale.
                if (UpdateEnabled)
                    UpdateField(_unit, oldTimeUnit);
            }
        }

        public long MinValueNs { get; set; }

        public long MaxValueNs { get; set; }

        public long StepNs { get; set; }

        public long StepUs { get; set; }

        public long StepMs { get; set; }

        public long StepS { get; set; }

        public long StepClk { get; set; }

        public void UpdateField(EUnit newTimeUnit, EUnit oldTimeUnit)
        {
            if (newTimeUnit == oldTimeUnit)
                return;
            switch (newTimeUnit)
            {
                case EUnit.Nanosecond:
                    Min = MinValueNs;
                    Max = MaxValueNs;
                    Step = StepNs;
                    break;
                case EUnit.Microsecond:
                    // Lower bounds are floored at 1. With the defaults, milliseconds give Min 1
                    // (10000/1000000 is 0) and Max 10000, and seconds give Min 1 and Max 10.
                    Min = Math.Max(1, MinValueNs / 1000);
                    Max = MaxValueNs / 1000;
                    Step = StepUs;
                    break;
                case EUnit.Millisecond:
                    Min = Math.Max(1, MinValueNs / 1000000);
                    Max = MaxValueNs / 1000000;
                    Step = StepMs;
                    break;
                // Any unit other than nanosecond, microsecond or millisecond uses the second
                // bounds and StepS.
                default:
                    Min = Math.Max(1, MinValueNs / 1000000000);
                    Max = MaxValueNs / 1000000000;
                    Step = StepS;
                    break;
            }
            // The value is converted after the bounds are set and is not clamped to them; the
            // Value setter calls UpdateControl if the number changed.
            Value = ConvertValue(Value, newTimeUnit, oldTimeUnit);
        }

        public static long ConvertValue(long initValue, EUnit newTimeUnit, EUnit oldTimeUnit)
        {
            long value = initValue;
            // Downward conversions divide with integer truncation and are floored at 1, so 500 µs
            // to milliseconds gives 0 and then 1. Upward ones multiply without a floor, and
            // matching units hit no branch and return the input unchanged.
            switch (oldTimeUnit)
            {
                case EUnit.Nanosecond:
                    if (newTimeUnit == EUnit.Microsecond)
                        value = Math.Max(1, initValue / 1000);
                    else if (newTimeUnit == EUnit.Millisecond)
                        value = Math.Max(1, initValue / 1000000);
                    else if (newTimeUnit == EUnit.Second)
                        value = Math.Max(1, initValue / 1000000000);
                    break;
                case EUnit.Microsecond:
                    if (newTimeUnit == EUnit.Nanosecond)
                        value = initValue * 1000;
                    else if (newTimeUnit == EUnit.Millisecond)
                        value = Math.Max(1, initValue / 1000);
                    else if (newTimeUnit == EUnit.Second)
                        value = Math.Max(1, initValue / 1000000);
                    break;
                case EUnit.Millisecond:
                    if (newTimeUnit == EUnit.Nanosecond)
                        value = initValue * 1000000;
                    else if (newTimeUnit == EUnit.Microsecond)
                        value = initValue * 1000;
                    else if (newTimeUnit == EUnit.Second)
                        value = Math.Max(1, initValue / 1000);
                    break;
                // Any old unit not listed above is treated as seconds.
                default:
                    if (newTimeUnit == EUnit.Nanosecond)
                        value = initValue * 1000000000;
                    else if (newTimeUnit == EUnit.Microsecond)
                        value = initValue * 1000000;
                    else if (newTimeUnit == EUnit.Millisecond)
                        value = initValue * 1000;
                    break;
            }
            return value;
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture) + " " + GetUnitName();
        }

        public string GetUnitName()
        {
            return EnumTypeConverter.GetDisplayName(Unit);
        }

        public TimeFieldObject Clone()
        {
            // The new object has UpdateEnabled off, so setting Unit here stores it without
            // rescaling the copied bounds and value; UpdateControl is attached afterwards, so
            // these sets do not call it.
            var obj = new TimeFieldObject() { Min = this.Min, Max = this.Max, Value = this.Value, Step = this.Step,
                                              Unit = this.Unit, MinValueNs = this.MinValueNs, MaxValueNs = this.MaxValueNs,
                                              StepNs = this.StepNs, StepUs = this.StepUs, StepMs = this.StepMs, StepS = this.StepS, StepClk = this.StepClk};
            if (UpdateControl != null)
                obj.UpdateControl = this.UpdateControl;
            return obj;
        }
    }
}
