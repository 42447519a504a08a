/*
 * Edit model for a byte property shown in a numeric up-down control. Range, step, unit and display
 * format are copied from a ByteNumericUpDownField at construction and refreshed when the field
 * announces a change by name. Narrowing the range pulls the current value inside it, which writes
 * the clamped value back to the underlying property through the base setter.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    class ByteNumericUpDownViewModel : PropertyViewModel
    {
        private readonly ByteNumericUpDownField _field;
        private byte _maxValue;
        private byte _minValue;
        private byte _step;
        private string _unit;
        private string _formatString;

        public ByteNumericUpDownViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            _field = propertyField as ByteNumericUpDownField;
            if (_field != null)
            {
                MinValue = _field.MinValue;
                MaxValue = _field.MaxValue;
                Step = _field.Step;
                _unit = _field.Unit;
                FormatString = _field.FormatString;
            }
            else
            {
                // Without a ByteNumericUpDownField, the editor uses a 0 to 100 range with
                // whole-number formatting and leaves Step at 0. It assigns the minimum as the
                // value, which is validated and written to the property.
                FormatString = "n0";
                MinValue = 0;
                MaxValue = 100;
                PropertyValue = MinValue;
            }
        }


        public byte MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        public byte MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        public byte Step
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

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged("FormatString");
            }
        }

        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            base.PropertyFieldOnValueListUpdated(sender, eventArgs);
            switch (eventArgs.ValueName)
            {
                case "MinValue":
                    // Clamping example: with value 5 and a new MinValue of 10, the value becomes
                    // 10. The cast requires PropertyValue to hold a boxed byte.
                    MinValue = _field.MinValue;
                    if ((byte)PropertyValue < MinValue)
                    {
                        PropertyValue = MinValue;
                    }
                    break;
                case "MaxValue":
                    // Mirror of the MinValue case: a value of 200 with a new MaxValue of 150
                    // becomes 150.
                    MaxValue = _field.MaxValue;
                    if ((byte)PropertyValue > MaxValue)
                    {
                        PropertyValue = MaxValue;
                    }
                    break;
                case "Unit":
                    // Unit has no setter, so the change notification is raised here by hand.
                    _unit = _field.Unit;
                    RaisePropertyChanged("Unit");
                    break;
                case "Step":
                    _step = _field.Step;
                    RaisePropertyChanged("Step");
                    break;
            }
        }

    	protected override FrameworkElement BuildView()
	    {
		    return new ByteNumericUpDownProperty();
	    }

        public override string ValidatePropertyValue(object value)
        {
            return null;
        }
    }
}
