/*
 * Kinds of editor control for property fields, plus a separate image kind enum holding a single
 * value.
 */
namespace LanraRa.ScriptCommand.PropertyParameters
{
    public enum FieldType
    {
        IntTextBox,
        StringTextBox,
        HexaStringTextBox,
        ComboBox,
        NumericUpDown,
        DoubleNumericUpDown,
        RadioButton,
        HexaStringTextBoxWithByteCount,
        UnmodifiableTextBlock,
        CheckBox,
        CheckBoxWithComboBox,
        FileTextBox,
        Custom,
        CheckBoxWithTextBlock,
        ActionButton,
        Image,
        BitControl,
        LongNumericUpDown,
        ByteNumericUpDown,
        NumericUpDownUnit,
        HexaStringTextBoxNoEye,
        HexaStringTextBoxWithByteCountNoEye,
        SaveFileTextBox,
        /// <summary>
        /// Values follow declaration order with no explicit numbers, so inserting a member anywhere
        /// but the end renumbers every later one.
        /// </summary>
        StringTextBoxWithEye
    }

    public enum ImageType
    {
        ClockStopImage
    }
}
