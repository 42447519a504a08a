/*
 * Builds the script command that sets one I²C setting, chosen by the numeric Value of a
 * CI2cParameterType, and sends it to the coupler's I²C protocol interface. The selected type
 * decides three things: which editor field is shown, the limits, unit and default of the numeric
 * field, and which arguments ExecuteNative passes to ChangeParameters. GetProperties creates the
 * editor fields and keeps them in instance fields, so later ParameterType changes can adjust them
 * through UpdateNumValueBoundariesAndUnit. The _canUpdate flag separates building the fields,
 * which keeps the stored NumValue, from later type changes in the editor, which reset NumValue to
 * that type's default.
 */
namespace LanraRa.ScriptCommand.RI2C
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Serialization;

    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.MPCom.Enumeration;
    using MPSDK.Protocol;

    /// <summary>
    /// Allows to configure I²C parameters
    /// </summary>
    public class CRI2cChangeParameters : CAbstractCommand
    {
        /// <summary>
        /// Fennovel library arborescence
        /// </summary>
        private readonly string[] _arborescence = { "I²C", "Configure" };

        /// <summary>
        /// parameter type
        /// </summary>
        protected CI2cParameterType m_ParameterType = CI2cParameterType.I2cParameterTypeList[0];

        /// <summary>
        /// boolean description
        /// </summary>
        protected bool m_boolValue;

        /// <summary>
        /// parameter value
        /// </summary>
        protected int m_numValue = 7;

        /// <summary>
        /// This flag is false while fields are built, so a shown command keeps its NumValue
        /// instead of taking the per-type defaults.
        /// </summary>
        private bool _canUpdate;
        /// <summary>
        /// Null until GetProperties runs; UpdateNumValueBoundariesAndUnit tests this field and
        /// returns early while it is null.
        /// </summary>
        private NumericUpDownField _numValueField;
        /// <summary>
        /// Set together with _numValueField, so it is non-null whenever _numValueField is.
        /// </summary>
        private RadioButtonPropertyField _radioButtonField;

        /// <summary>
        /// Initializes a new instance of the <see cref="CRI2cChangeParameters"/> class.
        /// </summary>
        public CRI2cChangeParameters()
        {
            // A command that is deserialized or cloned starts with the flag false, so setting
            // ParameterType cannot overwrite NumValue.
            this._canUpdate = false;
        }

        /// <summary>
        /// Command short string identifier
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return CRI2cCommon.InterfaceName.Trim() + ":Configure";
            }
        }

        /// <summary>
        /// Command  general description
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string s;
                // The unit suffix follows the type Value. For example, type 2 with NumValue 2000
                // gives "<type>: 2,000" plus the millisecond unit, because "N0" with the invariant
                // culture adds group separators and no decimals.
                switch (this.m_ParameterType.Value)
                {
                    case 2:
                    case 3:
                        s = this.m_ParameterType + ": " + this.m_numValue.ToString("N0", CultureInfo.InvariantCulture) +
                            LanraRa.Resources.Collections.CMeasureUnitValues.Millisecond;
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        s = this.m_ParameterType + ": " + this.m_numValue.ToString("N0", CultureInfo.InvariantCulture) +
                            LanraRa.Resources.Collections.CMeasureUnitValues.Nanosecond;
                        break;
                    case 1:
                        s = this.m_ParameterType + ": " + this.m_numValue.ToString("N0", CultureInfo.InvariantCulture);
                        break;
                    // Type 11 is a boolean setting, so the text shows BoolValue and ignores
                    // NumValue.
                    case 11:
                        s = this.m_ParameterType + ": " + this.m_boolValue;
                        break;
                    default:
                        s = this.m_ParameterType + " - Parameter: " + this.m_numValue.ToString("N0", CultureInfo.InvariantCulture);
                        break;
                }

                return s;
            }
        }

        /// <summary>
        /// OutParameter is not used by the QuateRel commands
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converter parameter
        /// </summary>
        [XmlElement]
        public CI2cParameterType ParameterType
        {
            get
            {
                return this.m_ParameterType;
            }

            set
            {
                if (this.m_ParameterType == null || !this.m_ParameterType.Equals(value))
                {
                    this.m_ParameterType = value;
                    // Once GetProperties has run, changing the type also resets NumValue to the
                    // new type's default. For example, picking type 5 in the editor sets NumValue
                    // to 500 ns.
                    this.UpdateNumValueBoundariesAndUnit();
                    this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Databits parameter
        /// </summary>
        [XmlElement]
        public int NumValue
        {
            get
            {
                return this.m_numValue;
            }

            set
            {
                // OnUserInterfaceDescriptionChanged is raised only when the value really changes,
                // so setting the same number again does not refresh the UI.
                if (this.m_numValue != value)
                {
                    this.m_numValue = value;
                    this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// boolean description
        /// </summary>
        [XmlElement]
        public bool BoolValue
        {
            get
            {
                return this.m_boolValue;
            }

            set
            {
                if (this.m_boolValue != value)
                {
                    this.m_boolValue = value;
                    this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Collects and returns the properties of this instance.
        /// </summary>
        /// <returns>The properties of this instance.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Defaults are held back while the fields are built, so the current NumValue survives.
            _canUpdate = false;

            var properties = new List<PropertyField>();

            // The combo box description comes from the current type, so ParameterType must be
            // non-null when this runs.
            var parameterType = new ComboBoxPropertyField("Parameter Type", this.ParameterType.Description,
                                                          PropertyHelper<CRI2cChangeParameters>.GetProperty(t => t.ParameterType),
                                                          this);
            if (CI2cParameterType.I2cParameterTypeList != null)
            {
                parameterType.PossibleValues = new Dictionary<string, object>();

                // Each type is added under its ToString text, and that text is what the user sees
                // and picks.
                foreach (CI2cParameterType currentObj in CI2cParameterType.I2cParameterTypeList)
                {
                    if (parameterType.PossibleValues.ContainsKey(currentObj.Value.ToString()) == false)
                    {
                        parameterType.PossibleValues.Add(currentObj.ToString(), currentObj);
                    }
                }
            }
            // The combo box preselects the current type only when its text is one of the keys just
            // added.
            if (parameterType.PossibleValues.ContainsKey(this.ParameterType.ToString()))
            {
                parameterType.DefaultValue = this.ParameterType.ToString();
            }

            // The limits 0 to 1000 are only a starting point; UpdateNumValueBoundariesAndUnit
            // below replaces them with the current type's limits.
            this._numValueField = new NumericUpDownField("Parameter Value", "Parameter value.", PropertyHelper<CRI2cChangeParameters>.GetProperty(t => t.NumValue),
                                FieldType.NumericUpDown, 0, 1000, this);

            // Shares the "Parameter Value" label with the numeric field, because only one of the
            // two is visible for a given type.
            this._radioButtonField = new RadioButtonPropertyField("Parameter Value", "",
                                                                    PropertyHelper<CRI2cChangeParameters>.GetProperty(t => t.BoolValue),
                                                                    true,
                                                                    this) { ValueMapping = new Dictionary<string, object>() };
            _radioButtonField.ValueMapping["On"] = true;
            _radioButtonField.ValueMapping["Off"] = false;
            
            properties.Add(parameterType);
            properties.Add(this._numValueField);
            properties.Add(this._radioButtonField);

            // Runs while _canUpdate is still false, so it sets limits, unit and visibility without
            // replacing the NumValue already stored.
            this.UpdateNumValueBoundariesAndUnit();

            // From here on, a type change in the editor applies the per-type default values.
            this._canUpdate = true;

            return properties;
        }

        private void UpdateNumValueBoundariesAndUnit()
        {
            // Before GetProperties there are no fields to adjust, so a ParameterType set during
            // deserialization or cloning changes nothing else.
            if (this._numValueField == null)
            {
                return;
            }

            // Visibility and unit are reset first, so nothing left over from the previous type
            // remains when the switch sets only some of them.
            this._numValueField.Visible = true;
            this._radioButtonField.Visible = false;
            this._numValueField.Unit = "";

            switch (this.ParameterType.Value)
            {
                // The range 7 to 10 with step 3 leaves only 7 and 10 to choose from, and
                // ExecuteNative turns these two into 0 and 1.
                case 1:
                    this._numValueField.MinValue = 7;
                    this._numValueField.MaxValue = 10;
                    this._numValueField.Step = 3;
                    break;
                case 2:
                case 3:
                    this._numValueField.Unit = "ms";
                    this._numValueField.MinValue = 1;
                    this._numValueField.MaxValue = int.MaxValue;
                    if (_canUpdate) this.NumValue = 2000;
                    break;
                case 4:
                    this._numValueField.Unit = "ns";
                    this._numValueField.MinValue = 0;
                    this._numValueField.MaxValue = 65536;
                    if (_canUpdate) this.NumValue = 240;
                    break;
                case 5:
                    this._numValueField.Unit = "ns";
                    this._numValueField.MinValue = 0;
                    this._numValueField.MaxValue = 65536;
                    if (_canUpdate) this.NumValue = 500;
                    break;
                case 6:
                case 10:
                    this._numValueField.Unit = "ns";
                    this._numValueField.MinValue = 0;
                    this._numValueField.MaxValue = 65536;
                    if (_canUpdate) this.NumValue = 4700;
                    break;
                case 7:
                case 8:
                case 9:
                    this._numValueField.Unit = "ns";
                    this._numValueField.MinValue = 0;
                    this._numValueField.MaxValue = 65536;
                    if (_canUpdate) this.NumValue = 4000;
                    break;
                // Type 11 shows the On/Off radio buttons instead of the numeric field and keeps
                // NumValue as it is.
                case 11:
                    this._numValueField.Visible = false;
                    this._radioButtonField.Visible = true;
                    break;
                // Any type value not listed gets the widest non-negative range, with no unit and
                // no default.
                default:
                    this._numValueField.MinValue = 0;
                    this._numValueField.MaxValue = int.MaxValue;
                    break;
            }

            // Tells the numeric field to refresh, so the editor shows the new limits, unit and
            // visibility.
            this._numValueField.OnRaisePropertyChanged();
        }

        /// <summary>
        /// Returns if the command exists with the coupler
        /// </summary>
        /// <param name="coupler">ICoupler field</param>
        /// <returns>command availability</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // The command is offered only when the coupler exposes the I²C protocol interface,
            // which ExecuteNative then casts directly.
            IRI2c iri2c = coupler.GetProtocolInterface(EProtocolInterface.ProtocolI2c) as IRI2c;

            return !(iri2c == null);
        }

        /// <summary>
        /// MouseOver name on editor
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Configure I²C channel";
            }
        }

        /// <summary>
        /// Long description
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "This function allows to change some parameters of the I²C management.";
            }
        }

        /// <summary>
        /// Nodes to add in treeview
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return this._arborescence;
            }
        }

        /// <summary>
        /// CloneWithSameArgs of the command to make a same command
        /// </summary>
        /// <returns>The cloned command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // ParameterType is set before NumValue. The new instance has no editor fields yet, so
            // the type setter leaves NumValue alone and the copied NumValue is kept.
            var csc = new CRI2cChangeParameters
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,
                ParameterType = this.m_ParameterType,
                NumValue = this.m_numValue,
                BoolValue = this.m_boolValue,
                OpenedFromFile = this.OpenedFromFile
            };

            return csc;
        }

        /// <summary>
        /// Execute the native command
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            IRI2c iri2c = (IRI2c)coupler.GetProtocolInterface(EProtocolInterface.ProtocolI2c);

            // The arguments passed are the type Value, a value, and a third number fixed for each
            // group of types. Any type value not listed here sends nothing.
            switch (this.m_ParameterType.Value)
            {
                case 11:
                    iri2c.ChangeParameters(11, this.m_boolValue ? 1 : 0, 0);
                    break;
                // NumValue 10 is sent as 1 and any other value as 0. For example, 7 sends 0.
                case 1:
                    iri2c.ChangeParameters(1, this.m_numValue == 10 ? 1 : 0, 0);
                    break;
                // Types 2 and 3, shown in milliseconds, pass NumValue unchanged with 2 as the
                // third argument.
                case 2:
                case 3:
                    iri2c.ChangeParameters(this.m_ParameterType.Value, this.m_numValue, 2);
                    break;
                // Types 4 to 10, shown in nanoseconds, pass NumValue unchanged with 4 as the third
                // argument.
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    iri2c.ChangeParameters(this.m_ParameterType.Value, this.m_numValue, 4);
                    break;
            }
        }
    }
}
