/*
 * Base for editors that bind one reflected property of an object, described by a PropertyField, to
 * a WPF view. A write goes from the PropertyValue setter into SetFieldValue. There,
 * DoValueConversion turns the UI value into the property's type, and a type check plus
 * ValidatePropertyValue decide whether to accept it; only an accepted value is written with
 * PropertyInfo.SetValue and kept as PropertyValue. Field-side changes arrive as named
 * ValueListUpdated events or a RaisePropertyChanged event, and Cleanup detaches both handlers.
 * Derived classes supply the view and the validation.
 */
using System;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.ViewModels
{
    public abstract class PropertyViewModel : ViewModelBase, IParameterViewModel
    {

        private readonly PropertyField _propertyField;
        private readonly Type _type;
        private FrameworkElement _view;
        private string _error;

        protected Brush _foregroundColor;
        /// <summary>
        /// UI-side value, which may differ in form from what the property stores; for example, a
        /// checkbox holds a bool while its property holds CheckedValue.
        /// </summary>
        protected object _value;
        private Visibility _visibility;
        public int test;
        #region ViewModel Properties

        public PropertyField PropertyField
        {
            get { return _propertyField; }
        }

        protected Type Type
        {
            get { return _type; }
        }

        public object PropertyValue
        {
            get { return _value; }
            set
            {
                // Null is ignored. A rejected value leaves _value unchanged and skips
                // PropertyValueChanged, while SetFieldValue raises the notification so the view
                // reads the old value back.
                if (value != null && SetFieldValue(value))
                {
                    _value = value;
                    RaisePropertyChanged("PropertyValue");
                    PropertyValueChanged();
                }
            }
        }

        public string PropertyName
        {
            get { return _propertyField.Name; }
        }

        public string Description
        {
            get { return _propertyField.Description; }
        }

        public bool Enable
        {
            get
            {
                // No local copy: reads and writes go straight to the PropertyField, so Enable
                // always reflects what the field holds.
                return _propertyField.Enable;
            }
            set
            {
                _propertyField.Enable = value;
                RaisePropertyChanged("Enable");
            }
        }
        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;
                RaisePropertyChanged("Visibility");
            }
        }


        public Brush ForegroundColor
        {
            get { return _foregroundColor; }
            set
            {
                _foregroundColor = value;
                RaisePropertyChanged("ForegroundColor");
            }
        }

        public string Error
        {
            get { return _error; }
            set
            {
                _error = value;
                RaisePropertyChanged("Error");
            }
        }

        #endregion

        protected PropertyViewModel(PropertyField propertyField)
        {
            // Order matters: _propertyField is assigned first because BuildView overrides read
            // PropertyField. The virtual BuildView and ConvertPropertyFieldValueToValue run here,
            // before derived constructors set their own fields. The initial value is taken without
            // validation and is not written back.
            _propertyField = propertyField;
            _type = _propertyField.PropertyInfo.PropertyType;
            InitView();
            
            _value = ConvertPropertyFieldValueToValue(_propertyField.PropertyInfo.GetValue(_propertyField.PropertyObject, null),propertyField);

            _propertyField.ValueListUpdated += PropertyFieldOnValueListUpdated;
            _propertyField.RaisePropertyChanged += ForceRaisePropertyChanged;

            ForegroundColor = new SolidColorBrush(Colors.Black);
            Enable = _propertyField.Enable;
            Visibility = _propertyField.Visible ? Visibility.Visible : Visibility.Collapsed;
            Error = _propertyField.Error;
        }

        protected void InitView()
        {
            // The view is built once and reused, while DataContext is set on every call.
            if (_view == null)
            {
                _view = BuildView();
            }
            _view.DataContext = this;
        }

        #region ParameterViewModel

        public event EventHandler ParameterSelected;
        public string CurrentParameterDescription { get { return _propertyField.Description; } }

        public void ElementTookFocus(string elementDescription)
        {
            // The elementDescription argument is not used; listeners read
            // CurrentParameterDescription, which always returns the field's Description.
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }

        #endregion

        #region IPropertyViewModel

        public FrameworkElement View
        {
            get { return _view; }
        }

       

        #endregion


        private void UpdatePropertyValue()
        {
            // Takes the stored value as is, without ConvertPropertyFieldValueToValue, and raises
            // no notification itself.
            _value = _propertyField.PropertyInfo.GetValue(_propertyField.PropertyObject, null);
        }

        private void ForceRaisePropertyChanged(object sender, EventArgs e)
        {
            UpdatePropertyValue();
            RaisePropertyChanged("PropertyValue");
        }

        public virtual void PropertyFieldOnValueListUpdated(object sender, ValueChangedEventArgs eventArgs)
        {
            // Dispatches on the event's ValueName and ignores unknown names. The PropertyValue
            // case passes the stored value through the setter, so it is converted, validated and
            // written back like user input.
            switch (eventArgs.ValueName)
            {
                case "Enabled":
                    Enable = _propertyField.Enable;
                    break;
                case "Visible":
                    Visibility = _propertyField.Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "Error":
                    Error = _propertyField.Error;
                    break;
                case "PropertyValue":
                    PropertyValue = _propertyField.PropertyInfo.GetValue(_propertyField.PropertyObject,null);
                    break;
                case "Description":
                    if (ParameterSelected != null)
                        ParameterSelected(this, EventArgs.Empty);
                    RaisePropertyChanged("Description");
                    break;
            }
        }

        public virtual void PropertyValueChanged()
        {
        }

        protected bool SetFieldValue(object value)
        {

            // Example: for an int property, "42" is converted by Convert.ChangeType to 42, passes
            // the type check, is validated and set, while "abc" makes ChangeType throw a
            // FormatException that reaches the caller.
            var realValue = DoValueConversion(value);
            // The type check runs first, so ValidatePropertyValue only sees values of the
            // property's type; any non-null result blocks the write.
            Error = !_type.IsInstanceOfType(realValue) ? "Invalid value" : ValidatePropertyValue(realValue);

            if (Error != null)
            {
                RaisePropertyChanged("PropertyValue");
                return false;
            }
            _propertyField.PropertyInfo.SetValue(_propertyField.PropertyObject, realValue, null);
            return true;

        }

        public virtual object DoValueConversion(object value)
        {
            return _type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, _type);
        }

        /// <summary>
        /// Identity by default. Overrides map the stored value to the UI form and must rely on the
        /// field argument, since they run during base construction.
        /// </summary>
        public virtual object ConvertPropertyFieldValueToValue(object value, PropertyField field)
        {
            return value;
        }

        public override string ToString()
        {
            return _propertyField.Name;
        }

        public override void Cleanup()
        {
            // Detaches the two handlers the constructor attached, so the field stops updating this
            // view model.
            if (_propertyField != null)
            {
                _propertyField.ValueListUpdated -= PropertyFieldOnValueListUpdated;
                _propertyField.RaisePropertyChanged -= ForceRaisePropertyChanged;
            }
        }

        protected abstract FrameworkElement BuildView();
        public abstract string ValidatePropertyValue(object value);
    }
}
