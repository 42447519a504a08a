/*
 * Edit model for a bit-array property. The value read by the base constructor is taken as an int
 * array, and a checked state mirrored into the BitControlField decides whether the editor is
 * enabled. Bits are refreshed whenever the field announces a "Bits" change.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    public class BitControlViewModel : PropertyViewModel
    {
        private readonly BitControlField _field;
        private int[] _bits;
        private bool _isChecked;

        /// <summary>
        /// Enable is first copied from the field but then overwritten, because the IsChecked setter
        /// sets Enable to the checked state. A field that is not a BitControlField leaves Bits
        /// null.
        /// </summary>
        public BitControlViewModel(PropertyField propertyField):base(propertyField)
        {
            _field = propertyField as BitControlField;
            if (_field == null) return;
            _bits = (int[])_value;
            Enable = _field.Enable;
            IsChecked = _field.IsChecked;
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                if (_field != null) _field.IsChecked = value;
                RaisePropertyChanged("IsChecked");
                Enable = value;
            }
        }

        public int[] Bits
        {
            get { return _bits; }
            set
            {
                _bits = value;
                RaisePropertyChanged("Bits");
            }
        }

        public override void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            base.PropertyFieldOnValueListUpdated(sender, eventArgs);
            switch (eventArgs.ValueName)
            {
                case "Bits":
                    Bits = _field.Bits;
                    break;
            }
        }

        protected override FrameworkElement BuildView()
        {
            return new BitControlView();
        }

        public override string ValidatePropertyValue(object value)
        {
            return null;
        }

    }
}
