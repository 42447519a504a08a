/*
 * Describes a numeric up/down editor with bounds, an increment and an optional unit label. Each of
 * the four setters returns early when the value is unchanged and otherwise raises the list-updated
 * notification with its property name. Unit stays null unless assigned.
 */
using System.Reflection;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class NumericUpDownField : PropertyField
    {
        private int _maxValue;
        private int _minValue;
        private int _step;
        private string _unit;

        public NumericUpDownField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, 
            int minValue, int maxValue,IScriptCommand command)
            : base(name, description, propertyInfo, fieldType,command)
        {
            // The backing fields start at 0, so a minimum of 0 raises no notification while a
            // non-zero one does. MinValue is set before MaxValue, and nothing checks that the
            // minimum stays below the maximum.
            MinValue = minValue;
            MaxValue = maxValue;
            // Default increment of 1; an object initializer such as Step = 5 runs afterwards and
            // overrides it.
            Step = 1;
        }


        public NumericUpDownField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, 
            int minValue, int maxValue, IScriptCommand command, object target)
            : this(name,description,propertyInfo,fieldType,minValue,maxValue,command)
        {
            // The target is assigned after the main constructor has set the bounds and step.
            PropertyObject = target;
        }

        public int MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value)
                    return;
                _minValue = value;
                OnValueListUpdated("MinValue");
            }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value)
                    return;
                _maxValue = value;
                OnValueListUpdated("MaxValue");
            }
        }
        public int Step
        {
            get { return _step; } 
            set
            {
                if (_step == value)
                    return;
                _step = value;
                OnValueListUpdated("Step");
            }
        }
        public string Unit
        {
            get { return _unit; }
            set
            {
                if (_unit == value)
                    return;
                _unit = value; 
                OnValueListUpdated("Unit");
            }
        }
    }
}
