/*
 * Sends a hex frame through the coupler's LLC interface as a script command, after applying a lock
 * status and delay to a channel, and can check the reply against an expected hex value. Editors
 * bind to the public properties through the fields built by GetProperties, and every setter raises
 * OnUserInterfaceDescriptionChanged so the summary text is rebuilt. Setting StringToSend or
 * ExpectedData also recomputes the matching byte count. Changing Unit moves the delay bounds
 * through UpdateControls, which only acts once GetProperties has created _delayField.
 * ExecuteNative then reads the stored values in a fixed order: Lock, hex conversion, frame fill,
 * SendFrame and the optional comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPModel.Conversions;
using MPSDK.Protocol;
using MPModel.Exceptions;
using MPModel.Enums;


namespace LanraRa.ScriptCommand.RLlc.LLCConcurrentIO
{
    public class CRLlcSendReceive : CAbstractCommand
    {

        #region Fields
        /// <summary>
        /// Menu path under which the command is listed; Arborescence returns this same array
        /// instance.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "Concurrent I/O", "Send Frame" }; 
        /// <summary>
        /// Supplies the list of selectable delay units; Unit falls back to its first entry and
        /// ListUnit exposes the whole list.
        /// </summary>
        readonly CContactEFactory m_factory = new CContactEFactory();


        private EChannelIdentifier _channelIdentifier = EChannelIdentifier.Iso7816;
        private int _delay = 120;
        private int _nbBytesExpected;
        /// <summary>
        /// Starts at 1 to match the default "00" payload, which is one byte.
        /// </summary>
        private int _nbBytesSend = 1;
        private ELockStatus _lockStatus = ELockStatus.Locked;
        private ELlcProtocol _protocol;
        /// <summary>
        /// Kept after GetProperties so that UpdateControls can later change its bounds when the
        /// unit changes.
        /// </summary>
        private NumericUpDownField _delayField;
        private string _expectedData;

        private string _stringToSend = "00";
        /// <summary>
        /// Defaults to cycles, which gives a delay range of 1 to 1310; the default delay of 120
        /// lies inside it.
        /// </summary>
        private CUnit _unit = new CUnit { Unit = EUnit.Cycle };

        #endregion

        #region Xml Elements

        private const int SendFrameMaxByte = 30;

        /// <summary>
        /// Number of byte send
        /// </summary>
        [XmlElement]
        public int NbBytesSend
        {
            get { return _nbBytesSend; }
            set
            {
                // Only the count changes here; StringToSend is left as it is, so the two can
                // differ until StringToSend is set again.
                _nbBytesSend = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// String to send
        /// </summary>
        [XmlElement]
        public string StringToSend
        {
            get { return _stringToSend; }
            set
            {
                _stringToSend = value;
                if (_stringToSend != null)
                {
                    // Two hex characters make one byte, and integer division drops an odd trailing
                    // character: "A1B2C3" gives 3, "ABC" gives 1.
                    _nbBytesSend = _stringToSend.Length / 2;
                }
                else
                {
                    _nbBytesSend = 0;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Number Expected
        /// </summary>
        [XmlElement]
        public int NbBytesExpected
        {
            get { return _nbBytesExpected; }
            set
            {
                _nbBytesExpected = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
    
        /// <summary>
        /// Delay
        /// </summary>
        [XmlElement]
        public int Delay
        {
            get { return _delay; }
            set
            {
                _delay = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public CUnit[] ListUnit
        {
            get
            {
                return m_factory.ListEUnitusTons;
            }
        }

        /// <summary>
        /// Unit
        /// </summary>
        [XmlElement]
        public CUnit Unit
        {
            get
            {
                // Replaces a missing unit, or one with no label, with the factory's first entry,
                // so reading Unit can change _unit.
                if (_unit == null || _unit.Label == null)
                {
                    _unit = m_factory.ListEUnitusTons[0];
                }
                return _unit;
            }
            set
            {
                // Returns early on the same reference, so reassigning the current unit neither
                // moves the delay bounds nor raises the change event.
                if (_unit == value)
                {
                    return;
                }
                _unit = value;
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Minimum delay value
        /// </summary>
        [XmlIgnore]
        public int MinDelay
        {
            get
            {
                // Cycles allow a minimum of 1; every other unit starts at 120.
                return _unit.Unit == EUnit.Cycle ? 1 : 120;
            }
        }

        /// <summary>
        /// Maximum delay value
        /// </summary>
        [XmlIgnore]
        public int MaxDelay
        {
            get
            {
                // Cycles allow a maximum of 1310; every other unit allows up to 1310700.
                return _unit.Unit == EUnit.Cycle ? 1310 : 1310700;
            }
        }

        /// <summary>
        /// Unit as enum value, linked to Unit
        /// </summary>
        public EUnit EnumUnit
        {
            get
            {
                return Unit.Unit;
            }
            set
            {
                // Picks the first listed unit whose enum matches and assigns it through Unit, so
                // the delay bounds follow; First throws if no entry matches.
                Unit = ListUnit.First(t => t.Unit == value);
            }
        }

        /// <summary>
        /// LLC protocol
        /// </summary>
        [XmlElement]
        public ELlcProtocol Protocol
        {
            get { return _protocol; }
            set
            {
                _protocol = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Communication protocol
        /// </summary>
        [XmlElement]
        public EChannelIdentifier ProtocolLocked
        {
            get { return _channelIdentifier; }
            set
            {
                _channelIdentifier = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lock status
        /// </summary>
        [XmlElement]
        public ELockStatus LockStatus
        {
            get { return _lockStatus; }
            set
            {
                _lockStatus = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region CommonOperation

        /// <summary>
        /// Expected data received
        /// </summary>
        [XmlElement]
        public string ExpectedData
        {
            get { return _expectedData; }
            set
            {
                _expectedData = value;
                if (_expectedData != null)
                {
                    // Same rule as StringToSend: "0A0B" gives 2 expected bytes, and null gives 0.
                    _nbBytesExpected = _expectedData.Length/2;
                }
                else
                {
                    _nbBytesExpected = 0;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Default naming
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Produces "LLC:Concurrent I/O Send Frame".
                return "LLC".Trim() + ":" + "Concurrent I/O Send Frame";
            }
        }

        /// <summary>
        /// Parameters inputs
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append("Data: " + StringToSend);
                sb.Append(" Status: " + LockStatus);
                // The delay is shown only when locked: "Data: A1B2 Status: Locked Delay: 120 "
                // followed by the unit label.
                if (LockStatus == ELockStatus.Locked)
                {
                    sb.Append(" Delay: " + Delay + " " + Unit.Label);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Parameters Outputs
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            // The command is offered only when the coupler is present and its LLC interface
            // implements IRLlc.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.Llc) as IRLlc;
            return protocol != null;
        }

        /// <summary>
        /// Tooltip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Send Receive"; }
        }

        /// <summary>
        /// Descriptions
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "With this command you can finely tune the synchronization of emitted characters " +
                        "between ISO and SWP channels. This frame will be sent after the transmission of the next ISO frame.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        /// <summary>
        /// Define the properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each enum name becomes a combo entry whose value is that name parsed back to
            // ELlcProtocol.
            var listProtocol = Enum.GetNames(typeof(ELlcProtocol)).Select(protocol => protocol).ToList();

            var protocolField = new ComboBoxPropertyField("Protocol", "Select the LLC protocol : SHLDC to send/receive IFrame, CLT to send/receive CLT frame," +
                                                                         " RAW to send/receive RAW SWP frame.", PropertyHelper<CRLlcSendReceive>.
                                                                         GetProperty(t => t.Protocol), this)
            {
                PossibleValues = listProtocol.ToDictionary(t => t, t => Enum.Parse(typeof(ELlcProtocol), t)),
                DefaultValue = Protocol.ToString()
            };

            var stringField = new StringTextBoxPropertyField("Data To Send", "Send a raw frame using LLC protocol layer. Write a SHDLC frame into the" +
                                                                            " transmission buffer. The SHDLC driver is in charge of the data flow control" +
                                                                            "\nmanagement. The SWP driver is in charge of the data integrity.",
                    PropertyHelper<CRLlcSendReceive>.GetProperty(t => t.StringToSend),
                    FieldType.HexaStringTextBoxWithByteCount, 60, 0, this);

            // The initial bounds come from the unit selected when the properties are built; later
            // unit changes update them through UpdateControls.
            _delayField = new NumericUpDownField("Delay", "Delay between the next C7 transition and the transmission of the data contains in the IO buffer."
                , PropertyHelper<CRLlcSendReceive>.GetProperty(t => t.Delay), FieldType.NumericUpDown, MinDelay, MaxDelay, this);

            var unitField = new ComboBoxPropertyField("Unit", "The unit chosen for the Delay time.", PropertyHelper<CRLlcSendReceive>.GetProperty(t => t.Unit), this)
            {
                PossibleValues = new Dictionary<string, object>(),
                DefaultValue = Unit.Label
            };

            var expectedStringField = new StringTextBoxPropertyField("Expected Frame", "Optional. Expected received data",
                    PropertyHelper<CRLlcSendReceive>.GetProperty(t => t.ExpectedData), FieldType.HexaStringTextBoxWithByteCount, 60, 0, this);

            // Entries are keyed by label, so two units with the same label would make
            // Dictionary.Add throw.
            foreach (var u in ListUnit)
                unitField.PossibleValues.Add(u.Label, u);

            var listCtrl = new List<PropertyField>
            {
                   protocolField, 
                    stringField, 
                    _delayField,
                    unitField,
                    expectedStringField
            };

            return listCtrl;
        }

        /// <summary>
        /// Update the controls
        /// </summary>
        private void UpdateControls()
        {
            // Before GetProperties has run there is no delay control to update.
            if (_delayField == null)
            {
                return;
            }

            _delayField.MinValue = MinDelay;
            _delayField.MaxValue = MaxDelay;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Initializers run in textual order, so StringToSend and ExpectedData, assigned after
            // the counts, overwrite NbBytesSend and NbBytesExpected with their string lengths
            // divided by 2.
            var command = new CRLlcSendReceive
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                NbBytesExpected = _nbBytesExpected,
                NbBytesSend = _nbBytesSend,
                StringToSend = _stringToSend,
                Protocol = _protocol,
                ProtocolLocked = _channelIdentifier,
                LockStatus = _lockStatus,
                Unit = _unit,
                Delay = _delay,
                ExpectedData = _expectedData
            };

            return command;
        }

        /// <summary>
        /// Executes command
        /// </summary>
        public override void ExecuteNative(MPSDK.ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Uses a direct cast, relying on Exists having confirmed that the LLC interface is an
            // IRLlc.
            var irLlc = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.Llc); 

            // The lock is applied before SendFrame, so this channel, status, delay and unit are
            // already set when the frame is handed over.
            irLlc.Lock(ProtocolLocked, LockStatus, Delay, Unit.Unit);

            var bHexinM = CHexTools.ConvertHexStringToBytes(StringToSend);

            var iFrameSend = new MPSDK.SmartCard.CFrame();
            // Copies NbBytesSend bytes from the converted data into the frame, starting at offset
            // 0.
            iFrameSend.WriteData(0, bHexinM, NbBytesSend);

            string[] data = irLlc.SendFrame(_protocol, iFrameSend);

            // The check runs when a count is set or expected data is given. It compares the
            // integer value of ExpectedData with only the first element of the reply.
            if (NbBytesExpected != 0 || !string.IsNullOrEmpty(ExpectedData))
            {

                // ExpectedData and the reply are both read as hex, so "0A" matches a reply of "0a".
                if (Convert.ToInt32(ExpectedData, 16) != Convert.ToInt32(data[0], 16))
                {
                    // A mismatch fails the command with an LLC status error code.
                    throw new CMPException(EErrorCode.CErrLLC_ErrorInStatus, "", "", null);
                }
            }
        }
    }
}
