/*
 * Backs a hexadecimal text box: it keeps the entered value upper case, validates it as hex against
 * the digit bounds held by the base view model, and publishes a byte count for display.
 * PropertyValueChanged normalizes case first, and only then lets the base class react and
 * refreshes ByteLength. ValidatePropertyValue also refreshes ByteLength when a value passes.
 * BuildView picks one of four hex views from the field type, with a plain string box for any other
 * type.
 */
using System.Windows;
using MPModel.Conversions;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    class HexaTextBoxViewModel : TextBoxViewModel
    {
        private string _error1;
        private readonly StringTextBoxPropertyField _field;

        public HexaTextBoxViewModel(PropertyField property) : base(property, false)
        {
            _field = property as StringTextBoxPropertyField;
        }

        public string ByteLength
        {
            get
            {
                // Two hex digits make one byte, and integer division drops an odd trailing digit:
                // "A1B2C" gives 2, and a null value gives 0.
                int byteLength = PropertyValue == null ? 0 : PropertyValue.ToString().Length / 2;
                // Only counts above one take the plural, so 0 and 1 both read "Byte".
                string unit = byteLength > 1 ? "Bytes" : "Byte";
                return string.Format("{0} {1}", byteLength, unit);
            }
        }

        public override void PropertyValueChanged()
        {
            // When the text is not yet upper case, the upper-case text is written back and the
            // method stops. The base notification and the ByteLength refresh therefore run only
            // for a value that is already upper case.
            string upper = PropertyValue.ToString().ToUpper();
            if (!upper.Equals(PropertyValue))
            {
                PropertyValue = upper;
                return;
            }

            base.PropertyValueChanged();
            RaisePropertyChanged("ByteLength");
        }

        public string PropertyOrientation => _tbField == null ? string.Empty : _tbField.ValuesOrientation.ToString();

        protected override FrameworkElement BuildView()
        {
            if (PropertyField.FieldType == FieldType.HexaStringTextBoxWithByteCountNoEye)
                return new HexTextBoxWithByteCountNoEye();
            if (PropertyField.FieldType == FieldType.HexaStringTextBoxNoEye)
                return new HexaStringTextBoxNoEye();

            return PropertyField.FieldType == FieldType.HexaStringTextBoxWithByteCount
                ? (FrameworkElement) new HexTextBoxWithByteCount()
                : PropertyField.FieldType == FieldType.HexaStringTextBox
                    ? (FrameworkElement) new HexaStringTextBox()
                    : new StringTextBox();
        }

        public override string ValidatePropertyValue(object value)
        {
            if ((value == null) || (!CHexTools.IsHexString(value.ToString())))
                return "Invalid frame";

            // Equal bounds mean a fixed length; with both at 8 digits the message asks for 4
            // bytes.
            if ((_nbMinDigits == _nbMaxDigits) && (value.ToString().Length != _nbMaxDigits))
                return "Length invalid (must be " + (_nbMaxDigits / 2) + " bytes)";

            // With a 4-digit minimum the message reads (4 - 1) / 2 = 1 byte.
            if (value.ToString().Length < _nbMinDigits)
                return "Length invalid (must be higher than " + ((_nbMinDigits - 1) / 2) + " bytes)";

            if (value.ToString().Length > _nbMaxDigits)
                return "Length invalid (must be less than " + ((_nbMaxDigits + 1) / 2) + " bytes)";

            RaisePropertyChanged("ByteLength");
            return null;
        }
    }
}
