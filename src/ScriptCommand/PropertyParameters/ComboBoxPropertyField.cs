/*
 * Describes a drop-down property editor: a label-to-value dictionary of choices plus a default,
 * built on PropertyField with the ComboBox field type. The second constructor also points the
 * field at an explicit target object.
 */
using System.Collections.Generic;
using System.Reflection;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class ComboBoxPropertyField : PropertyField
    {
        private Dictionary<string, object> _possibleValues = new Dictionary<string, object>();

        public ComboBoxPropertyField(string name, string description, PropertyInfo propertyInfo,IScriptCommand command)
            : base(name, description, propertyInfo, FieldType.ComboBox, true,command)
        {
        }

        public ComboBoxPropertyField(string name, string description, PropertyInfo propertyInfo, IScriptCommand command, object target)
            : this(name, description, propertyInfo, command)
        {
            PropertyObject = target;
        }
        
        public Dictionary<string, object> PossibleValues
        {
            get { return _possibleValues; }
            set
            {
                // Replacing the dictionary always raises the list-updated notification, even for
                // the same instance; DefaultValue raises none, so assigning it after the list
                // sends no notification.
                _possibleValues = value;
                OnValueListUpdated("PossibleValues");
            }
        }
        public object DefaultValue { get; set; }
    }
}
