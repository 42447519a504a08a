/*
 * Edits a long-valued property that also has a selectable unit. The constructor copies the bounds,
 * step and unit names from a LongNumericUpDownUnitField. Choosing a unit writes the value mapped
 * to that unit name onto the underlying object through reflection. When the field reports a
 * change, the matching copy is refreshed, and new bounds pull the current value back into range.
 */
using System.Collections;
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    internal class LongNumericUpDownUnitViewModel : PropertyViewModel
    {
        /// <summary>
        /// Null when the property field is not a LongNumericUpDownUnitField; the constructor then
        /// falls back to a 0 to 100 range.
        /// </summary>
        private readonly LongNumericUpDownUnitField _field;
        private long _maxValue;
        private long _minValue;
        private long _step;
        private string _unit;
        private ICollection _possibleUnitValues;

        public LongNumericUpDownUnitViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            _field = propertyField as LongNumericUpDownUnitField;
            if (_field != null)
            {
                MinValue = _field.MinValue;
                MaxValue = _field.MaxValue;
                Step = _field.Step;
                // Only the unit names are kept; the value stored under a name is looked up in the
                // Unit setter when that name is chosen.
                _possibleUnitValues = (new ArrayList(_field.PossibleUnitValues.Keys));
                // Goes through the setter, after _field is assigned, so the initial unit is also
                // written to the underlying object.
                Unit = _field.Unit;
            }
            else
            {
                MinValue = 0;
                MaxValue = 100;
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
            set
            {
                _unit = value;
                //Update the command
                var field = base.PropertyField as LongNumericUpDownUnitField;
                // The unit is written only when both casts succeed and the name is a key of
                // PossibleUnitValues; an unknown name changes only the displayed unit.
                if (field != null && _field != null)
                    if ((_field.PossibleUnitValues != null) && (_field.PossibleUnitValues.ContainsKey(value)))
                        field.UnitPropertyInfo.SetValue(field.PropertyObject, _field.PossibleUnitValues[value], null);
                
                RaisePropertyChanged("Unit");
            }
        }

        public ICollection PossibleUnitValues
        {
            get
            {
                return _possibleUnitValues;
            }
            set
            {
                _possibleUnitValues = value;
                RaisePropertyChanged("PossibleUnitValues");
            }
        }

        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            // The base handler runs first; the switch below then refreshes this view model's own
            // copies.
            base.PropertyFieldOnValueListUpdated(sender, eventArgs);

            switch (eventArgs.ValueName)
            {
                case "MinValue":
                    // A value under the new minimum is raised to it: with a value of 5 and a new
                    // MinValue of 10, the value becomes 10.
                    MinValue = _field.MinValue;
                    if ((long)PropertyValue < MinValue)
                        PropertyValue = MinValue;
                    break;
                case "MaxValue":
                    MaxValue = _field.MaxValue;
                    // A value above the new maximum is lowered to it, for example 150 becomes 100
                    // when MaxValue changes to 100.
                    if ((long)PropertyValue > MaxValue)
                        PropertyValue = MaxValue;
                    break;
                case "Unit":
                    // Written to the backing field, bypassing the setter, so a unit coming from
                    // the field is not written back to the object.
                    _unit = _field.Unit;
                    RaisePropertyChanged("Unit");
                    break;
                case "PossibleUnitValues":
                    // Only the unit names are stored, as in the constructor.
                    _possibleUnitValues = (new ArrayList(_field.PossibleUnitValues.Keys));
                    RaisePropertyChanged("PossibleUnitValues");
                    break;
                case "Step":
                    _step = _field.Step;
                    RaisePropertyChanged("Step");
                    break;
                default:
                    // Any other value name needs no refresh here.
                    return;
            }
        }

        protected override FrameworkElement BuildView()
        {
            return new LongNumericUpDownUnitProperty();
        }

        public override string ValidatePropertyValue(object value)
        {
            // Every value is accepted here; bounds are kept by the clamping above.
            return null;
        }
    }
}
