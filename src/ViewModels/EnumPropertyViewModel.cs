/*
 * Backs a combo-box editor whose choices come from one of two sources. For a ComboBoxPropertyField
 * with entries, the choices are the keys of its PossibleValues dictionary. The view shows those
 * keys, DoValueConversion maps a chosen key to its stored value, and ValidatePropertyValue checks
 * against the stored values. Otherwise, when the property type is an enum, the choices are its
 * members and no mapping or validation applies. Updates to the backing field's PossibleValues
 * arrive through field_ValueListUpdated, which rebuilds the list and keeps the selection inside
 * it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    internal class EnumPropertyViewModel : PropertyViewModel
    {
        /// <summary>
        /// Set only when the combo field had at least one entry; null selects the enum path, where
        /// conversion passes values through and validation accepts everything.
        /// </summary>
        private readonly ComboBoxPropertyField _backingField;
        private ICollection _possibleValues;

        public EnumPropertyViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            if(propertyField is ComboBoxPropertyField)
            {
                var comboBoxViewModel = (ComboBoxPropertyField)propertyField;
                // Enable and Visibility are copied even when the dictionary turns out to be empty.
                Enable = comboBoxViewModel.Enable;
                Visibility = comboBoxViewModel.Visible ? Visibility.Visible : Visibility.Collapsed;
                _possibleValues = new ArrayList(comboBoxViewModel.PossibleValues.Keys);
                
                if(_possibleValues != null && _possibleValues.Count > 0)
                {
                    _backingField = comboBoxViewModel;
                    comboBoxViewModel.ValueListUpdated += field_ValueListUpdated;
                    // Reads the live property value by reflection and selects the key whose mapped
                    // value equals it, so the editor opens on the current setting.
                    object propValue = comboBoxViewModel.PropertyInfo.GetValue(comboBoxViewModel.PropertyObject, null);
                    if (propValue != null)
                    {    
                        foreach (var pair in comboBoxViewModel.PossibleValues)
                        {
                            if (propValue.Equals(pair.Value))
                            {
                                PropertyValue = pair.Key;
                                return;
                            }
                        }
                    }
                    // With no match, the selection falls back to DefaultValue, or to the first
                    // dictionary key when DefaultValue is null.
                    object newValue = comboBoxViewModel.DefaultValue;
                    if (newValue == null)
                    {
                        newValue = _backingField.PossibleValues.First().Key;
                    }
                    PropertyValue = newValue;
                    return;
                }
            }

            // Reached for non-combo fields and for an empty combo dictionary; a non-enum type
            // leaves the list as it is (null for a non-combo field).
            if(!Type.IsEnum)
            {
                return;
            }
                
            var values = Enum.GetValues(Type);
            _possibleValues = new ArrayList(values);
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

        /// <summary>
        /// Maps a displayed key to its stored value, matching on ToString(); unknown keys and the
        /// enum path return the input unchanged.
        /// </summary>
        public override object DoValueConversion(object value)
        {
            if(_backingField == null || _backingField.PossibleValues == null)
            {
                return value;
            }
            var stringValue = value.ToString();
            if(_backingField.PossibleValues.ContainsKey(stringValue))
            {
                return _backingField.PossibleValues[stringValue];
            }
            return value;
        }

        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            // For a combo field, a "PropertyValue" notification resets the selection to
            // DefaultValue instead of running base handling; every other notification goes to the
            // base.
            var fieldValue = PropertyField as ComboBoxPropertyField;
            if(fieldValue == null ||eventArgs.ValueName != "PropertyValue")
            {
                 base.PropertyFieldOnValueListUpdated(sender, eventArgs);
                return;
            }

            PropertyValue = fieldValue.DefaultValue;
        }

        private void field_ValueListUpdated(object sender, ValueChangedEventArgs valueChangedEventArgs)
        {
            if (valueChangedEventArgs.ValueName != "PossibleValues")
            {
                return;
            }

            // Outcomes: a null or vanished selection with entries present becomes the first key,
            // an empty list sets null, and a selection that is still present is kept.
            PossibleValue = new ArrayList(_backingField.PossibleValues.Keys);
            if ( (PropertyValue == null && PossibleValue.Count > 0) ||
                PropertyValue != null && PossibleValue.Count > 0 && !_backingField.PossibleValues.ContainsKey(PropertyValue.ToString()))
            {
                PropertyValue = _backingField.PossibleValues.First().Key;
            }
            else if (PossibleValue.Count == 0)
            {
                PropertyValue = null;
            }
        }

        protected override FrameworkElement BuildView()
        {
            return new ComboBoxProperty();
        }
        
        public override string ValidatePropertyValue(object value)
        {
            if(_backingField == null)
            {
                return null;    
            }
            // Tests the dictionary's values, not its keys.
            if(!_backingField.PossibleValues.ContainsValue(value))
            {
                return "Unknown value";
            }
            return null;
        }
    }
}
