/*
 * Backs an editor for a double-valued property, holding its minimum, maximum, step, unit and
 * number of decimal digits. The constructor copies these settings from the field when it is a
 * DoubleNumericUpDownField; otherwise it falls back to a 0–100 range with no decimals. Later
 * changes reported by the field arrive through PropertyFieldOnValueListUpdated. That method
 * re-reads the named setting and, for the two bounds, pulls the current value back inside the
 * range.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    internal class DoubleNumericUpDownViewModel : PropertyViewModel
    {
        /// <summary>
        /// Null when the constructor received any other kind of PropertyField.
        /// </summary>
        private readonly DoubleNumericUpDownField _field;
        private double _maxValue;
        private double _minValue;
        private int _nbDecimalDigits;
        private double _step;
        private string _unit;

        public DoubleNumericUpDownViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            // The as cast yields null instead of throwing for other field types, which selects the
            // fallback branch below.
            _field = propertyField as DoubleNumericUpDownField;
            if(_field != null)
            {
                MinValue = _field.MinValue;
                MaxValue = _field.MaxValue;
                Step = _field.Step;
                _unit = _field.Unit;
                _nbDecimalDigits = _field.NbDecimalDigits;
            }
            else
            {
                // In the fallback, Step stays 0 and Unit stays null, because only the range and
                // digit count are set.
                MinValue = 0;
                MaxValue = 100;
                _nbDecimalDigits = 0;
            }
        }

        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        public double Step
        {
            get { return _step; }
            set
            {
                _step = value;
                RaisePropertyChanged("Step");
            }
        }

        public string Unit
        {
            get { return _unit; }
        }

        /// <summary>
        /// Builds a .NET custom numeric format: the integer pattern, then a point followed by one
        /// '0' per decimal digit. For example, 2 digits gives "### ### ##0.00", and 0 digits
        /// returns the pattern with no point at all.
        /// </summary>
        public string FormatString
        {
            get
            {
                if(_nbDecimalDigits == 0)
                {
                    return "### ### ##0";
                }
                string result = "### ### ##0.";
                for(int i = 0; i < _nbDecimalDigits; i++)
                {
                    result += "0";
                }
                return result;
            }
        }

        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            // Base handling runs first; then the named setting is re-read from _field.
            base.PropertyFieldOnValueListUpdated(sender, eventArgs);

            switch(eventArgs.ValueName)
            {
                case "MinValue":
                    MinValue = _field.MinValue;
                    // Clamps the value up to a raised minimum, e.g. a new minimum of 5 with a
                    // value of 3 sets the value to 5. The cast requires PropertyValue to hold a
                    // boxed double.
                    if((double) PropertyValue < MinValue)
                    {
                        PropertyValue = MinValue;
                    }
                    break;
                case "MaxValue":
                    MaxValue = _field.MaxValue;
                    // Mirror clamp, e.g. a new maximum of 10 with a value of 12 sets the value to
                    // 10.
                    if((double) PropertyValue > MaxValue)
                    {
                        PropertyValue = MaxValue;
                    }
                    break;
                case "Unit":
                    // These branches write the backing field directly and raise the notification
                    // themselves, unlike MinValue and MaxValue, whose setters already raise it.
                    _unit = _field.Unit;
                    RaisePropertyChanged("Unit");
                    break;
                case "Step":
                    _step = _field.Step;
                    RaisePropertyChanged("Step");
                    break;
                case "NbDecimalDigit":
                    _nbDecimalDigits = _field.NbDecimalDigits;
                    RaisePropertyChanged("NbDecimalDigit");
                    break;
            }
        }

        protected override FrameworkElement BuildView()
        {
            return new DoubleNumericUpDownProperty();
        }

        /// <summary>
        /// Returns null for every value, so nothing is rejected here; keeping values in range
        /// depends on the clamps above.
        /// </summary>
        public override string ValidatePropertyValue(object value)
        {
            return null;
        }
    }
}
