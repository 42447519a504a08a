/*
 * Backs a text-box property editor. It takes digit limits, enabled state, visibility, error and
 * file filter from a StringTextBoxPropertyField when the field is one. It picks the view control
 * from the field type, and checks entered text against the nullable flag and the length limits.
 */
using System;
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    internal class TextBoxViewModel : PropertyViewModel, ICustomPropertyViewModel
    {
        private readonly bool _nullable;
        protected readonly StringTextBoxPropertyField _tbField;
        protected int _nbMaxDigits;
        protected int _nbMinDigits;
        protected string _error;
        private string _extensionFilter;
        private bool _isSaveDialog;

        public TextBoxViewModel(PropertyField property, bool nullable = false) : base(property)
        {
            _tbField = property as StringTextBoxPropertyField;
            if (_tbField != null)
            {
                _nbMaxDigits = _tbField.NbMaxDigit;
                _nbMinDigits = _tbField.NbMinDigit;
                Error = _tbField.Error;
                Enable = _tbField.Enable;
                Visibility = _tbField.Visible ? Visibility.Visible : Visibility.Collapsed;
                ExtensionFilter = _tbField.ExtensionFilter;
            }
            else
            {
                // Any other field type gets no length limit.
                _nbMaxDigits = Int32.MaxValue;
                _nbMinDigits = 0;
            }
            // Decides whether blank text is accepted by ValidatePropertyValue.
            _nullable = nullable;
            IsSaveDialog = false;
        }

        public string ExtensionFilter
        {
            get { return _extensionFilter; }
            set { _extensionFilter = value; RaisePropertyChanged(() => ExtensionFilter); }
        }

        public bool IsSaveDialog
        {
            get { return _isSaveDialog; }
            set { _isSaveDialog = value; RaisePropertyChanged(() => IsSaveDialog); }
        }

        private void TbFieldOnErrorChanged(object sender, EventArgs eventArgs)
        {
            Error = _tbField.Error;
        }

        public int NbMaxDigits
        {
            get { return _nbMaxDigits; }
        }

        public int NbMinDigits
        {
            get { return _nbMinDigits; }
        }

        protected override FrameworkElement BuildView()
        {
            // Open-file and save-file fields share one control, and SaveFile selects save mode.
            if (PropertyField.FieldType == FieldType.FileTextBox || PropertyField.FieldType == FieldType.SaveFileTextBox)
                return new FileTextBox() { SaveFile = PropertyField.FieldType == FieldType.SaveFileTextBox};
            if (PropertyField.FieldType == FieldType.StringTextBoxWithEye)
                return new StringTextBoxWithEye();
            return new StringTextBox();
        }

        /// <summary>
        /// Validates the property value
        /// </summary>
        /// <param name="value">property value.</param>
        /// <returns>Null if valid a message otherwise.</returns>
        public override string ValidatePropertyValue(object value)
        {
            // Blank means empty or whitespace only, and it fails at once unless nullable. A
            // nullable blank value fails only when a minimum is set, so the length checks below
            // apply only to non-blank text.
            if (!_nullable && string.IsNullOrWhiteSpace(value.ToString()))
            {
                return "Invalid value";
            }
            if (string.IsNullOrWhiteSpace(value.ToString()))
            {
                if (_nbMinDigits > 0)
                {
                    return "Value too short: " + _nbMinDigits + " digits min.";
                }
                return null;
            }
            // Length counts every character, inner spaces included. With a minimum of 2 and a
            // maximum of 4, "A" is too short, "ABCD" passes and "ABCDE" is too long.
            if (value.ToString().Length < _nbMinDigits)
            {
                return "Value too short: " + _nbMinDigits + " digits min.";
            }
            if (value.ToString().Length > _nbMaxDigits)
            {
                return "Value too long: " + _nbMaxDigits + " digits max.";
            }
            return null;
        }
    }
}
