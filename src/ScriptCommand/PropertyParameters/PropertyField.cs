/*
 * Describes the editable fields a script command shows to the user. Each field pairs a display
 * name and description with a PropertyInfo and the object that property is read from and written
 * to: the command by default, or a separate target. The base class keeps Description, Enable,
 * Visible and Error, and each of those setters ignores an unchanged value. Otherwise the setter
 * raises ValueListUpdated with a string naming the setting, so a listening view can refresh just
 * that setting. RaisePropertyChanged is a separate event for when the user edits the value itself.
 * The subclasses add control-specific settings: numeric ranges, steps, units, value lists, bits, a
 * relayed action and an image type. Most of these follow the same notify-on-change pattern.
 */
#region using

using System;
using System.Collections.Generic;
using System.Reflection;
using LanraRa.ScriptCommand.Interfaces;

#endregion

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class PropertyField
    {
        #region Fields

        protected string _description;
        readonly string _name;
        readonly PropertyInfo _propertyInfo;
        private bool _enable;
        readonly IScriptCommand _command;
        List<string> _linkedProperties;
        private object _target;
        private bool _visible;
        private string _error;
        #endregion

        #region Public methods

        #region CTor

        /// <summary>
        /// Base constructor that every other constructor chains to. The target starts as the
        /// command itself. _visible starts false, so setting Visible goes through the setter and
        /// raises "Visible", but no handler can be attached yet during construction.
        /// </summary>
        public PropertyField(FieldType fieldType, IScriptCommand command)
        {
            FieldType = fieldType;
            _command = command;
            _target = command;
            _enable = true;
            _error = null;
            Visible = true;
        }

        /// <summary>
        /// Start point of all PropertyField
        /// </summary>
        /// <param name="name"> Name of the field </param>
        /// <param name="description"> Description of the field</param>
        /// <param name="propertyInfo"> Reflection description of the field </param>
        /// <param name="fieldType"> Type of the form</param>
        /// <param name="command"> Command which implements this field </param>
        public PropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, IScriptCommand command)
            :
            this(fieldType, command)
        {
            // Assigned directly, not through the setters, so no ValueListUpdated is raised for the
            // name or the description.
            _name = name;
            _description = description;
            _propertyInfo = propertyInfo;
            // Already true from the chained constructor, so the setter returns early.
            Visible = true;
        }

        /// <summary>
        /// Constructor like Constructor(String,String,PropertyInfo,FieldType) with added enable od disable 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="fieldType"></param>
        /// <param name="enable">Flag to enable PropertyField. Default value is true.</param>
        /// <param name="command"> Command which implements this field </param>
        public PropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, bool enable, IScriptCommand command)
            : this(name, description, propertyInfo, fieldType, command)
        {
            // Written to the backing field, so a disabled field is created without an "Enabled"
            // notification.
            _enable = enable;
            Visible = true;
        }

        public PropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, bool enable, IScriptCommand command, Object target)
            : this(name, description, propertyInfo, fieldType, enable, command)
        {
            // Replaces the default target. If null is passed here, PropertyObject still falls back
            // to the command.
            _target = target;
        }

        #endregion

        #region Properties

        public IScriptCommand Command
        {
            get { return _command; }
        }

        public object PropertyObject
        {
            // Returns the target, or the command when the target is null. Reflection reads and
            // writes go against this object.
            get { return _target ?? _command; }
            set { _target = value; }
        }

        /// <summary>
        /// Subclasses may change the control kind after construction; outside code can only read
        /// it.
        /// </summary>
        public FieldType FieldType { get; protected set; }

        public string Name
        {
            get { return _name; }
        }
       
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                {
                    return;
                }
                _description = value;
                OnValueListUpdated("Description");
            }
        }

        public PropertyInfo PropertyInfo
        {
            get { return _propertyInfo; }
        }

        /// <summary>
        /// Gets a value indicating whether this field is enabled.
        /// </summary>
        /// <value>
        /// <c>True</c> if enable; otherwise, <c>false</c>.
        /// </value>
        public bool Enable
        {
            get { return _enable; }
            set
            {
                if (_enable == value)
                {
                    return;
                }

                _enable = value;
                // Listeners receive the name "Enabled" here, not the property name "Enable".
                OnValueListUpdated("Enabled");
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                {
                    return;
                }
                _visible = value;

                OnValueListUpdated("Visible");
            }
        }


        /// <summary>
        /// Starts as null. Subclasses may override the setter and so change how errors are
        /// reported.
        /// </summary>
        public virtual string Error
        {
            get { return _error; }
            set
            {
                if (_error == value)
                {
                    return;
                }
                _error = value;
                OnValueListUpdated("Error");
            }
        }

        #endregion Properties

        /// <summary>
        /// Force to update Value only
        /// </summary>
        public void UpdateValue()
        {
            // Changes nothing. It raises "PropertyValue" so a view re-reads the bound property
            // through PropertyInfo.
            OnValueListUpdated("PropertyValue");
        }

        #endregion Public methods

        #region Delegate

        #region RaisePropertyChanged 

        /// <summary>
        /// Occurs when user modify the field value.
        /// </summary>
        public event EventHandler RaisePropertyChanged;

        /// <summary>
        /// Raises the RaisePropertyChanged event.
        /// </summary>
        public virtual void OnRaisePropertyChanged()
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler handler = RaisePropertyChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion RaisePropertyChanged



        #region OnValueListUpdated

        /// <summary>
        /// Occurs when a setting of the field changes.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueListUpdated;

        /// <summary>
        /// Raises the ValueListUpdated event.
        /// </summary>
        public void OnValueListUpdated(string propertyName)
        {
            // Same local-copy pattern as OnRaisePropertyChanged. The name passed in becomes
            // ValueName in the event arguments.
            EventHandler<ValueChangedEventArgs> handler = ValueListUpdated;

            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(propertyName));
            }
        }
        #endregion
        #endregion Delegate 
    }

    /// <summary>
    /// Carries the setting name that changed, such as "MinValue", "Step" or "PossibleValues", for
    /// listeners to switch on.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(string valueName)
        {
            ValueName = valueName;
        }

        public string ValueName { get; set; }
    }

    /// <summary>
    /// Field with per-bit settings. Its IsChecked flag can also switch every bit of a specific
    /// sequencer command.
    /// </summary>
    public class BitControlField : PropertyField
    {
        private int[] _bits;
        private bool _isChecked;

        public BitControlField(string name, string description, PropertyInfo propertyInfo, IScriptCommand command)
            : base(name, description, propertyInfo, FieldType.BitControl, command)
        {

        }

        public BitControlField(string name, string description, PropertyInfo propertyInfo, IScriptCommand command, Object target)
            : this(name, description, propertyInfo, command)
        {
            // Replaces the target set by the base constructor, which was the command.
            PropertyObject = target;
        }

        public int[] Bits
        {
            get { return _bits; }
            set
            {
                // Compares array references. Assigning a new array with the same contents still
                // notifies, while editing the current array in place does not.
                if (_bits == value)
                {
                    return;
                }
                _bits = value;
                OnValueListUpdated("Bits");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // There is no equality check, so every assignment notifies. When the owning
                // command is a CSeqBitEtuWitdh, the flag is also copied to its AllBitsEnabled;
                // other command types only get the notification.
                _isChecked = value;

                var command = Command as Sequencer.Contact.CSeqBitEtuWitdh;

                if (command != null)
                {
                    command.AllBitsEnabled = value;
                }

                // Raised under the name "Enable", which differs from the "Enabled" name the base
                // Enable setter uses.
                OnValueListUpdated("Enable");
            }
        }
    }

    public class ButtonPropertyField : PropertyField
    {
        public ButtonPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, Action relayedCommand, IScriptCommand command)
            : base(name, description, propertyInfo, fieldType, command)
        {
            // Stored only. Whoever displays the field decides when to invoke it.
            RelayedCommand = relayedCommand;
        }

        public Action RelayedCommand { get; set; }
    }

    public class ByteNumericUpDownField : PropertyField
    {
        private byte _maxValue;
        private byte _minValue;
        private byte _step;
        private string _unit;

        private string _formatString;
        /// <summary>
        /// Byte range field. Min and max are stored as given, with no check that min is at most
        /// max.
        /// </summary>
        public ByteNumericUpDownField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, byte minValue, byte maxValue, IScriptCommand command)
            : base(name, description, propertyInfo, fieldType, command)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            // The backing fields start at zero, so a zero minValue raises no "MinValue" event,
            // while a nonzero one does.
            Step = 1;
        }

        public ByteNumericUpDownField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, byte minValue, byte maxValue, IScriptCommand command, Object target)
            : this(name, description, propertyInfo, fieldType, minValue, maxValue, command)
        {
            PropertyObject = target;
        }

        public byte MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value)
                {
                    return;
                }
                _minValue = value;
                OnValueListUpdated("MinValue");
            }
        }

        public byte MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value)
                {
                    return;
                }
                _maxValue = value;
                OnValueListUpdated("MaxValue");
            }
        }

        public byte Step
        {
            get { return _step; }
            set
            {
                if (_step == value)
                {
                    return;
                }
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
                {
                    return;
                }
                _unit = value;
                OnValueListUpdated("Unit");
            }
        }

        public string FormatString
        {
            get { return _formatString; }

            set
            {
                // Unlike the other setters, this one notifies even when the value is unchanged.
                _formatString = value;
                OnValueListUpdated("FormatString");
            }
        }
    }

    public class CheckBoxPropertyField : PropertyField
    {
        #region Constructors and Destructors

        public CheckBoxPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, bool enable, IScriptCommand command, object target)
                                    : base(name, description, propertyInfo, fieldType, enable, command, target)
        {
            // Values written to the bound property for the two check states. True and false suit a
            // bool property; an enum-backed checkbox can replace them after construction.
            CheckedValue = true;
            UncheckedValue = false;
        }

        public CheckBoxPropertyField(string name, string description, PropertyInfo propertyInfo, IScriptCommand command, object target)
            : this(name, description, propertyInfo, FieldType.CheckBox, true, command, target)
        {
        }

        /// <summary>
        /// Use this constructor when the associated property is bool class.
        /// </summary>
        public CheckBoxPropertyField(string name, string description, PropertyInfo propertyInfo, IScriptCommand command)
            : this(name, description, propertyInfo, FieldType.CheckBox, true, command, command)
        {
        }


        #endregion

        #region Public Properties

        public object CheckedValue { get; set; }
        public object UncheckedValue { get; set; }
        #endregion
    }

    /// <summary>
    /// CheckBox with associated enum couple (CheckedValue and UncheckedValue could be uint)
    /// </summary>
    public class CheckBoxWithEnumPropertyField : CheckBoxPropertyField
    {
        /// <summary>
        /// Starts as an empty dictionary, so it is never null unless null is assigned to it.
        /// </summary>
        private Dictionary<string, object> _possibleValues = new Dictionary<string, object>();

        public CheckBoxWithEnumPropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, bool enable, IScriptCommand command, Object target)
            : base(name, description, propertyInfo, fieldType, enable, command, target)
        {
            
        }

        #region Public Properties

        public Dictionary<string, object> PossibleValues
        {
            get { return _possibleValues; }
            set
            {
                // There is no equality check, so assigning the same dictionary again still raises
                // "PossibleValues".
                _possibleValues = value;
                OnValueListUpdated("PossibleValues");
            }
        }
        #endregion
    }

    /// <summary>
    /// Long range field that also has a second bound property for choosing its unit, with
    /// PossibleUnitValues as that property's choices.
    /// </summary>
    public class LongNumericUpDownUnitField : PropertyField
    {
        private long _maxValue;

        private long _minValue;
        private long _step;
        private string _unit;

        public LongNumericUpDownUnitField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, long minValue, long maxValue, IScriptCommand command)
            : base(name, description, propertyInfo, fieldType, command)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Step = 1;
        }

        public LongNumericUpDownUnitField(string name, string description, PropertyInfo propertyInfo, PropertyInfo unitPropertyInfo, FieldType fieldType, long minValue, long maxValue, IScriptCommand command, Object target)
            : this(name, description, propertyInfo, fieldType, minValue, maxValue, command)
        {
            // Reflection handle for the unit property, read against the same PropertyObject as the
            // value. It is null when the constructor without a unit is used.
            UnitPropertyInfo = unitPropertyInfo;
            PropertyObject = target;
        }

        public PropertyInfo UnitPropertyInfo { get; private set; }

        public long MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value)
                {
                    return;
                }
                _minValue = value;
                OnValueListUpdated("MinValue");
            }
        }

        public long MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value)
                {
                    return;
                }
                _maxValue = value;
                OnValueListUpdated("MaxValue");
            }
        }

        public long Step
        {
            get { return _step; }
            set
            {
                if (_step == value)
                {
                    return;
                }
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
                {
                    return;
                }
                _unit = value;
                OnValueListUpdated("Unit");
            }
        }

        /// <summary>
        /// Starts null. Only the setter fills it.
        /// </summary>
        private Dictionary<string, object> _possibleUnitValues ;

        public Dictionary<string, object> PossibleUnitValues
        {
            get { return _possibleUnitValues; }
            set
            {
                // Compares dictionary references, so adding entries to the current dictionary
                // raises no event.
                if (_possibleUnitValues == value)
                {
                    return;
                }
                _possibleUnitValues = value;
                OnValueListUpdated("PossibleUnitValues");
            }
        }
    }

    public class LongNumericUpDownField : PropertyField
    {
        private long _maxValue;

        private long _minValue;
        private long _step;
        private string _unit;

        public LongNumericUpDownField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, long minValue, long maxValue, IScriptCommand command)
            : base(name, description, propertyInfo, fieldType, command)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            // Default step. Changing MinValue or MaxValue later does not adjust it.
            Step = 1L;
        }

        public LongNumericUpDownField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, long minValue, long maxValue, IScriptCommand command, Object target)
            : this(name, description, propertyInfo, fieldType, minValue, maxValue, command)
        {
            PropertyObject = target;
        }

        public long MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value)
                {
                    return;
                }
                _minValue = value;
                OnValueListUpdated("MinValue");
            }
        }

        public long MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value)
                {
                    return;
                }
                _maxValue = value;
                OnValueListUpdated("MaxValue");
            }
        }

        public long Step
        {
            get { return _step; }
            set
            {
                if (_step == value)
                {
                    return;
                }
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
                {
                    return;
                }
                _unit = value;
                OnValueListUpdated("Unit");
            }
        }
    }

    public class DoubleNumericUpDownField : PropertyField
    {
        #region Constants

        /// <summary>
        /// Tolerance under which two doubles count as equal. For example, changing MinValue from 0
        /// to 0.00005 differs by less than 0.0001, so the value stays 0 and no event is raised.
        /// </summary>
        const double Epsilon = 0.0001;

        #endregion // Constants

        #region Fields
        private double _maxValue;
        private double _minValue;
        private int _nbDecimalDigits;
        private double _step;
        private string _unit;
        #endregion
        
        #region CTor

        public DoubleNumericUpDownField(string name,
                                        string description,
                                        PropertyInfo propertyInfo,
                                        FieldType fieldType,
                                        double minValue,
                                        double maxValue,
                                        int nbDigits,
                                        IScriptCommand command)
            : base(name, description, propertyInfo, fieldType, command)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            // The backing field starts at 0, so this always stores 1 and raises "Step".
            Step = 1;
            NbDecimalDigits = nbDigits;

        }

        public DoubleNumericUpDownField(string name,
                                        string description,
                                        PropertyInfo propertyInfo,
                                        FieldType fieldType,
                                        double minValue,
                                        double maxValue,
                                        int nbDigits,
                                        IScriptCommand command,
                                        Object target)
            : this(name, description, propertyInfo, fieldType, minValue, maxValue, nbDigits, command)
        {
            PropertyObject = target;
        }

        #endregion // CTor

        #region Public Properties
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                // Tolerance comparison. A minValue within 0.0001 of zero passed to the constructor
                // is therefore dropped and stays 0.
                if (Math.Abs(_minValue - value) < Epsilon)
                {
                    return;
                }
                _minValue = value;
                OnValueListUpdated("MinValue");
            }
        }

        public int NbDecimalDigits
        {
            get { return _nbDecimalDigits; }
            set
            {
                if (_nbDecimalDigits == value)
                {
                    return;
                }
                _nbDecimalDigits = value;
                // Listeners receive the name "NbDecimalDigit", without the trailing s.
                OnValueListUpdated("NbDecimalDigit");
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (Math.Abs(_maxValue - value) < Epsilon)
                {
                    return;
                }
                _maxValue = value;
                OnValueListUpdated("MaxValue");
            }
        }

        public double Step
        {
            get { return _step; }
            set
            {
                // A Step below 0.0001 cannot be set from the initial zero, and a change from 1 to
                // 1.00005 is ignored.
                if (Math.Abs(_step - value) < Epsilon)
                {
                    return;
                }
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
                {
                    return;
                }
                _unit = value;
                OnValueListUpdated("Unit");
            }
        }
        #endregion Public Properties
    }

    public class ImagePropertyField : PropertyField
    {
        public ImagePropertyField(string name, string description, PropertyInfo propertyInfo, FieldType fieldType, IScriptCommand command, ImageType imageType)
            : base(name, description, propertyInfo, fieldType, command)
        {
            // Stored as given; the property stays publicly settable afterwards.
            ImageTypeSelected = imageType;
        }

        public ImageType ImageTypeSelected { get; set; }
    }
}
