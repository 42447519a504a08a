/*
 * Describes a text box editor with digit-count bounds, a value-layout orientation and an optional
 * extension filter. All constructors chain into the eight-argument one, and the shorter forms
 * default the orientation to vertical. The five-argument form also sets the maximum to
 * int.MaxValue and the minimum to 0, the widest bounds available.
 */
using System.Reflection;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class StringTextBoxPropertyField : PropertyField
    {
        public StringTextBoxPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, 
            int nbMaxDigit, int nbMinDigit, IScriptCommand command, EStackPanelOrientation valuesOrientation)
            : base(name, description, propertyInfo, fieldType,command)
        {
            NbMaxDigit = nbMaxDigit;
            NbMinDigit = nbMinDigit;
            ValuesOrientation = valuesOrientation;
        }

        public StringTextBoxPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, 
            int nbMaxDigit, int nbMinDigit, IScriptCommand command)
            : this(name, description, propertyInfo, fieldType, nbMaxDigit, nbMinDigit,command, EStackPanelOrientation.Vertical)
        {
        }

        public StringTextBoxPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, IScriptCommand command)
            : this(name, description, propertyInfo, fieldType, int.MaxValue, 0,command, EStackPanelOrientation.Vertical)
        {
        }

        public StringTextBoxPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, 
            int nbMaxDigit, int nbMinDigit,IScriptCommand command, object propertyObject)
            : this(name, description, propertyInfo, fieldType, nbMaxDigit, nbMinDigit,command, EStackPanelOrientation.Vertical)
        {
            // The property object is set after the chained constructor has filled in the bounds
            // and orientation.
            PropertyObject = propertyObject;
        }

        public EStackPanelOrientation ValuesOrientation { get; set; }
        public int NbMaxDigit { get; set; }
        public int NbMinDigit { get; set; }
        /// <summary>
        /// No constructor sets it, so it stays null unless a caller assigns it.
        /// </summary>
        public string ExtensionFilter { get; set; }
    }
}
