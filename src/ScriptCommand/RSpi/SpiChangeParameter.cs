/*
 * Configures a single SPI setting, chosen from ESpiParameter, and sends it to the coupler. Clock
 * polarity, clock phase and bit order carry an on/off value in BoolValue, while timeouts and clock
 * frequency carry a number in NumValue. GetProperties creates a combo box, a numeric field and a
 * radio field. UpdateNumValueBoundariesAndUnit then shows whichever value field fits the chosen
 * type and sets its range, unit and labels. The _canUpdate flag decides whether a type change also
 * resets NumValue to that type's default. InParameter renders the setting as text, and
 * ExecuteNative passes it to ChangeParameters.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;

#endregion

namespace LanraRa.ScriptCommand.RSpi
{
    public class SpiChangeParameter : CAbstractCommand
    {
        readonly string[] _arborescence = new[] { "SPI", "Configure" };

        private ESpiParameter _parameterType = ESpiParameter.ParameterLSBFIRST;
        /// <summary>
        /// The starting value before any type-specific default has been applied.
        /// </summary>
        private int _numValue = 7;
        private bool _boolValue;
        /// <summary>
        /// False until GetProperties has finished building the fields, so no type-specific default
        /// overwrites NumValue before then.
        /// </summary>
        private bool _canUpdate;

        /// <summary>
        /// Both fields are created together in GetProperties, so a non-null _numValueField means
        /// _radioButtonField is set as well.
        /// </summary>
        private NumericUpDownField _numValueField;
        private RadioButtonPropertyField _radioButtonField;

        public SpiChangeParameter()
        {
            _canUpdate = false;
        }


        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "SPI".Trim() + ":Configure";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string strInParams;


                switch (_parameterType)
                {
                    case ESpiParameter.ParameterLSBFIRST:
                        strInParams = SpiParameter.Name(_parameterType) + ": ";
                        // With _boolValue true this gives the parameter's display name followed by
                        // ": the byte are transmitted LSB first".
                        strInParams += (_boolValue) ? "the byte are transmitted LSB first" : "the byte are transmitted MSB first";
                        break;
                    case ESpiParameter.ParameterRECEPTIONTIMEOUT:
                    case ESpiParameter.ParameterTRANSMISSIONTIMEOUT:

                        // Uses the enum's own ToString rather than SpiParameter.Name, and N0 with
                        // the invariant culture adds thousands separators, so 2000 renders as
                        // "2,000" followed by the millisecond unit text.
                        strInParams = _parameterType + ": " + _numValue.ToString("N0", CultureInfo.InvariantCulture)+ CMeasureUnitValues.Millisecond;
                        break;

                    case ESpiParameter.ParameterCLOCKPOLARITY:
                        strInParams = SpiParameter.Name(_parameterType) + ": ";
                        strInParams += (_boolValue) ? "the clock will be high in idle state" : "the clock will be low in idle state";
                        break;
                    case ESpiParameter.ParameterCLOCKPHASE:
                        strInParams = SpiParameter.Name(_parameterType) + ": ";
                        strInParams += (_boolValue) ? "the bit will be sampled on the second clock edge" : "the bit will be sampled on the first clock edge";

                        break;
                    case ESpiParameter.ParameterCLOCKFREQUENCY:
                        strInParams = _parameterType + ": " + _numValue.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Hertz;
                        break;

                    default:
                        // Any other parameter type shows the raw enum name and the numeric value,
                        // for example "X - Parameter: 7".
                        strInParams = _parameterType + " - Parameter: " + _numValue.ToString("N0", CultureInfo.InvariantCulture);
                        break;
                }




                return strInParams;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string strOutParams = string.Empty;


                return strOutParams;
            }
        }

        /// <summary>
        /// Parameter type.
        /// </summary>
        [XmlElement]
        public ESpiParameter ParameterType
        {
            get
            {
                return _parameterType;
            }
            set
            {
                if (!_parameterType.Equals(value))
                {
                    _parameterType = value;
                    // Runs before the notification, so once the fields exist a type change can
                    // already have reset NumValue, through its setter, to the new type's default.
                    UpdateNumValueBoundariesAndUnit();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Configuration value.
        /// </summary>
        [XmlElement]
        public int NumValue
        {
            get
            {
                return _numValue;
            }

            set
            {
                if (_numValue != value)
                {
                    _numValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Configuration value is a bool
        /// </summary>
        [XmlElement]
        public bool BoolValue
        {
            get
            {
                return _boolValue;
            }

            set
            {
                if (_boolValue != value)
                {
                    _boolValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The command keeps its current NumValue while the fields are built. Only later type
            // changes apply the defaults.
            _canUpdate = false;
            var properties = new List<PropertyField>();
            var dropDownPlayModes = new ComboBoxPropertyField("Parameter Type", SpiParameter.Name(ParameterType),
               PropertyHelper<SpiChangeParameter>.GetProperty(t => t.ParameterType),
               this)
            {
                PossibleValues = new Dictionary<string, object>()
            };

            foreach (ESpiParameter enumAction in SpiParameter.GetAllESpiParameter())
            {
                // Keyed by display name, so when two enum values share a name only the first one
                // is offered.
                if (!dropDownPlayModes.PossibleValues.ContainsKey(SpiParameter.Name(enumAction)))
                {
                    dropDownPlayModes.PossibleValues.Add(SpiParameter.Name(enumAction), enumAction);
                }
            }
            // Preselects the current type only when its display name was added to the list above.
            if (dropDownPlayModes.PossibleValues.ContainsKey(SpiParameter.Name(ParameterType)))
            {
                dropDownPlayModes.DefaultValue = SpiParameter.Name(ParameterType);
            }
            _numValueField =
                new NumericUpDownField("Parameter Value", "Parameter value.", PropertyHelper<SpiChangeParameter>.GetProperty(t => t.NumValue),
                    FieldType.NumericUpDown, 0, 1000, this);
            _radioButtonField =
                new RadioButtonPropertyField("Parameter Value", "", PropertyHelper<SpiChangeParameter>.GetProperty(t => t.BoolValue), true, this){ValueMapping = new Dictionary<string, object>()};

            _radioButtonField.ValueMapping["On"] = true;
            _radioButtonField.ValueMapping["Off"] = false;
            properties.Add(dropDownPlayModes);
            properties.Add(_numValueField);
            properties.Add(_radioButtonField);
            // Applied while _canUpdate is still false, so a loaded command keeps its saved
            // NumValue instead of being reset to a default.
            UpdateNumValueBoundariesAndUnit();
            _canUpdate = true;
            return properties;
        }

        /// <summary>
        /// Returns early until GetProperties has created the fields, which also makes every
        /// ParameterType assignment made before then, including the one in CloneWithSameArgs, leave
        /// the value alone.
        /// </summary>
        private void UpdateNumValueBoundariesAndUnit()
        {
            if (_numValueField == null) return;
            // Each call first shows the numeric field with no unit, then the boolean cases swap it
            // for the radio field.
            _numValueField.Visible = true;
            _radioButtonField.Visible = false;
            _numValueField.Unit = "";
            switch (ParameterType)
            {
                case ESpiParameter.ParameterLSBFIRST://LSB or MSB

                    _numValueField.Visible = false;
                    _radioButtonField.Visible = true;
                    // The mapping is rebuilt from scratch, and ValueMappingChange is called
                    // afterwards so the field picks up the new labels.
                    _radioButtonField.ValueMapping.Clear();

                    _radioButtonField.ValueMapping["LSB first"] = true;
                    _radioButtonField.ValueMapping["MSB first"] = false;
                    _radioButtonField.ValueMappingChange();

                    _radioButtonField.Description = "The byte are transmitted MSB first or the byte are transmitted LSB first";
                    break;

                case ESpiParameter.ParameterRECEPTIONTIMEOUT:

                    _numValueField.Unit = "ms";
                    _numValueField.MinValue = 1;
                    _numValueField.MaxValue = Int32.MaxValue;
                    // Resets to 2000 ms only after the fields are built, that is, when the user
                    // changes the type.
                    if (_canUpdate) NumValue = 2000;
                    _numValueField.Description = "the new value of the reception timeout (in ms).";
                    break;
                case ESpiParameter.ParameterTRANSMISSIONTIMEOUT:

                    _numValueField.Unit = "ms";
                    _numValueField.MinValue = 1;
                    _numValueField.MaxValue = Int32.MaxValue;
                    if (_canUpdate) NumValue = 2000;
                    _numValueField.Description = "the new value of the transmission timeout (in ms).";
                    break;
                case ESpiParameter.ParameterCLOCKPOLARITY:


                    _numValueField.Visible = false;
                    _radioButtonField.Visible = true;
                    _radioButtonField.ValueMapping.Clear();

                    _radioButtonField.ValueMapping["High"] = true;
                    _radioButtonField.ValueMapping["Low"] = false;
                    _radioButtonField.ValueMappingChange();

                    _radioButtonField.Description = "The value indicates the polarity of the signal SCLK ";

                    break;
                case ESpiParameter.ParameterCLOCKPHASE:

                    _numValueField.Visible = false;
                    _radioButtonField.Visible = true;
                    _radioButtonField.ValueMapping.Clear();

                    _radioButtonField.ValueMapping["Second clock edge"] = true;
                    _radioButtonField.ValueMapping["First clock edge"] = false;
                    _radioButtonField.ValueMappingChange();

                    _radioButtonField.Description = "Thevalue indicates on which clock edge the bit will be sampled";

                    break;
                case ESpiParameter.ParameterCLOCKFREQUENCY:

                    _numValueField.Unit = "Hz";
                    // Allowed range is 1,000,000 to 20,000,000 Hz, and a type change after the
                    // fields exist sets 10,000,000 Hz.
                    _numValueField.MaxValue = 20000000;
                    _numValueField.MinValue = 1000000;
                    if (_canUpdate) NumValue = 10000000;
                    _numValueField.Description = "Defines the frequency of the signal SCLK (from 1000 000 to 20 000 000 Hz)";
                    break;
                default:
                    // No default is applied here, so NumValue keeps whatever it held under the
                    // previous type.
                    _numValueField.MinValue = 0;
                    _numValueField.MaxValue = Int32.MaxValue;
                    break;
            }

            // Both fields are refreshed, because either one may have changed visibility.
            _numValueField.OnRaisePropertyChanged();
            _radioButtonField.OnRaisePropertyChanged();
        }


        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler) return false;
            MPSDK.Protocol.IRSpi protocolOjbect = coupler.GetProtocolInterface(EProtocolInterface.ProtocolSpi) as MPSDK.Protocol.IRSpi;
            if (protocolOjbect == null) return false;
            return true;
        }
        public override string ToolTipText
        {
            get
            {
                return "Configure SPI channel";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "This function allows to change some parameters of the SPI management.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Object initializers assign in the order written, so NumValue is set after
            // ParameterType; on a new instance the type change leaves NumValue alone in any case,
            // since that instance has no fields yet.
            var command = new SpiChangeParameter
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                ParameterType = _parameterType,
                NumValue = _numValue,
                BoolValue = _boolValue
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            MPSDK.Protocol.IRSpi feliCaCoupler = (MPSDK.Protocol.IRSpi)coupler.GetProtocolInterface(EProtocolInterface.ProtocolSpi);

            switch (_parameterType)
            {
                case ESpiParameter.ParameterLSBFIRST:
                case ESpiParameter.ParameterCLOCKPOLARITY:
                case ESpiParameter.ParameterCLOCKPHASE:

                    // The boolean is sent as 1 for true and 0 for false, always with 0 as the
                    // third argument.
                    feliCaCoupler.ChangeParameters(_parameterType,(_boolValue)?1:0, 0);
                    break;

                case ESpiParameter.ParameterRECEPTIONTIMEOUT:
                case ESpiParameter.ParameterTRANSMISSIONTIMEOUT:

                case ESpiParameter.ParameterCLOCKFREQUENCY:

                    // Timeouts and clock frequency send NumValue unchanged. Parameter types that
                    // no case here lists send nothing.
                    feliCaCoupler.ChangeParameters(_parameterType, _numValue, 0);
                    break;
            }

        }
    }
}
