/*
 * Edits a long-valued property within a minimum and maximum, using a step and a unit label shown
 * as read-only text. The bounds, step and unit are copied from a LongNumericUpDownField in the
 * constructor. When the field reports a change, the matching copy is refreshed and the current
 * value is clamped into new bounds.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    internal class LongNumericUpDownViewModel : PropertyViewModel
    {
        /// <summary>
        /// Null when the property field is not a LongNumericUpDownField; the constructor then uses
        /// a 0 to 100 range starting at 0.
        /// </summary>
        private readonly LongNumericUpDownField _field;
        private long _maxValue;
        private long _minValue;
        private long _step;
        private string _unit;

        public LongNumericUpDownViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            _field = propertyField as LongNumericUpDownField;
            if (_field != null)
            {
                MinValue = _field.MinValue;
                MaxValue = _field.MaxValue;
                Step = _field.Step;
                // Assigned directly, since Unit has no setter and nothing is bound yet.
                _unit = _field.Unit;
            }
            else
            {
                MinValue = 0;
                MaxValue = 100;
                // With no field to read from, the value starts at the default minimum, 0.
                PropertyValue = MinValue;
            }
        }

        public long MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        public long MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        public long Step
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

        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            // The base handler runs first; the switch then updates the copies held here.
            base.PropertyFieldOnValueListUpdated(sender, eventArgs);

            switch (eventArgs.ValueName)
            {
                case "MinValue":
                    MinValue = _field.MinValue;
                    // For example, a value of 3 with a new MinValue of 10 is raised to 10.
                    if ((long)PropertyValue < MinValue)
                        PropertyValue = MinValue;
                    break;
                case "MaxValue":
                    MaxValue = _field.MaxValue;
                    // For example, a value of 150 with a new MaxValue of 100 is lowered to 100.
                    if ((long)PropertyValue > MaxValue)
                        PropertyValue = MaxValue;
                    break;
                case "Unit":
                    _unit = _field.Unit;
                    RaisePropertyChanged("Unit");
                    break;
                case "Step":
                    _step = _field.Step;
                    RaisePropertyChanged("Step");
                    break;
                default:
                    // Other value names need no refresh here.
                    return;
            }
        }

        protected override FrameworkElement BuildView()
        {
            return new LongNumericUpDownProperty();
        }

        public override string ValidatePropertyValue(object value)
        {
            // Every value is accepted; out-of-range values are handled by clamping when the bounds
            // change.
            return null;
        }
    }
}
