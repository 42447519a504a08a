/*
 * Wraps a CClExchangeTypeA106SendBits action as a script command for the card emulation sequencer.
 * It holds the PCD frame to wait for at 106 kbit/s, whether the simulator adds the CRC, and the
 * PICC response with its bit count. The property setters write straight into the wrapped exchange
 * object and also enable or disable the editor fields that GetProperties builds. Until
 * GetProperties has run, those field references are null and the setters only change data.
 * ExecuteNative passes the exchange to the base overload and marks the result failed when that
 * call returns false.
 */
using System;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.PropertyParameters;
using MPModel.Conversions;
using MPModel.Tools;
using MPSDK;
using MPSDK.Protocol.Simulator.Contactless.Scenarii.Action;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using System.Collections.Generic;
using MPSDK.Coupler.CouplerType;
using MPSDK.SmartCard.P14443_3;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class SimClExchangeTypeA106SendBits : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Fields
        /// <summary>
        /// Holds all the command's data; being readonly, it is never replaced, so the Exchange
        /// setter copies values into it instead.
        /// </summary>
        private readonly CClExchangeTypeA106SendBits _exchange = null;
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Action)", "Add Type A", "Wait PCD 106 & send bits" };
        /// <summary>
        /// Stays null until GetProperties runs, and also when the coupler reports no Trigger IN
        /// support, so every use checks for null.
        /// </summary>
        private CheckBoxPropertyField _waitForTrigIn = null;
        private CheckBoxPropertyField _pcdCrc = null;
        /// <summary>
        /// Tracks whether a PCD frame is set; it drives the Enable state of the "Add CRC" check
        /// box.
        /// </summary>
        private bool _isEnabledPcdCrc;
        private StringTextBoxPropertyField _crcPcd = null;
        private readonly CCrc _crc = new CCrc();
        #endregion

        #region Constructor
        public SimClExchangeTypeA106SendBits()
        {
            // Binds the exchange to the plugin's coupler when one is set, otherwise builds it
            // without a coupler.
            _exchange = CScriptPlugin.Coupler != null ? new CClExchangeTypeA106SendBits(CScriptPlugin.Coupler) : new CClExchangeTypeA106SendBits();

            // Defaults: the simulator calculates the CRC, and all frames are empty with zero
            // lengths.
            _exchange.PcdCrc = CClExchangeTypeA106SendBits.EPcdCrc.PcdCalculatedCrc;
            _exchange.PcdFrameExpected = "";
            _exchange.PcdFrameLength = 0;
            _exchange.PiccFrameLength = 0;
            _exchange.PiccResponse = "";

            // Register to change notification
            _exchange.PropertyChanged += parameter_PropertyChanged;
        }
        #endregion

        #region Simulator parameters
        public bool IsEnabledPcdCrc
        {
            get { return _isEnabledPcdCrc; }
            set
            {
                // Returning early on an unchanged value avoids touching the check box field
                // needlessly.
                if (_isEnabledPcdCrc == value) return;
                _isEnabledPcdCrc = value;
                if(_pcdCrc != null) _pcdCrc.Enable = value;
            }
        }

        public bool PcdCrc
        {
            get { return _exchange.PcdCrc == CClExchangeTypeA106SendBits.EPcdCrc.PcdCalculatedCrc; }
            set
            {
                // True maps to PcdCalculatedCrc; the CRC display field is enabled only when the
                // simulator does not add the CRC itself.
                _exchange.PcdCrc = value ? CClExchangeTypeA106SendBits.EPcdCrc.PcdCalculatedCrc : CClExchangeTypeA106SendBits.EPcdCrc.NoPcdCalculatedCrc;
                if (_crcPcd != null) _crcPcd.Enable = !value;
            }
        }

        public string PcdFrameExpected
        {
            get { return _exchange.PcdFrameExpected; }
            set
            {
                _exchange.PcdFrameExpected = value;
                // Each new frame refreshes the CRC display, the byte length and the dependent
                // field states.
                CalculatePcdFrameExpected();
            }
        }

        private void CalculatePcdFrameExpected()
        {
            if (_crcPcd != null) _crcPcd.OnRaisePropertyChanged();

            // The byte length is half the hex string length: "9370" gives 2 and "937" gives 1
            // after integer division; null gives 0.
            _exchange.PcdFrameLength = _exchange.PcdFrameExpected != null ? _exchange.PcdFrameExpected.Length / 2 : 0;

            // The CRC option only makes sense once a PCD frame exists, so an empty frame disables
            // it.
            IsEnabledPcdCrc = _exchange.PcdFrameLength > 0;

            if (_waitForTrigIn != null)
            {
                // Waiting for Trigger IN can be edited only when no PCD frame is expected, that
                // is, when the simulator sends without waiting for the PCD.
                _waitForTrigIn.Enable = _exchange.PcdFrameLength == 0;
            }
        }

        public int PiccResponseLength
        {
            get { return _exchange.PiccFrameLength; }
            set
            {
                // This is a count of bits, not bytes, and it is not checked against the length of
                // PiccResponse.
                _exchange.PiccFrameLength = value;
            }
        }

        public string PiccResponse
        {
            get { return _exchange.PiccResponse; }
            set { _exchange.PiccResponse = value; }

        }

        /// <summary>
        /// Not serialized: the value is recomputed from PcdFrameExpected on each read. A conversion
        /// or CRC failure is traced and yields an empty string.
        /// </summary>
        [XmlIgnore]
        public string CRCPcd
        {
            get
            {
                try
                {
                    string crc = _crc.getCrcA(CHexTools.ConvertHexStringToBytes(PcdFrameExpected));
                    return crc;
                }
                catch (Exception ex)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", ex);
                    return String.Empty;
                }
            }
        }
        #endregion

        #region IscriptCommande implementation

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Exchange"; }
        }

        [XmlElement]
        public CClExchangeTypeA106SendBits Exchange
        {
            get { return _exchange; }
            set
            {
                // A null value is ignored. Copying member by member keeps the same exchange
                // instance, so the PropertyChanged handler attached in the constructor stays
                // attached.
                if (_exchange == null || value == null) return;
                _exchange.PcdCrc = value.PcdCrc;
                _exchange.PcdFrameExpected = value.PcdFrameExpected;
                _exchange.PcdFrameLength = value.PcdFrameLength;
                _exchange.PiccFrameLength = value.PiccFrameLength;
                _exchange.PiccResponse = value.PiccResponse;
                _exchange.Synchro = value.Synchro;
                _exchange.PiccWaitTrigger = value.PiccWaitTrigger;
                // The CRC display is refreshed because PcdFrameExpected may have changed.
                if (_crcPcd != null) _crcPcd.OnRaisePropertyChanged();
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inParam = String.Empty;
                // The summary joins the non-empty parts: with frame "26", response "04" and 4 bits
                // it gives "PcdFrameExpected: 26 - PiccResponse: 04 (4 bits)". With only the
                // response it gives "PiccResponse: 04 (4 bits)". With neither it gives an empty
                // string.
                if (!String.IsNullOrEmpty(_exchange.PcdFrameExpected))
                {
                    inParam = "PcdFrameExpected: " + _exchange.PcdFrameExpected;
                }
                if (!String.IsNullOrEmpty(_exchange.PiccResponse))
                {
                    if (String.IsNullOrEmpty(inParam))
                    {
                        inParam = "PiccResponse: " + _exchange.PiccResponse + " (" + _exchange.PiccFrameLength + " bits)";
                    }
                    else
                    {
                        inParam += " - PiccResponse: " + _exchange.PiccResponse + " (" + _exchange.PiccFrameLength + " bits)";
                    }
                }

                return inParam;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            // Availability is checked against the wait-rate-106 exchange action on the given
            // coupler.
            return base.Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.EContactlessExchangeWaitRate106);
        }

        public override string ToolTipText
        {
            get { return "Simulator exchange PCD A 106 and send bits"; }
        }

        public override string DescriptionText
        {
            get { return "Defines an PCD/PICC exchange with bits control. The system waits for a Type A frame at 106 kbit/s coming from the PCD and simulates a PICC answer with the specified number of bits." + "\r\n" + "This can be used to simulate Mifare ACK/NACK responses."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone starts with the constructor defaults, and its exchange then takes this
            // command's values through Copy.
            var clone = new SimClExchangeTypeA106SendBits();

            // Clone CBaseObject
            clone.Exchange.Copy(_exchange);

            return clone;
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var couplerContactless = CScriptPlugin.Coupler as ICouplerContactless;
            // Without a contactless coupler, Trigger IN is assumed to be available.
            bool isWaitTrigInAvailable = true;
            if (couplerContactless != null)
                isWaitTrigInAvailable = couplerContactless.CardEmulationSequencerWaitTrigInAvailable;

            var properties = new List<PropertyField>
            {
                new StringTextBoxPropertyField(
                    "Expected PCD data",
                    "Expected PCD frame (hex string format). If this field is left empty, the simulator will send its data without waiting for the PCD.",
                    PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.PcdFrameExpected), FieldType.HexaStringTextBox, 0x20000, 0, this, this),
            };

            // The reference is kept so that the IsEnabledPcdCrc setter can toggle this check box
            // later.
            _pcdCrc = new CheckBoxPropertyField(
                    "Add CRC",
                    "If checked, the simulator will add itself the CRC to the frame. If not, the CRC is expected in the frame.",
                    PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.PcdCrc), this, this) { Enable = IsEnabledPcdCrc };

            // The CRC display starts disabled; the PcdCrc setter enables it only when the
            // simulator is not adding the CRC.
            _crcPcd = new StringTextBoxPropertyField(
                    "CRC ",
                    "CRC of the frame which will be added by the simulator.",
                    PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.CRCPcd), FieldType.HexaStringTextBoxNoEye, 4, 0, this, this) { Enable = false };

            properties.Add(_pcdCrc);
            properties.Add(_crcPcd);

            // This check box is bound to the Exchange object directly instead of to a property of
            // this command.
            properties.Add(new CheckBoxPropertyField(
                "Synchronisation on PCD frame",
                "If checked, the simulator will wait unti it received the exact PCD frame expected. This features is usually used during the first exchange to synchronyze the PCD and the simulator.",
                PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.Exchange.Synchro), this, Exchange));
            properties.Add(new StringTextBoxPropertyField(
                    "PICC data to send",
                    "The frame that will be sent by the simulator (hex string format).",
                    PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.PiccResponse), FieldType.HexaStringTextBox, 0x20000, 0, this, this));
            properties.Add(new NumericUpDownField(
                    "Number of bits",
                    "Defines the number of bits of the response which will be sent.",
                    PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.PiccResponseLength), FieldType.NumericUpDown, 0, 0x100000, this, this));
            // When Trigger IN is unsupported, no field is added, and _waitForTrigIn keeps any
            // reference from an earlier call.
            if (isWaitTrigInAvailable)
            {
                _waitForTrigIn = new CheckBoxPropertyField(
                    "Wait for Trigger IN rising edge",
                    "If checked, the simulator will wait for a rising edge on Trigger IN signal before sending the PICC frame.",
                    PropertyHelper<SimClExchangeTypeA106SendBits>.GetProperty(t => t.Exchange.PiccWaitTrigger), this, Exchange);

                properties.Add(_waitForTrigIn);
            }
            return properties;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs first; the exchange is then executed through the base overload,
            // and a false result marks this command as failed.
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(_exchange, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
