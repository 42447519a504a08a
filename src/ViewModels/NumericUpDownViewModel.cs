/*
 * Exposes a NumericUpDownField's minimum, maximum, step and unit to a numeric up/down view. It
 * refreshes them when the field reports a change, and pulls the current value back inside the
 * range when a bound moves.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
	class NumericUpDownViewModel : PropertyViewModel
    {
        #region Private Attributes

        private readonly NumericUpDownField _field;
        #endregion
        #region Constructors

        public NumericUpDownViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            // When the field is not a NumericUpDownField, the range defaults to 0 to 100, Step
            // stays 0 and Unit stays null.
            _field = propertyField as NumericUpDownField;

            if (_field != null)
            {
                MinValue = _field.MinValue;
                MaxValue = _field.MaxValue;
                Step = _field.Step;
                // Written to the field directly, since Unit has no setter and no notification is
                // needed during construction.
                _unit = _field.Unit;
            }
            else
            {
                MinValue = 0;
                MaxValue = 100;
            }
        }

        #endregion

        #region Properties

        private int _maxValue;
        private int _minValue;
        private int _step;
        private string _unit;

        public int MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }
        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
        public int Step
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

        #endregion

        #region Event

        /// <summary>
        /// Refreshes only the member named by ValueName. For example, if MaxValue drops to 50 while
        /// the value is 80, PropertyValue becomes 50. The (int) cast requires PropertyValue to hold
        /// a boxed int.
        /// </summary>
        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            base.PropertyFieldOnValueListUpdated(sender, eventArgs);
            switch (eventArgs.ValueName)
            {
                case "MinValue":
                    MinValue = _field.MinValue;
                    if ((int)PropertyValue < MinValue)
                    {
                        PropertyValue = MinValue;
                    }
                    break;
                case "MaxValue":
                    MaxValue = _field.MaxValue;
                    if ((int)PropertyValue > MaxValue)
                    {
                        PropertyValue = MaxValue;
                    }
                    break;
                case "Unit":
                    _unit = _field.Unit;
                    RaisePropertyChanged("Unit");
                    break;
                case "Step":
                    // Equivalent to the Step setter: the field is written and the notification is
                    // raised by hand.
                    _step = _field.Step;
                    RaisePropertyChanged("Step");
                    break;
            }
        }

        #endregion

        /// <summary>
        /// View de la propriété
        /// </summary>
        protected override FrameworkElement BuildView()
        {
            return new NumericUpDownProperty();
        }

        /// <summary>
        /// Returns null for every value; the range is enforced only by the clamping above when a
        /// bound changes.
        /// </summary>
        public override string ValidatePropertyValue(object value)
        {
            return null;
        }
    }
}
