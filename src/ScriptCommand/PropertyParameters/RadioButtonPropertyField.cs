/*
 * A property field displayed as radio buttons, carrying a layout orientation for its values and a
 * mapping from string keys to values. Callers announce a mapping change through an event.
 * Assigning ValueMapping does not raise that event by itself, so callers must call
 * ValueMappingChange after replacing it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class RadioButtonPropertyField : PropertyField
    {
        #region Properties
        public EStackPanelOrientation ValuesOrientation { get; set; }

        public Dictionary<string, object> ValueMapping { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Passes FieldType.RadioButton to the base, so every instance of this class is typed as a
        /// radio-button field whatever the caller supplies.
        /// </summary>
        public RadioButtonPropertyField(string name, string description, PropertyInfo propertyInfo, bool enable, IScriptCommand command, EStackPanelOrientation valuesOrientation)
            : base(name, description, propertyInfo, FieldType.RadioButton, enable, command)
        {
            ValuesOrientation = valuesOrientation;
        }

        /// <summary>
        /// Uses Horizontal when no orientation is given.
        /// </summary>
        public RadioButtonPropertyField(string name, string description, PropertyInfo propertyInfo, bool enable, IScriptCommand command)
            : this(name, description, propertyInfo, enable, command, EStackPanelOrientation.Horizontal)
        {
        }
        #endregion

        public event EventHandler ValueMappingChanged;

        private void OnValueMappingChanged()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null to invoke.
            EventHandler handle = ValueMappingChanged;
            if (handle != null) handle(this, EventArgs.Empty);
        }

        public void ValueMappingChange()
        {
            OnValueMappingChanged();
        }
    }
}
