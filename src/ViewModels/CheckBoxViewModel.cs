/*
 * Edit model for a checkbox parameter. The UI works with a bool, while the underlying property
 * stores the field's CheckedValue or UncheckedValue; stored values are mapped to bool when read,
 * and bools are mapped back when written.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    public class CheckBoxViewModel : PropertyViewModel
    {
        private readonly CheckBoxPropertyField _backingField;

        public CheckBoxViewModel(PropertyField propertyField):base(propertyField)
        {
            var field = propertyField as CheckBoxPropertyField;
            if (field == null) return;
            _backingField = field;
            Enable = field.Enable;
            Visibility = field.Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override FrameworkElement BuildView()
        {
            return new CheckboxProperty();
        }

        /// <summary>
        /// Example: with CheckedValue "ON" and UncheckedValue "OFF", ticking the box writes "ON". A
        /// field that is not a CheckBoxPropertyField gets the bool unchanged.
        /// </summary>
        public override object DoValueConversion(object value)
        {

            if (_backingField == null)
                return value;
            return (bool)value ? _backingField.CheckedValue : _backingField.UncheckedValue;
        }

        /// <summary>
        /// Called from the base constructor before _backingField is assigned, so it works from the
        /// field argument. It returns true only when the stored value equals CheckedValue.
        /// </summary>
        public override object ConvertPropertyFieldValueToValue(object value,PropertyField field)
        {
            if (field == null)
                return false;
            var field2 = field as CheckBoxPropertyField;
            return field2 != null && value.Equals(field2.CheckedValue);
        }

        public override string ValidatePropertyValue(object value)
        {
            return null;
        }

    }
}
