/*
 * Holds an NFC mode, role and transmit data rate for a script command, and offers them as combo
 * boxes limited to what the connected contactless coupler supports. On execution it closes any
 * open simulator and sequence, then sends the configuration through the coupler's NFC protocol
 * interface. Every setter raises the UI description change event only when the value actually
 * changes. After configuring, it writes the chosen mode, type and data rate, plus a zeroed NFC
 * ID2, into the static persistent context so later commands can read them.
 */
using System.Linq;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer.Contactless;
using MPSDK.Protocol.Simulator.Contactless;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_Configure : CAbstractCommand
    {
        /// <summary>
        /// Tree path under which the command is listed; Arborescence returns this array.
        /// </summary>
        private readonly string[] _arborescence = new[] {"NFC", "Configure"};

        /// <summary>
        /// Supplies the list of NFC transmit data rate objects from which DataRate, ClDataRateTx
        /// and the data rate combo box all draw.
        /// </summary>
        private readonly CContactLessEFactory _factory = new CContactLessEFactory();

        private CClDataRateTx _dataRateTx = new CClDataRateTx();

        /// <summary>
        /// These initial values are overwritten by the constructor: Mode moves from active to
        /// passive initiator, which also raises a description change.
        /// </summary>
        private EClNfcComMode _mode = EClNfcComMode.NfcActiveInitiator;

        private EClNfcComType _type = EClNfcComType.Initiator;

        private const string ModeTokenName = "MODE";

        private const string TypeTokenName = "TYPE";
        private const string DataRateTokenName = "DATARATE";

        /// <summary>
        /// Defaults go through the property setters rather than the fields, so the data rate is
        /// resolved to the factory's matching object and not left as the bare new CClDataRateTx.
        /// </summary>
        public CRNFC_Configure()
        {
            Mode = EClNfcComMode.NfcPassiveInitiator;
            Type = EClNfcComType.Initiator;
            DataRate = EClDataRateTx.DataRate106;
        }

        [XmlElement]
        public EClNfcComMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EClNfcComType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EClDataRateTx DataRate
        {
            // Reads through ClDataRateTx, so a null backing field is first replaced by the
            // factory's first entry.
            get { return ClDataRateTx.DataRate; }
            set
            {
                if (ClDataRateTx.DataRate != value)
                {
                    // First throws InvalidOperationException when no factory entry has the
                    // requested rate, so only rates present in ListDataRateTx can be stored.
                    ClDataRateTx = ListDataRateTx.First(t => t.DataRate == value);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public CClDataRateTx[] ListDataRateTx
        {
            get { return _factory.ListEClNfcDataRateTx; }
        }

        [XmlIgnore]
        public virtual EClNfcComType[] ListTypes { get; set; }

        [XmlIgnore]
        public virtual EClNfcComMode[] ListModes { get; set; }

        [XmlElement]
        public CClDataRateTx ClDataRateTx
        {
            get
            {
                // A null field is lazily replaced by the factory's first entry, and the getter
                // itself then raises the description change event.
                if (_dataRateTx == null)
                {
                    _dataRateTx = _factory.ListEClNfcDataRateTx[0];
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
                return _dataRateTx;
            }
            set
            {
                // Assignments are ignored while the field is null; the getter has to fill it
                // first. Assigning the value already held returns without raising the event.
                if (_dataRateTx != null)
                {
                    if (_dataRateTx == value) return;

                    _dataRateTx = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            // Produces "NFC Configure".
            get { return "NFC".Trim() + " Configure"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inParametaString = string.Empty;
                // Formats as role, mode and rate display name, for example "Initiator
                // NfcPassiveInitiator at " followed by the display name of DataRate.
                inParametaString += string.Format("{0} {1} at {2}", _type, _mode.ToString(), DataRate.GetDisplayName());
                return inParametaString;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #region Miscellaneous

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Without a contactless coupler, no editable fields are shown.
            var coupler = CScriptPlugin.Coupler as CouplerContactless;
            if (coupler == null)
                return new List<PropertyField>();

            // Active initiator is offered only when the coupler reports active mode and its name
            // is not "CL3"; otherwise passive initiator is the only choice. The Target role below
            // is gated the same way, on card emulation.
            ListModes = coupler.ActiveModeAvailable && !coupler.Name.Equals("CL3")
                ? new[] {EClNfcComMode.NfcActiveInitiator, EClNfcComMode.NfcPassiveInitiator}
                : new[] {EClNfcComMode.NfcPassiveInitiator};

            ListTypes = coupler.CardEmulationAvailable && !coupler.Name.Equals("CL3")
                ? new[] { EClNfcComType.Initiator, EClNfcComType.Target }
                : new[] { EClNfcComType.Initiator}; 

            // Keys are the enum texts shown to the user, and values are the boxed enums written
            // back through the property that PropertyHelper selects.
            var pfMode = new ComboBoxPropertyField(
                "Mode", 
                "Configure the simulator in Passive or Active mode.",
                PropertyHelper<CRNFC_Configure>.GetProperty(t => t.Mode),
                this)
                {
                    PossibleValues = ListModes.ToDictionary(t => t.ToString(), t => (object) t),
                    DefaultValue = Mode.ToString()
                };

            var pfType = new ComboBoxPropertyField(
                "Type",
                "Configure the simulator as NFC Initiator or Target.",
                PropertyHelper<CRNFC_Configure>.GetProperty(t => t.Type),
                this)
                {
                    PossibleValues = ListTypes.ToDictionary(t => t.ToString(), t => (object) t),
                    DefaultValue = Type.ToString()
                };

            // Keyed by rate display name; a selection writes DataRate, which then looks up the
            // matching CClDataRateTx object.
            var pfDataRate = new ComboBoxPropertyField(
                "Data Rate",
                "Configure the simulator to the correct data rate (NFC-A at 106 kbit/s, NFC-F at 212 and 424 kbit/s).",
                PropertyHelper<CRNFC_Configure>.GetProperty(t => t.DataRate),
                this)
                {
                    PossibleValues = ListDataRateTx
                        .ToDictionary(t => t.DataRate.GetDisplayName(), t => (object) t.DataRate),
                    DefaultValue = DataRate.GetDisplayName()
                };
            return new List<PropertyField> { pfMode, pfType, pfDataRate};
        }

        /// <summary>
        /// Offered only when the coupler returns an NFC protocol interface that implements IRNfc.
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var coupler2 = coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol) as IRNfc;
            return coupler2 != null;
        }

        #endregion

        #region Override CCommand

        public override string ToolTipText
        {
            get { return "Send a command that will configure the tool in a specific NFC Mode"; }
        }

        public override string DescriptionText
        {
            get { return "Send a command that will configure the tool in a specific NFC Mode"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// The new instance first runs its constructor defaults, then the initializer overwrites
        /// them; ClDataRateTx is assigned by reference, so both commands share the same rate
        /// object.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRNFC_Configure
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Mode = _mode,
                Type = _type,
                ClDataRateTx = ClDataRateTx
            };
            return command;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast rather than "as", so an interface that is not IRNfc throws
            // InvalidCastException.
            var NfcContactless = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol);

            // Any open simulator and sequence are closed before configuring, each only when the
            // coupler provides that interface.
            IContactlessSimulator simulatorContactless = (IContactlessSimulator)coupler.GetProtocolInterface(EProtocolInterface.ContactlessSimulator);
            if (null != simulatorContactless)
            {
                simulatorContactless.CloseLastSimulator();
            }
            IContactlessSequencer sequencerContactless = (IContactlessSequencer)coupler.GetProtocolInterface(EProtocolInterface.ContactlessSequencer);
            if (null != sequencerContactless)
            {
                sequencerContactless.CloseLastSequence();
            }

            // Uses the fields directly; _dataRateTx is non-null here because the constructor
            // resolved it through the ClDataRateTx getter.
            NfcContactless.NfcConfigure(_mode, _type, _dataRateTx.DataRate);

            // The Target role sets ForceClType; nothing here clears it for the Initiator role, so
            // it stays set for later commands.
            if (_type == EClNfcComType.Target)
            {
                CPersistentContext.ForceClType = true;
            }

            // Resets the stored NFC ID2 to sixteen hex zeros (eight bytes) and records the
            // configuration in the shared static context.
            CPersistentContext.NativeNfcId2 = "0000000000000000";
            CPersistentContext.NativeNfcConfigureMode = _mode;
            CPersistentContext.NativeNfcConfigureType = _type;
            CPersistentContext.NativeNfcConfigureDataRate = _dataRateTx.DataRate;
        }
        #endregion
    }
}
