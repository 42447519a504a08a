using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.RNFC;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless;
using MPSDK.Protocol.Simulator.Contactless.Action;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    /// <summary>
    /// Configures the simulator in card emulation.
    /// </summary>
    public class CSimCl_RNFC_Configure : CRNFC_Configure
    {
        /// <summary>
        /// Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Configure" };

        #region Methods

        public CSimCl_RNFC_Configure()
        {
            // Type A and Card mode are the only values offered by ListTypes and ListModes, so the
            // defaults are set to those single entries.
            Type = EClNfcComType.TypeA;
            Mode = EClNfcComMode.Card;
        }

        #region Implementation of IScriptCommand
        /// <summary>
        /// List of types managed by this command.
        /// </summary>
        [XmlIgnore]
        public override EClNfcComType[] ListTypes
        {
            get => new[] { EClNfcComType.TypeA };
        }

        /// <summary>
        /// List of modes managed by this command.
        /// </summary>
        [XmlIgnore]
        public override EClNfcComMode[] ListModes
        {
            get => new[] { EClNfcComMode.Card };
        }

        /// <summary>
        /// Default name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get => $"Card Emulation Sequencer".Trim() + ":Configure";

        }

        /// <summary>
        /// Command type.
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get => EScriptCommandType.ScriptContactLessCommand;
        }

        /// <summary>
        /// Tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get => "Configure the simulator in Card emulation (Target emulation)";
        }


        /// <summary>
        /// Description text.
        /// </summary>
        public override string DescriptionText
        {
            get => "Configure the simulator in Card emulation (Target emulation)";
        }


        /// <summary>
        /// Arborescence.
        /// </summary>
        public override string[] Arborescence
        {
            get => _arborescence;
        }


        /// <summary>
        /// Gets all properties of command.
        /// </summary>
        /// <returns>List of properties.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var listOfProperties = new List<PropertyField>
            {
                new ComboBoxPropertyField(
                    "Data Rate",
                    "Select the data rate the lower tester will listen in card emulation.\r\nIf 106 is selected, all data rates will be listened.\r\nIf 212 is selected, only data rate 212 kbit/s will be listened.\r\nIf 424 is selected, only data rate 424 kbit/s will be listened.",
                    this.GetProperty(t => t.DataRate),
                    this)
                {
                    // The choices come from the transmit data-rate list, keyed by display name;
                    // ToDictionary throws if two rates share a display name.
                    PossibleValues = ListDataRateTx.Select(t => t.DataRate).ToDictionary(t => t.GetDisplayName(), t => (object)t),
                    DefaultValue = DataRate,
                },
            };
            return listOfProperties;
        }

        /// <summary>
        /// Does the command implementation exist on specified coupler.
        /// </summary>
        /// <param name="coupler">Coupler with which command will be done.</param>
        /// <returns>True if command is possible.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // Only contactless couplers that report card emulation qualify; other couplers are
            // rejected before any protocol interface is queried.
            if (!(coupler is CouplerContactless couplerContactless) || !couplerContactless.CardEmulationAvailable)
            {
                return false;
            }
            var RFInterface = coupler.GetProtocolInterface(EProtocolInterface.RNFC) as IRNfc;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.ContactLess) as IContactlessSimulator;
            // Both the RNFC interface and the contactless simulator interface are needed; if
            // either is missing, the command is hidden for this coupler.
            return (RFInterface is not null) && (protocol is not null);
        }

        /// <summary>
        /// Clone command.
        /// </summary>
        /// <returns>Cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Mode, type and both data-rate values are copied, so the clone configures the same
            // listening rate as the source.
            var clone = new CSimCl_RNFC_Configure
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Mode = Mode,
                Type = Type,
                DataRate = DataRate,
                ClDataRateTx = ClDataRateTx

            };

            return clone;
        }

        #endregion Implementation of IScriptCommand

        #endregion Methods
    }

    /// <summary>
    /// Class to manage "Open simulator" action.
    /// </summary>
    public class CSimCl_OpenSimulator : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Methods

        #region Implementation of IScriptCommand
        /// <summary>
        /// Default name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Open Card Emulation Sequence"; }
        }

        /// <summary>
        /// Gets a string representing IN argument of action.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get => string.Empty;
        }
        /// <summary>
        /// Does the command implementation exist on specified coupler.
        /// </summary>
        /// <param name="coupler">Coupler to check if command is possible with it.</param>
        /// <returns>True if action is possible.</returns>
        public override bool Exists(ICoupler coupler)
        {
            // The generic check for the Open action must pass first; the coupler-specific rules
            // below can only narrow it further.
            bool bRes = Exists(coupler, ESimAction.Open);

            if (!bRes)
            {
                return false;
            }
            if (coupler == null)
            {
                return false;
            }
            // A DCLB coupler is accepted only as a CSC2 exposing a contactless interface, without
            // the card-emulation flag required of other couplers.
            if (IsDCLB(coupler))
            {
                var csc2 = coupler as MPSDK.Coupler.CSC2;
                return (csc2 is not null) && csc2.GetProtocolInterface(EProtocolInterface.ContactLess) is not null;
            }
            // Any other coupler must be a contactless coupler that reports card emulation as
            // available.
            if (!(coupler is CouplerContactless couplerContactless) || !couplerContactless.CardEmulationAvailable)
            {
                return false;
            }
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.ContactLess) as IContactlessSimulator;
            return protocol is not null;
        }

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get { return "Open simulator"; }
        }


        /// <summary>
        /// Description text.
        /// </summary>
        public override string DescriptionText
        {
            get { return "Open simulator"; }
        }

        /// <summary>
        /// Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Open Card Emulation Sequence" };

        /// <summary>
        /// Arborescence.
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Gets Image index.
        /// </summary>
        [XmlIgnore]
        public override int ImageIndex
        {
            get => 3;
        }

        #endregion Overrides of CScriptCommandBase

        /// <summary>
        /// Clone command.
        /// </summary>
        /// <returns>Cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSimCl_OpenSimulator();
            return clone;
        }

        #endregion Implementation of IScriptCommand

        #region Overrides of CScriptCommandBase
        /// <summary>
        /// Execute the native stuff of script command.
        /// </summary>
        /// <param name="coupler">Coupler with which command must communicate.</param>
        /// <param name="args">Args that can be managed during execution.</param>
        /// <param name="parent">Parent command that asked execution (could be null).</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base execution runs before the simulator is touched, so whatever it sets up is
            // in place when the sequence is opened.
            base.ExecuteNative(coupler, args, parent);

            // The hard cast assumes the contactless interface is a CContactlessSimulator; any
            // other implementation throws InvalidCastException here rather than returning null, so
            // Exists must have already filtered the coupler.
            var simulator = (CContactlessSimulator)coupler.GetProtocolInterface(EProtocolInterface.ContactLess);
            // Any simulator left open by an earlier sequence is closed first, so only one
            // emulation sequence is active at a time and a script can reopen without closing
            // explicitly.
            simulator.CloseLastSimulator();
            // The new id is kept in the persistent context so that later commands in the same run
            // address this sequence rather than a stale one.
            CPersistentContext.NativeSimulatorId = simulator.OpenSimulatorAndChannel();
        }
        #endregion Overrides of CScriptCommandBase

        #endregion Methods
    }

    /// <summary>
    /// Class to manage "Parity Error" action.
    /// </summary>
    public class CSimCl_ParityError : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Members

        /// <summary>
        /// parameter.
        /// </summary>
        private readonly CClParityError m_parityError;

        #endregion Members

        #region Methods

        public CSimCl_ParityError()
        {
            if (CScriptPlugin.Coupler != null)
            {
                // When a coupler is already known, the parameter is built against it; otherwise a
                // coupler-independent parameter is used.
                m_parityError = new CClParityError(CScriptPlugin.Coupler);
            }
            else
            {
                m_parityError = new CClParityError();
            }
            // Edits to the parameter are relayed through the command's change handler so the
            // script view refreshes.
            m_parityError.PropertyChanged += parameter_PropertyChanged;
        }

        #region Properties

        /// <summary>
        /// Gets or sets parity error.
        /// </summary>
        [XmlElement]
        public CClParityError ParityError
        {
            get => m_parityError;

            set
            {
                // The value is copied into the existing parameter instead of replacing it, which
                // keeps the readonly field and its PropertyChanged subscription; a null value
                // leaves the current setting unchanged.
                if ((m_parityError != null) && (value != null))
                {
                    m_parityError.ParameterValue = value.ParameterValue;
                }
            }
        }

        #endregion

        #region Implementation of IScriptCommand

        /// <summary>
        /// Default name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Parity Error"; }
        }


        /// <summary>
        /// Gets a string representing IN argument of action.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Shows the byte number that will carry the parity error, as set in the parameter.
            get { return "Byte Nb: " + m_parityError.ParameterValue; }
        }

        /// <summary>
        /// Gets all properties of command.
        /// </summary>
        /// <returns>List of properties.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var listOfProperties = new List<PropertyField>();

            // The range and step come from the parameter itself, so they follow whatever limits it
            // derives from the coupler.
            listOfProperties.Add(new NumericUpDownField(
                "Parity Error on Byte",
                "Type A only - Defines the number of the byte in which a parity error will be generated in the next frame that will be sent. Only one byte of the frame can be assigned.",
                this.GetProperty(t => t.ParityError.ParameterValue),
                FieldType.NumericUpDown,
                ParityError.Mini,
                ParityError.Maxi,
                this, ParityError) { Step = ParityError.Step });

            return listOfProperties;
        }

        /// <summary>
        /// Does the command implementation exist on specified coupler.
        /// </summary>
        /// <param name="coupler">Coupler to check if command is possible with it.</param>
        /// <returns>True if command exists for specified coupler.</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESimAction.ParityError);
        }

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get { return "Parity Error"; }
        }


        /// <summary>
        /// Description text.
        /// </summary>
        public override string DescriptionText
        {
            get { return "Type A only - Defines the number of the byte in which a parity error will be generated in the next frame that will be sent. Only one byte of the frame can be assigned."; }
        }


        /// <summary>
        /// Arborescence.
        /// </summary>
        private readonly string[] m_arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Type A", "Parity Error" };

        /// <summary>
        /// Arborescence.
        /// </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }
        #endregion Overrides of CScriptCommandBase

        /// <summary>
        /// Clone command.
        /// </summary>
        /// <returns>Cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSimCl_ParityError();
            // The clone gets its own parameter object, and only the values are copied into it, so
            // editing the clone does not change the source.
            clone.ParityError.Copy(ParityError);
            return clone;
        }
        #endregion Implementation of IScriptCommand

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Execute the native stuff of script command.
        /// </summary>
        /// <param name="coupler">Coupler with which command must communicate.</param>
        /// <param name="args">Args that can be managed during execution.</param>
        /// <param name="parent">Parent command that asked execution (could be null).</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from the shared execution marks the command as failed, and the base
            // execution has already run by then.
            if (!ExecuteNative(m_parityError, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion Overrides of CScriptCommandBase

        #endregion Methods
    }


    /// <summary>
    /// Class to manage "Sequence Error" action.
    /// </summary>
    public class CSimCl_SequenceError : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Members

        /// <summary>
        /// Parameter.
        /// </summary>
        private readonly CClSequenceError _sequencerError;

        #endregion Members

        #region Methods

        public CSimCl_SequenceError()
        {
            // Same rule as the other fault commands: a coupler-aware parameter when a coupler is
            // known, a default one otherwise.
            _sequencerError = CScriptPlugin.Coupler != null ? new CClSequenceError(CScriptPlugin.Coupler) : new CClSequenceError();
            _sequencerError.PropertyChanged += parameter_PropertyChanged;
        }


        #region Properties

        /// <summary>
        /// Gets or sets the byte number.
        /// </summary>
        [XmlElement]
        public CClSequenceError ByteNumber
        {
            // All three properties return the same parameter object; each setter copies only its
            // own field, so the three serialized elements together restore one parameter.
            get
            {
                return _sequencerError;
            }

            set
            {
                // Only the byte number is taken from the incoming value; its sequence number and
                // error kind are ignored here.
                if ((_sequencerError != null) && (value != null))
                {
                    _sequencerError.ByteNumber = value.ByteNumber;
                }
            }
        }

        /// <summary>
        /// Gets or sets sequence number.
        /// </summary>
        [XmlElement]
        public CClSequenceError SequenceNumber
        {
            get => _sequencerError;

            set
            {
                // Only the sequence number is taken from the incoming value.
                if ((_sequencerError != null) && (value != null))
                {
                    _sequencerError.SequenceNumber = value.SequenceNumber;
                }
            }
        }

        /// <summary>
        /// Gets or sets sequence error number (C, D, E).
        /// </summary>
        [XmlElement]
        public CClSequenceError SequencerError
        {
            get =>_sequencerError;

            set
            {
                // Only the error kind is taken from the incoming value.
                if ((_sequencerError != null) && (value != null))
                {
                    _sequencerError.SequencerError = value.SequencerError;
                }
            }
        }

        /// <summary>
        /// Every value of the error enumeration is offered, so adding a value to the enumeration
        /// adds it to the combo box.
        /// </summary>
        private readonly List<CClSequenceError.ESequenceError> _possibleValues = Enum.GetValues(typeof(CClSequenceError.ESequenceError)).Cast<CClSequenceError.ESequenceError>()
            .Select(error => error).ToList();

        #endregion

        #region Implementation of IScriptCommand

        /// <summary>
        /// Default name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Sequence Error"; }
        }


        /// <summary>
        /// Gets a string representing IN argument of action.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // All three fields come from the single shared parameter object.
            get { return "Byte Nb: " + _sequencerError.ByteNumber + " - Sequence nb: " + _sequencerError.SequenceNumber + " - Sequence Error: " + _sequencerError.SequencerError; }
        }

        /// <summary>
        /// Gets all properties of command.
        /// </summary>
        /// <returns>List of properties.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var listOfProperties = new List<PropertyField>();

            listOfProperties.Add(new NumericUpDownField(
                "Byte Number", "Defines the number of the byte in which a sequence will be changed. Only one byte of the frame can be assigned.",
                this.GetProperty(t => t.ByteNumber.ByteNumber), FieldType.NumericUpDown, 1, int.MaxValue, this, ByteNumber));

            listOfProperties.Add(new NumericUpDownField(
                "Sequence Number", "Defines the number of the sequence in the byte. This is a number from 1 to 9. 1 indicates the first bit that is sent, 9 indicates the parity bit.",
                this.GetProperty(t => t.SequenceNumber.SequenceNumber), FieldType.NumericUpDown, 1, 9, this, SequenceNumber));

            var comboBoxProperty = new ComboBoxPropertyField(
                "Sequence Error",
                "Defines the sequence to program It can take the following values :\n- 'Sequence error C' that will create a collision\n- 'Sequence error D' that will generate a sequence D\n- 'Sequence error E' that will generate a sequence E",
                this.GetProperty(t => t.SequencerError.SequencerError), this, SequencerError)
            {
                PossibleValues = _possibleValues.ToDictionary(t => t.GetDisplayName(), t => (object)t),
                DefaultValue = SequencerError.SequencerError,
            };
            listOfProperties.Add(comboBoxProperty);

            return listOfProperties;
        }


        /// <summary>
        /// Does the command implementation exist on specified coupler.
        /// </summary>
        /// <param name="coupler">Coupler to check if command is possible with it.</param>
        /// <returns>True if the command exists for specified coupler.</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESimAction.SequenceError);
        }

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get { return "Sequence Error"; }
        }


        /// <summary>
        /// Description text.
        /// </summary>
        public override string DescriptionText
        {
            get { return "Each byte of a PICC frame type A 106 kbits comprised 9 sequences D or E (including the parity bit). This API allows to change one of the sequence by another sequence in the next frame that will be sent. This allows to create a parity error as well as a collision. "; }
        }


        /// <summary>
        /// Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Type A", "Sequence Error" };

        /// <summary>
        /// Arborescence.
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        #endregion Overrides of CScriptCommandBase


        /// <summary>
        /// Clone command.
        /// </summary>
        /// <returns>Cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Each assignment passes the source's shared parameter, and each setter copies one
            // field from it, so the clone ends up with its own object holding all three values.
            var clone = new CSimCl_SequenceError
            {
                SequenceNumber = SequenceNumber,
                SequencerError = SequencerError,
                ByteNumber = ByteNumber
            };
            return clone;
        }
        #endregion Implementation of IScriptCommand

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Execute the native stuff of script command.
        /// </summary>
        /// <param name="coupler">Coupler with which command must communicate.</param>
        /// <param name="args">Args that can be managed.</param>
        /// <param name="parent">Parent command that asked execution (could be null).</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Failure of the shared execution is reported through the result rather than an
            // exception.
            if (!ExecuteNative(_sequencerError, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion OverridesOfCScriptCommandBase

        #endregion Methods
    }



    /// <summary>
    /// Class to manage SOF high time.
    /// </summary>
    public class CSimCl_SOFHigh : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Members

        /// <summary>
        /// Value of delay.
        /// </summary>
        private readonly CClSOFHigh m_delay;

        #endregion Members

        #region Methods

        public CSimCl_SOFHigh()
        {
            // With a known coupler the timing parameter is built against it; otherwise the default
            // constructor is used.
            if (CScriptPlugin.Coupler is not null)
            {
                m_delay = new CClSOFHigh(CScriptPlugin.Coupler);
            }
            else
            {
                m_delay = new CClSOFHigh();
            }
            // Changes to the time are relayed through the command's change handler.
            m_delay.PropertyChanged += parameter_PropertyChanged;
        }

        #region Properties

        /// <summary>
        /// Gets or sets delay.
        /// </summary>
        [XmlElement]
        public CClSOFHigh Delay
        {
            get => m_delay;

            set
            {
                // The time value is copied into the existing object; a null value is ignored and
                // the subscription made in the constructor is kept.
                if (m_delay is not null && value is not null)
                {
                    m_delay.Time = value.Time;
                }
            }
        }

        #endregion

        #region Implementation of IScriptCommand

        /// <summary>
        /// Default name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "SOF High"; }
        }


        /// <summary>
        /// Gets a string representing IN argument of action.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // The time is shown in carrier clock periods, matching the unit used by the editor
            // field.
            get { return "Value: " + m_delay.Time + " clk"; }
        }

        /// <summary>
        /// Gets all properties of command.
        /// </summary>
        /// <returns>List of properties.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var listOfProperties = new List<PropertyField>();
            // The range 0 to 16000 with step 16 gives 1001 settings; for example, 62 steps are 62
            // × 16 = 992 carrier periods.
            var numericUpDown = new NumericUpDownField(
                "Value of SOF high", "Defines the SOF high duration expressed in periods of the carrier. It must be a multiple of 16 periods.",
                this.GetProperty(t => t.Delay.Time),
                FieldType.NumericUpDown,
                0,
                16000,
                this, Delay) { Step = 16, Unit = "clock cycles" };
            listOfProperties.Add(numericUpDown);
            return listOfProperties;
        }

        /// <summary>
        /// Does the command implementation exist on specified coupler.
        /// </summary>
        /// <param name="coupler">Coupler to check if command is possible with it.</param>
        /// <returns>True if command exists for specified coupler.</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESimAction.SofHigh);
        }

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get { return "SOF High"; }
        }


        /// <summary>
        /// Description text.
        /// </summary>
        public override string DescriptionText
        {
            get { return "Type B only - Defines the time between the end of the SOF low and the next phase change indicating the first start bit of the frame."; }
        }


        /// <summary>
        /// Arborescence.
        /// </summary>
        private readonly string[] m_arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "SOF High" };

        /// <summary>
        /// Arborescence.
        /// </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }
        #endregion Overrides of CScriptCommandBase

        /// <summary>
        /// Clone command.
        /// </summary>
        /// <returns>Cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Delay is copied by value through the setter, so the clone does not share the timing
            // object with the source.
            var clone = new CSimCl_SOFHigh
            {
                Delay = Delay
            };
            return clone;
        }
        #endregion Implementation of IScriptCommand

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Execute the native stuff of script command.
        /// </summary>
        /// <param name="coupler">Coupler with which command must communicate.</param>
        /// <param name="args">Args that can be managed.</param>
        /// <param name="parent">Parent command that asked execution (could be null).</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from the shared execution marks the command as failed.
            if (!ExecuteNative(m_delay, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion Overrides of CScriptCommandBase

        #endregion Methods
    }

    /// <summary>
    /// Class to manage SOF low time.
    /// </summary>
    public class CSimCl_SOFLow : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Members

        /// <summary>
        /// Value of delay.
        /// </summary>
        private readonly CClSOFLow m_delay;

        #endregion Members

        #region Methods

        public CSimCl_SOFLow()
        {
            // Same construction rule as SOF high: coupler-aware when a coupler is known, default
            // otherwise.
            if (CScriptPlugin.Coupler is not null)
            {
                m_delay = new CClSOFLow(CScriptPlugin.Coupler);
            }
            else
            {
                m_delay = new CClSOFLow();
            }
            // Changes to the time are relayed through the command's change handler.
            m_delay.PropertyChanged += parameter_PropertyChanged;
        }

        #region Properties

        /// <summary>
        /// Gets or sets delay.
        /// </summary>
        [XmlElement]
        public CClSOFLow Delay
        {
            get => m_delay;

            set
            {
                // Only the time is copied into the existing object; a null value leaves it
                // unchanged.
                if (m_delay is not null && value is not null)
                {
                    m_delay.Time = value.Time;
                }
            }
        }
        #endregion

        #region Implementation of IScriptCommand

        /// <summary>
        /// Default name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "SOF Low"; }
        }

        /// <summary>
        /// Gets a string representing IN argument of action.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get { return "Value: " + m_delay.Time + " clk"; }
        }

        /// <summary>
        /// Gets all properties of command.
        /// </summary>
        /// <returns>List of properties.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var listOfProperties = new List<PropertyField>();
            // Same limits as SOF high: 0 to 16000 carrier periods in steps of 16, so 1000 periods
            // is not reachable but 992 and 1008 are.
            var numericUpDown = new NumericUpDownField(
                "Value of SOF low", "Defines the SOF low duration expressed in periods of the carrier. It must be a multiple of 16 periods.",
                this.GetProperty(t => t.Delay.Time),
                FieldType.NumericUpDown,
                0,
                16000,
                this, Delay) { Step = 16, Unit = "clock cycles" };
            listOfProperties.Add(numericUpDown);
            return listOfProperties;
        }

        /// <summary>
        /// Does the command implementation exist on specified coupler.
        /// </summary>
        /// <param name="coupler">Coupler to check if command is possible with it.</param>
        /// <returns>True if command exists for specified coupler.</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESimAction.SofLow);
        }

        #region Overrides of CScriptCommandBase

        /// <summary>
        /// Tooltip text.
        /// </summary>
        public override string ToolTipText
        {
            get { return "SOF Low"; }
        }


        /// <summary>
        /// Description text.
        /// </summary>
        public override string DescriptionText
        {
            get { return "Type B only - Defines the SOF low duration expressed in periods of the carrier. It must be a multiple of 16 periods."; }
        }


        /// <summary>
        /// Arborescence.
        /// </summary>
        private readonly string[] m_arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "SOF Low" };

        /// <summary>
        /// Arborescence.
        /// </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }
        #endregion Overrides of CScriptCommandBase


        /// <summary>
        /// Clone command.
        /// </summary>
        /// <returns>Cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The setter copies the time into the clone's own object instead of sharing the
            // source's.
            var clone = new CSimCl_SOFLow
            {
                Delay = Delay
            };
            return clone;
        }
        #endregion Implementation of IScriptCommand

        #region Overrides of CScriptCommandBase
        /// <summary>
        /// Execute the native stuff of script command.
        /// </summary>
        /// <param name="coupler">Coupler with which command must communicate.</param>
        /// <param name="args">Args that can be managed.</param>
        /// <param name="parent">Parent command that asked execution (could be null).</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from the shared execution marks the command as failed.
            if (!ExecuteNative(m_delay, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion Overrides of CScriptCommandBase

        #endregion Methods
    }
}
