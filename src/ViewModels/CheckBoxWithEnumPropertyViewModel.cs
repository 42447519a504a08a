/*
 * Edit model pairing a checkbox with a list of choices. For a CheckBoxWithEnumPropertyField with
 * entries, the choices are the string keys of its PossibleValues dictionary. The UI holds a key,
 * DoValueConversion maps it to the dictionary value that is validated and stored, and list updates
 * arrive through the field's ValueListUpdated event. For any other field with an enum-typed
 * property, the choices are all the enum's members and no mapping takes place.
 */
using System;
using System.Collections;
using LanraRa.ScriptCommand.PropertyParameters;
using System.Linq;
using System.Windows;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    public class CheckBoxWithEnumPropertyViewModel : CheckBoxViewModel
    {
        private readonly CheckBoxWithEnumPropertyField _backingField;
        private ICollection _possibleValues;

        public CheckBoxWithEnumPropertyViewModel(PropertyField property) : base(property)
        {
            var field = property as CheckBoxWithEnumPropertyField;
            if (field != null)
            {
                _possibleValues = new ArrayList(field.PossibleValues.Keys);
                if (_possibleValues != null && _possibleValues.Count > 0)
                {
                    // Assigned before PropertyValue is set, because that setter converts and
                    // validates through _backingField.
                    _backingField = field;
                    field.ValueListUpdated += field_ValueListUpdated;
                    // Starts on the key of the stored value, or on the first key when none holds it.
                    var stored = field.PropertyInfo.GetValue(field.PropertyObject, null);
                    PropertyValue = _backingField.PossibleValues.FirstOrDefault(pair => Equals(pair.Value, stored)).Key
                                    ?? _backingField.PossibleValues.First().Key;
                    return;
                }
            }
            // Reached when the field offers no entries. _backingField stays null, so conversion
            // passes values through and validation accepts anything.
            if (!Type.IsEnum)
                return;
            var enums = Enum.GetValues(Type);
            _possibleValues = new ArrayList(enums);
        }

        public bool Visible
        {
            get { return PropertyValue != null; }
        }

        public ICollection PossibleValue
        {
            get { return _possibleValues; }
            set
            {
                _possibleValues = value;
                RaisePropertyChanged("PossibleValue");
            }
        }

        public override void PropertyValueChanged()
        {
            // Normalises the value to its string form: a non-string value is replaced by its
            // ToString text, which re-enters this method through the setter. Only a string value
            // reaches the base call and the Visible notification.
            var backingS = PropertyValue.ToString();
            if (!backingS.Equals(PropertyValue))
            {
                PropertyValue = backingS;
                return;
            }
            base.PropertyValueChanged();
            RaisePropertyChanged("Visible");
        }

        protected override FrameworkElement BuildView()
        {
            // Runs from the base constructor before this class's fields are assigned, so only
            // PropertyField may be used here.
            switch (PropertyField.FieldType)
            {
                case FieldType.CheckBoxWithComboBox:
                    return new CheckBoxWithComboProperty();
                case FieldType.CheckBoxWithTextBlock:
                    return new CheckBoxWithTextBlockProperty();
                default:
                    return new CheckBoxWithTextBlockProperty();
            }
        }


        public override object DoValueConversion(object value)
        {
            if (_backingField == null || _backingField.PossibleValues == null) return value;
            // The dictionary indexer throws for a key that is not in PossibleValues.
            return _backingField.PossibleValues[value.ToString()];
        }

        private void field_ValueListUpdated(object sender, ValueChangedEventArgs valueChangedEventArgs)
        {
            if (valueChangedEventArgs.ValueName != "PossibleValues") return;

            PossibleValue = new ArrayList(_backingField.PossibleValues.Keys);
            // Selects the first key only when nothing is selected yet; an existing choice is kept
            // even when the new list lacks it.
            if (PropertyValue == null && PossibleValue.Count > 0)
                PropertyValue = _backingField.PossibleValues.First().Key;
        }

        public override string ValidatePropertyValue(object value)
        {
            if (_backingField == null) return null;
            // Receives the converted value, so membership is checked among the dictionary values,
            // not the keys.
            return _backingField.PossibleValues.ContainsValue(value) ? null : "Unknown value";
        }
    }
}
