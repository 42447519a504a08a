/*
 * Presents a property with a fixed set of labelled choices as radio buttons, one RadioButtonState
 * per entry of the field's value mapping. A button starts checked when its entry's value equals
 * the property's current value, read by reflection. The list is rebuilt the same way whenever the
 * field raises ValueMappingChanged. SetValue turns a chosen label back into the mapped value,
 * stores it in PropertyValue and unchecks the other buttons.
 */
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;

namespace LanraRa.ViewModels
{
    class RadioButtonViewModel : PropertyViewModel
    {
        /// <summary>
        /// Holds one button's label and checked flag, and each raises its own change notification.
        /// </summary>
        public class RadioButtonState : ViewModelBase
        {
            private bool _checked;
            private string _content;

            public string Content { get { return _content; } set { _content = value; RaisePropertyChanged("Content"); } }
            public bool ButtonChecked { get { return _checked; } set { _checked = value; RaisePropertyChanged("ButtonChecked"); } }
        }

        private readonly RadioButtonPropertyField _field;
        private List<RadioButtonState> _possibleValues;

        public RadioButtonViewModel( PropertyField propertyField)
            : base(propertyField)
        {
            // A direct cast, so any other field class throws InvalidCastException here.
            _field = (RadioButtonPropertyField)propertyField;
            PossibleValues = new List<RadioButtonState>();
            Enable = _field.Enable;
            Visibility = _field.Visible ? Visibility.Visible : Visibility.Collapsed;
            (_field).ValueMappingChanged += RadioButtonViewModel_ValueMappingChanged;
            // The null index argument reads a non-indexed property of the field's target object.
            object value = _field.PropertyInfo.GetValue(_field.PropertyObject, null);
            foreach (var mapping in _field.ValueMapping)
            {
                // Each mapping key becomes a label: with a mapping A→1, B→2 and a current value of
                // 2, only B starts checked.
                RadioButtonState state = new RadioButtonState
                {
                    Content = mapping.Key,
                    ButtonChecked = mapping.Value.Equals(value)
                };
                PossibleValues.Add(state);
            }
        }

        /// <summary>
        /// Rebuilds the buttons from the new mapping. A button is checked only when its mapped
        /// value equals the current property value.
        /// </summary>
        private void RadioButtonViewModel_ValueMappingChanged(object sender, EventArgs e)
        {
            object value = _field.PropertyInfo.GetValue(_field.PropertyObject, null);
            var states = new List<RadioButtonState>();
            foreach (var mapping in _field.ValueMapping)
            {
                states.Add(new RadioButtonState
                {
                    Content = mapping.Key,
                    ButtonChecked = mapping.Value.Equals(value)
                });
            }
            PossibleValues = states;
            RaisePropertyChanged("PossibleValues");
        }

        /// <summary>
        /// The orientation enum is exposed by name.
        /// </summary>
        public string PropertyOrientation { get { return _field.ValuesOrientation.ToString(); } }

        public List<RadioButtonState> PossibleValues
        {
            get { return _possibleValues; }
            set { _possibleValues = value; RaisePropertyChanged("PossibleValues"); }
        }

        protected override FrameworkElement BuildView()
        {
            return new RadioButtonProperty();
        }

        public override string ValidatePropertyValue(object value)
        {
            return null;
        }

        public string DisplayedValue { get; set; }

        public void SetValue(string value)
        {
            DisplayedValue = value;
            // Without a mapping the label itself is stored; with one, the label must be a key, or
            // the indexer throws KeyNotFoundException.
            PropertyValue = _field.ValueMapping == null ? value : _field.ValueMapping[value];

            foreach (RadioButtonState v in PossibleValues)
            {
                // Only the other buttons are cleared; the chosen button's flag is left as it is.
                if (v.Content != DisplayedValue)
                {
                    v.ButtonChecked = false;
                }
            }
        }
    }
}
