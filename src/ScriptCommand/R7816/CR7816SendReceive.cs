/*
 * Locks the ISO 7816 low-level channel with the chosen channel, lock status and delay, then sends
 * a hex frame over the ISO 7816 interface and appends the reply, or "No frame received", to
 * Result. Each property setter raises OnUserInterfaceDescriptionChanged so that InParameter can be
 * redrawn. Assigning StringToSend also recomputes the byte count. GetProperties stores the delay
 * field in _numericUpDownField, and UpdateMinMax reads that field when Unit changes, so delay
 * bounds are enforced only after GetProperties has run. Exists checks for both protocol
 * interfaces, because ExecuteNative casts to both of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom;
using MPSDK.Protocol;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816SendReceive : CAbstractCommand
    {
        #region Property
        [XmlElement]
        public int NbBytesSend
        {
            get { return m_nbBytesSend;}
            set
            {
                m_nbBytesSend = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        [XmlElement]
        public string StringToSend
        {
            get { return m_stringToSend; }
            set
            {
                // This writes m_nbBytesSend directly and bypasses the NbBytesSend setter. The
                // count is half the hex length, rounded down: "A1B2C3" gives 3 and "ABC" gives 1.
                // A null string gives 0. Any earlier NbBytesSend value is overwritten.
                m_stringToSend = value;
                if (m_stringToSend != null)
                    m_nbBytesSend = m_stringToSend.Length / 2;
                else
                    m_nbBytesSend = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);   
            }
        }
        [XmlElement]
        public int NbBytesExpected
        {
            get { return m_nbBytesExpected; }
            set
            {
                m_nbBytesExpected = value;
                 OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EChannelIdentifier ProtocolLocked
        {
            get { return m_channelIdentifier; }
            set
            {
                m_channelIdentifier = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public ELockStatus LockStatus
        {
            get { return m_lockStatus; }
            set
            {
                m_lockStatus = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int Delay
        {
            get { return m_delay; }
            set
            {
                m_delay = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

       [XmlElement]
        public CUnit Unit
        {
            get
            {
                // A unit that is null or has no label is replaced by the factory's first unit and
                // stored back, so the getter can change m_unit.
                if ((m_unit == null) ||
                    (m_unit.Label == null))
                    m_unit = m_factory.ListEUnitusTons[0];
                return m_unit;
            }
            set
            {
                m_unit = value;
                // The bounds are updated before the change event, so Delay is already clamped to
                // the new unit when the description refreshes.
                UpdateMinMax();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public CUnit[] ListUnit { get { return m_factory.ListEUnitusTons; } }

        private void UpdateMinMax()
        {
            // The field is null until GetProperties has run. A Unit assigned before then, for
            // example when cloning, leaves Delay unchecked.
            if (_numericUpDownField == null) return;
            // Only these three units change the bounds. Any other unit keeps the previous range,
            // which starts as 0 to 10000.
            switch(Unit.Unit)
            {
                case EUnit.Ns:
                    _numericUpDownField.MaxValue = 1000000000;
                    _numericUpDownField.MinValue = 280;
                    break;
                case EUnit.Us:
                    _numericUpDownField.MaxValue = 1000000;
                    _numericUpDownField.MinValue = 1;
                    break;
                case EUnit.Ms:
                    _numericUpDownField.MaxValue = 1000;
                    _numericUpDownField.MinValue = 1;
                    break;
            }
            // A Delay outside the new range falls back to the minimum. Switching to Ns with Delay
            // 5 gives 280. Switching from Ns with 500 to Ms keeps 500, because it lies within 1 to
            // 1000, but it now means milliseconds.
            if (Delay < _numericUpDownField.MinValue || Delay > _numericUpDownField.MaxValue)
                Delay = _numericUpDownField.MinValue;
        }

        #endregion

        readonly CContactEFactory m_factory = new CContactEFactory();
        readonly string[] m_arborescence = new[] { "ISO7816", "Concurrent I/O", "Send Frame Protocol" };

        EChannelIdentifier m_channelIdentifier = EChannelIdentifier.ByIndex;
        /// <summary>
        /// The default of 280 equals the Ns minimum set in UpdateMinMax.
        /// </summary>
        int m_delay = 280;
        ELockStatus m_lockStatus = ELockStatus.WaitClock;
        int m_nbBytesSend = 1;
        string m_stringToSend = "00";
        CUnit m_unit = new CUnit();
        int m_nbBytesExpected;
      

        #region override
        /// <summary>
        /// Name for the command
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        { get { return "ISO7816" + ":Concurrent I/O Send Frame Protocol"; } }

        /// <summary>
        /// Short string that informs on configured parameters on the command
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("Data:" + StringToSend);
                builder.Append(" Status:" + LockStatus);
                // Delay and its unit only appear in the summary when the lock waits for the clock.
                if(LockStatus == ELockStatus.WaitClock)
                    builder.Append(" Delay:" + Delay + " " + Unit.Label);
                return builder.ToString();
            }
        }
        /// <summary>
        /// String that contains out parameter information
        /// </summary>
        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            // Each call creates a new field and replaces the stored reference. The 0 to 10000
            // range applies until Unit is next assigned, because UpdateMinMax is not called here.
            _numericUpDownField = new NumericUpDownField(
                                        "Delay before data transmission",
                                        "Delay between the next C6 transition and the transmission of the data contained in the IO buffer",
                                        PropertyHelper<CR7816SendReceive>.GetProperty(t => t.Delay),
                                        FieldType.NumericUpDown, 0, 10000, this);

            var unitsField = new ComboBoxPropertyField(
                                 "Unit",
                                 "Sends the unit (microsecond or nanosecond) of the Delay before transmission",
                                 PropertyHelper<CR7816SendReceive>.GetProperty(t => t.Unit),
                                 this);

            // The combo box values are keyed by unit label. ToDictionary throws if two units share
            // a label or a label is null.
            unitsField.PossibleValues = ListUnit.ToList().ToDictionary(t => t.Label, t => (object)t);


            return new List<PropertyField>
                       {
                           new StringTextBoxPropertyField(
                               "Frame",
                               "Hexadecimal data.",
                               PropertyHelper<CR7816SendReceive>.GetProperty(t => t.StringToSend),
                               FieldType.HexaStringTextBoxWithByteCount,
                               this),
                           _numericUpDownField,
                           unitsField
                       };
        }

        private NumericUpDownField _numericUpDownField;

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // Both interfaces are required because ExecuteNative casts to IR7816 and to IR7816Ll
            // without a null check.
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
            var p2 = coupler.GetProtocolInterface(EProtocolInterface.R7816Ll) as IR7816Ll;
            return p1 != null && p2 != null;
        }

        public override string ToolTipText { get { return "Send Receive"; } }

        public override string DescriptionText
        { get { return @"With this command you can finely tune the synchronization of emitted characters between ISO and SWP channels. This frame will be sent after the transmission of the next SWP frame."; } }

        public override string[] Arborescence { get { return m_arborescence; } }

        public override IScriptCommand CloneWithSameArgs()
        {
            // NbBytesSend is assigned before StringToSend, so the clone's byte count is recomputed
            // from the string. Unit is assigned before Delay, so the clone has no field to clamp
            // against and gets the delay exactly as copied.
            CR7816SendReceive cloned = new CR7816SendReceive
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                NbBytesExpected = m_nbBytesExpected,
                NbBytesSend = m_nbBytesSend,
                StringToSend = m_stringToSend,
                LockStatus = m_lockStatus,
                ProtocolLocked = m_channelIdentifier,
                Unit = m_unit,
                Delay = m_delay
            };
            return cloned;
        }

        /// <summary>
        /// <p>Exécute la commande.</p>
        /// </summary>
        public override void ExecuteNative (ICoupler coupler,
                                            ScriptCommandArgs args,
                                            INativeCommandParent parent)
         {
            base.ExecuteNative(coupler, args, parent);
            var r7816 = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
            var r7816LL = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);

            // The lock is configured before SendFrame so that the frame transmission follows the
            // lock status and the delay, given in the selected unit.
            r7816LL.Lock(ProtocolLocked, LockStatus, Delay, Unit.Unit);

            var arrayData = CHexTools.ConvertHexStringToBytes(StringToSend);

            var frameToSend = new CFrame();
            // Only the first NbBytesSend bytes of the converted data are written, starting at
            // offset 0.
            frameToSend.WriteData(0, arrayData, NbBytesSend);
            // NbBytesExpected is not exposed in GetProperties and defaults to 0 unless it was set
            // through XML or cloning.
            CFrame returnedFrame = r7816.SendFrame(frameToSend, NbBytesExpected);

            // A null reply is recorded as text rather than treated as an error, so the command
            // still completes.
            if (returnedFrame != null)
                Result.AppendLine(returnedFrame.ToString("-"));
            else
                Result.AppendLine("No frame received");

        }
        #endregion

    }
}
