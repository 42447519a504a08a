/*
 * Holds the bounds, step, digit count and current value of a double up-down field. It calls
 * UpdateControl when the value changes so a bound control can refresh, and Value is not clamped to
 * Min or Max.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using MPModel.Tools.ExtensionMethods;

namespace LanraRa.BusinessObjects
{
    public class DoubleUpDownFieldObject
    {
        private double _value;

        public double Min { get; set; }
        public double Max { get; set; }
        public double Value { 
            get { return _value;}
            set {
                // Equality is decided by the MpEqual10DigitsPrecision extension rather than ==, so
                // a value it reports as equal is not stored and raises no callback.
                if (_value.MpEqual10DigitsPrecision(value))
                    return;
                _value = value;
                if (UpdateControl != null)
                    UpdateControl();                
            } 
        }
        public double Step { get; set; }
        public int Digits { get; set; }

        [XmlIgnore]
        public Action UpdateControl { 
            get { return _updateControl; } 
            set { 
                _updateControl = value; 
            } 
        }
        private Action _updateControl;

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        public DoubleUpDownFieldObject Clone()
        {
            // Copies _value directly, so cloning never calls UpdateControl; the clone shares the
            // same callback delegate.
            var obj = new DoubleUpDownFieldObject() { Min = this.Min, Max = this.Max, _value = this.Value, Step = this.Step, Digits = this.Digits };
            if (UpdateControl != null)
                obj.UpdateControl = this.UpdateControl;
            return obj;
        }
    }
}
