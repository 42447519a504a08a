/*
 * Script command for the reader sequencer that wraps a CClRfFieldResetCommand; per its
 * description, it programs an RF field reset with a given off depth (ASK), reset duration and
 * guard time, then sends a hex frame of a given bit length. GetProperties builds nine property
 * fields and keeps references to them, so later changes can push refreshes. Setting Frame stores
 * the hex string, runs the bit-count recalculation and length check, and then refreshes the CRC A,
 * B and FeliCa displays. Toggling automatic bit counting reruns the recalculation. The Error
 * string travels from the length check into the frame field. Execution passes the reset action to
 * the base class and marks the result failed when that call returns false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Tools;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using MPSDK.SmartCard.P14443_3;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_RfResetCommand : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// The single reset action instance, created in the constructor and kept for the command's
        /// lifetime; the ResetCommand setter and cloning copy values into it rather than replacing
        /// it.
        /// </summary>
        private readonly CClRfFieldResetCommand _resetCommand;

        private readonly string[] _arborescence = { "Reader Sequencer", "Add (Action)", "Add Common", "RF Field Reset test" };

        /// <summary>
        /// Stored as an enum and exposed as the bool IsBitsAutoBitsNumber; On makes NbBits follow
        /// the frame length.
        /// </summary>
        private EAutomaticNumberCalculation _isBitsAutoBitsNumber;
        
        /// <summary>
        /// Used by the three CRC getters to compute their display strings from the frame bytes.
        /// </summary>
        private readonly CCrc _crc = new CCrc();             // To determine frame Crc

        private const int MinBitsNumber = 0;
        /// <summary>
        /// 8192 bits equals 2048 hex characters at 4 bits each, matching the frame field's maximum
        /// length and the truncation limit in OnFrameChange.
        /// </summary>
        private const int MaxBitsNumber = 8192;

        public CSeqCl_RfResetCommand()
        {
            // Passes the global coupler to the action when one is set; otherwise uses the
            // parameterless constructor.
            _resetCommand =
                              CScriptPlugin.Coupler != null ? new CClRfFieldResetCommand(CScriptPlugin.Coupler) : new CClRfFieldResetCommand();

            // Starts with an empty frame, zero bits and automatic counting on; these values are
            // assigned before the handler is attached, so they never reach
            // parameter_PropertyChanged.
            _resetCommand.Command = "";
            _resetCommand.NbBits = MinBitsNumber;
            
            _resetCommand.PropertyChanged += parameter_PropertyChanged;
            _isBitsAutoBitsNumber = EAutomaticNumberCalculation.On;
        }

        [XmlElement]
        public CClRfFieldResetCommand ResetCommand
        {
            get { return _resetCommand; }
            // Copies Command, NbBits, Ask, ResetDuration and GuardTime into the existing instance,
            // keeping the subscription; null on either side leaves it unchanged. Command is
            // assigned directly here, not through Frame, so no CRC refresh or bit-count
            // recalculation runs.
            set
            {
                if ((_resetCommand != null) && (value != null))
                {
                    _resetCommand.Command = value.Command;
                    _resetCommand.NbBits = value.NbBits;
                    _resetCommand.Ask = value.Ask;
                    _resetCommand.ResetDuration = value.ResetDuration;
                    _resetCommand.GuardTime = value.GuardTime;
                }
            }
        }

        /// <summary>
        /// References to the fields built by GetProperties, kept so frame and bit-count changes can
        /// refresh them; they stay null until GetProperties runs, hence the null checks before each
        /// use.
        /// </summary>
        private StringTextBoxPropertyField _hexaFrameField;
        private CheckBoxPropertyField _crcField;

        private CheckBoxPropertyField _bitsNumberChkBoxField;
        private NumericUpDownField _bitsNumberField;
        
        private NumericUpDownField _resetDurationField, _guardTimeField, _askField;
        private StringTextBoxPropertyField _crcTypeA;
        private StringTextBoxPropertyField _crcTypeB;

        [XmlIgnore]
        public override string DefaultName { get { return "        RF Field Reset test"; } }
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds two lines: the off depth, reset duration and guard time, each followed by
                // its unit name, then AppendLine breaks before the frame part, for example "Frame
                // = 0102 (16 bits)".
                var inParameterValue = new System.Text.StringBuilder();
                inParameterValue.Append("Field Off depth = ");
                inParameterValue.Append(ResetCommand.Ask);
                inParameterValue.Append(" ");
                inParameterValue.Append(UnitConverter.GetName(EUnit.Millipercent));
                inParameterValue.Append(", ");
                inParameterValue.Append("Reset duration = ");
                inParameterValue.Append(ResetCommand.ResetDuration);
                inParameterValue.Append(" ");
                inParameterValue.Append(UnitConverter.GetName(EUnit.Us));
                inParameterValue.Append(", ");
                inParameterValue.Append("Guard time = ");
                inParameterValue.Append(ResetCommand.GuardTime);
                inParameterValue.Append(" ");
                inParameterValue.AppendLine(UnitConverter.GetName(EUnit.Us));
                inParameterValue.Append("Frame = ");
                inParameterValue.Append(ResetCommand.Command);
                inParameterValue.Append(" (");
                inParameterValue.Append(ResetCommand.NbBits);
                inParameterValue.Append(" bits)");

                return inParameterValue.ToString();
            }
        }

        /// <summary>
        /// Cached CRC strings, reassigned each time Frame is set.
        /// </summary>
        private string _crcB;
        private string _crcA;

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.RfResetCommand);
        }

        public override string ToolTipText { get { return "Generates an accurate RF Field reset."; } }
        public override string DescriptionText
        {
            get
            {
                return "Program a RF Field Reset then send a command following a guard time. " +
                 "This command is dedicated to test the behavior of the card with specific reset conditions:\r\n" +
                 "- RF Field Off depth: ASK value of the reset. \r\n" +
                 "- Reset duration: Duration of the reset in µs, with the best accuracy.\r\n" +
                 "- Guard time: Delay after the RF field is switched on and before the first command is sent, with the best accuracy.";
            }
        }
        public override string[] Arborescence { get { return _arborescence; } }
        private StringTextBoxPropertyField _crcTypeF;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call builds new field objects and replaces the stored references, so only the
            // latest set receives refreshes. The range, step and unit of the three timing fields
            // come from the reset action itself.
            _askField = new NumericUpDownField("RF Field Off depth", // Name
                                                "Program the RF Field Off depth (like the EMVCo's defined Vs,ov Reset). A value of 1000 ‰ means a complete extinction of the RF field power. \r\n"+
                                                "This can be used to verify the RF field off amplitude which generates a reset of the card.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.ResetCommand.Ask), // Reference to entity
                                                FieldType.NumericUpDown,
                                                (int)ResetCommand.MinAsk, (int)ResetCommand.MaxAsk, this, ResetCommand) // Min, max, parent, self
            {
                Step = (int)ResetCommand.StepAsk,
                Unit = UnitConverter.GetName(EUnit.Millipercent)
            };

            _resetDurationField = new NumericUpDownField("Reset duration", // Name
                                                "Program the duration in µs of the RF reset. The minimum value allowed in ISO 14443 is 5000 µs.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.ResetCommand.ResetDuration), // Reference to entity
                                                FieldType.NumericUpDown,
                                                (int)ResetCommand.MinReset, (int)ResetCommand.MaxReset, this, ResetCommand) // Min, max, parent, self
            {
                Step = (int)ResetCommand.StepReset,
                Unit = UnitConverter.GetName(EUnit.Us)
            };

            _guardTimeField = new NumericUpDownField("Guard time", // Name
                                                "Program the delay after the RF field is switched on and before the first command is sent. The minimum value allowed in ISO 14443 is 5000 µs.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.ResetCommand.GuardTime), // Reference to entity
                                                FieldType.NumericUpDown,
                                                (int)ResetCommand.MinGuardTime, (int)ResetCommand.MaxGuardTime, this, ResetCommand) // Min, max, parent, self
            {
                Step = (int)ResetCommand.StepGuardTime,
                Unit = UnitConverter.GetName(EUnit.Us)
            };

            _bitsNumberChkBoxField = new CheckBoxPropertyField("Set bits number automatically", // Name
                                                "Program the number of bits of the frame which will be sent.",   // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t =>t.IsBitsAutoBitsNumber),
                                                this,                                                       // Parent
                                                this);                                                      // Self

            // Editable within 0..8192; while automatic counting is on, recalculation overwrites
            // the value from the frame length.
            _bitsNumberField = new NumericUpDownField("Bits Number", // Name
                                                "Program the number of bits of the frame which will be sent.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.ResetCommand.NbBits), // Reference to entity
                                                FieldType.NumericUpDown,
                                                MinBitsNumber, MaxBitsNumber, this, ResetCommand);               // Min, max, parent, self

            // The frame field accepts up to 2048 characters and starts out showing the current
            // Error text.
            _hexaFrameField = new StringTextBoxPropertyField("Frame", // Name
                                                "Program the frame (hexa string format) which will be sent.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.Frame), // Reference to entity
                                                FieldType.HexaStringTextBox,
                                                2048, 0, this, this)                                            // max, min, parent, self
            {
                Error = Error
            };

            // The three CRC fields are disabled and bound to computed properties, so they only
            // display values derived from Frame.
            _crcTypeA = new StringTextBoxPropertyField("CRC Type A", // Name
                                                "CRC type A.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t=>t.CRCTypeA), // Reference to entity
                                                FieldType.HexaStringTextBoxNoEye,
                                                4, 0, this, this)                                            // max, min, parent, self
            {
                Enable = false
            };

            _crcTypeB = new StringTextBoxPropertyField("CRC Type B", // Name
                                                "CRC type B.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.CRCTypeB), // Reference to entity
                                                FieldType.HexaStringTextBoxNoEye,
                                                4, 0, this, this)                                            // max, min, parent, self
            {
                Enable = false
            };

            _crcTypeF = new StringTextBoxPropertyField("CRC Type FeliCa", // Name
                                                "CRC type FeliCa.", // Description
                                                PropertyHelper<CSeqCl_RfResetCommand>.GetProperty(t => t.CRCTypeF), // Reference to entity
                                                FieldType.HexaStringTextBoxNoEye,
                                                4, 0, this, this)                                            // max, min, parent, self
            {
                Enable = false
            };

            var fields = new List<PropertyField>
                             {
                                 _askField,
                                 _resetDurationField,
                                 _guardTimeField,
                                 _bitsNumberChkBoxField,
                                 _bitsNumberField,
                                 _hexaFrameField,
                                 _crcTypeA,
                                 _crcTypeB,
                                 _crcTypeF
                             };
            return fields;
        }

        private string _crcF;

        [XmlElement]
        public bool IsBitsAutoBitsNumber
        {
            // True only when the stored enum is On.
            get { return _isBitsAutoBitsNumber.Equals(EAutomaticNumberCalculation.On); }
            set
            {
                // Any assignment, including during cloning, reruns the recalculation, which
                // changes NbBits only when the flag is now on.
                _isBitsAutoBitsNumber = (value ? EAutomaticNumberCalculation.On : EAutomaticNumberCalculation.Off);

                OnAutoBitsNumberChanged();
            }
        }
        
        public override IScriptCommand CloneWithSameArgs()
        {
            // The initializer assigns in order: the flag, Error, then Frame through its setter,
            // which runs the length check and CRC refresh on the clone. The stored field
            // references are the source's own objects until the clone's GetProperties builds new
            // ones. ResetCommand.Copy afterwards copies the source's action values into the
            // clone's action.
            var clone = new CSeqCl_RfResetCommand
            {
                IsBitsAutoBitsNumber = IsBitsAutoBitsNumber,
                Error = Error,
                Frame = Frame,
                _crcField = _crcField,
                _hexaFrameField = _hexaFrameField,
                _bitsNumberField = _bitsNumberField,
                _bitsNumberChkBoxField = _bitsNumberChkBoxField,
                _resetDurationField = _resetDurationField,
                _guardTimeField = _guardTimeField,
                _askField = _askField
            };
            clone.ResetCommand.Copy(ResetCommand);

            return clone;
        }

        /// <summary>
        /// Automatic Bits Number Recalculation
        /// </summary>
        /// <returns>global result</returns>
        private bool AutomaticNbBitsRecalculation()
        {
            // Returns false when the frame reaches the bit limit; when automatic counting is off,
            // it changes nothing and returns true.
            var result = true;
            if (IsBitsAutoBitsNumber)
            {
                // Four bits per hex character, so "0102" gives 16 bits.
                var nbBits = ResetCommand.Command.Length*4;
                // At the exact boundary, 2048 characters give 8192 bits, which fails this check
                // yet passes the next one, so NbBits becomes 8192 and the result is false. Longer
                // frames, for example 2050 characters or 8200 bits, leave NbBits unchanged.
                if (nbBits >= MaxBitsNumber)
                {
                    result = false;
                }

                if (nbBits <= MaxBitsNumber)
                {
                    ResetCommand.NbBits = nbBits;
                }
                if (_bitsNumberField != null)
                {
                    // Refreshes the bits-number field even when the value did not change.
                    _bitsNumberField.OnRaisePropertyChanged();
                }
            }
            return result;
        }

        /// <summary>
        /// This method is called when the end-user clicks on the auto numbersBits checkBox.
        /// </summary>
        private void OnAutoBitsNumberChanged()
        {
            AutomaticNbBitsRecalculation();
        }

        /// <summary>
        /// This method is triggered everytime the frame change.
        /// </summary>
        private void OnFrameChange()
        {
        
            // True clears Error; false sets "Limit Reached", and a frame over 2048 characters is
            // cut to 2048 and recounted. For example, 2050 characters give 8200 bits and fail; the
            // frame is truncated to 2048 and recounts to 8192 bits. That second call also returns
            // false, so Error stays set.
            if (AutomaticNbBitsRecalculation())
            {
                Error = null;
            }
            else
            {
                const int maxCharacters = 2048;
                Error = "Limit Reached";
                if (ResetCommand.Command.Length > maxCharacters)
                {
                    ResetCommand.Command = ResetCommand.Command.Substring(0, maxCharacters);
                    AutomaticNbBitsRecalculation();
                }
            }
            // Pushes Error into the frame field and refreshes it, but only once GetProperties has
            // created that field.
            if (_hexaFrameField != null)
            {
                _hexaFrameField.Error = Error;
                _hexaFrameField.OnRaisePropertyChanged();
            }
        }

        /// <summary>
        /// Private, but bound to the frame field through PropertyHelper. The setter order matters:
        /// Command is stored before the CRCs are read, since they convert Frame, and the CRC fields
        /// refresh last, after any truncation in OnFrameChange.
        /// </summary>
        private string Frame
        {
            get { return ResetCommand.Command; }
            set
            {
                ResetCommand.Command = value;

                _crcA = CRCTypeA;
                _crcB = CRCTypeB;
                _crcF = CRCTypeF;

                OnFrameChange();

                if (_crcTypeA != null)
                {
                    _crcTypeA.OnRaisePropertyChanged();
                }
                if (_crcTypeB != null)
                {
                    _crcTypeB.OnRaisePropertyChanged();
                }
                if (_crcTypeF != null)
                {
                    _crcTypeF.OnRaisePropertyChanged();
                }
            }
        }

        private string CRCTypeA
        {
            // Any exception from the hex conversion or the CRC computation is traced and becomes
            // an empty string, so a frame the converter rejects shows a blank CRC instead of
            // throwing out of the getter.
            get
            {
                try
                {
                    var convertStringIntoBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    return _crc.getCrcA(convertStringIntoBytes);
                }
                catch (Exception ex)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", ex);
                    return string.Empty;
                }
            }
        }

        private string CRCTypeB
        {
            // Same handling as CRCTypeA, but computing the type B CRC.
            get
            {   
                try
                {
                    var convertStringIntoBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    return _crc.getCrcB(convertStringIntoBytes);
                }
                catch (Exception ex)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", ex);
                    return string.Empty;
                }
            }
        }
        private string CRCTypeF
        {
            // Same handling as CRCTypeA, but computing the FeliCa CRC.
            get
            {
                try
                {
                    var convertStringIntoBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    return _crc.getCrcFelica(convertStringIntoBytes);
                }
                catch (Exception ex)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", ex);
                    return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Set by OnFrameChange and copied into the frame field; OnFrameChange sets it to null when
        /// the length check passes.
        /// </summary>
        protected string Error { get; set; }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Runs after the base ExecuteNative; a false return from executing the reset action
            // marks the result failed.
            if (!ExecuteNativeCommand(ResetCommand, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
