/*
 * Configures one card-emulation exchange step: the simulator waits for an expected PCD frame and
 * then answers with a PICC frame. The step's settings live in a wrapped CClExchange action, and
 * the public properties read and write that action. When the frame data or the card type changes,
 * the code recomputes the frame lengths and the CRC shown in the UI. It also decides which UI
 * fields are enabled. GetProperties creates the UI fields and keeps references to them, and until
 * it runs those references are null, so every setter checks them before updating their Enable
 * state. ExecuteNative sends the configured action to the coupler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MPModel.Conversions;
using MPModel.Tools;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Simulator.Contactless.Action;
using MPSDK.SmartCard.P14443_3;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_Exchange : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Path of this command in the command tree, from the sequencer root down to the "Exchange"
        /// entry.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Card Emulation Sequencer", "Add (Action)", "Add Common", "Exchange" };

        /// <summary>
        /// Readonly, so the Exchange setter copies incoming values into this instance instead of
        /// replacing it, which keeps the PropertyChanged subscription made in the constructor.
        /// </summary>
        private readonly CClExchange _exchange;
        private readonly CContactLessEFactory _factory = new CContactLessEFactory();

        private readonly CCrc _crc = new CCrc();

        public CSimCl_Exchange()
        {
            // Binds the action to the plugin's current coupler when one is set, then applies the
            // defaults: Type A framing, CRC added on both sides, empty frames of length zero.
            _exchange = CScriptPlugin.Coupler != null ? new CClExchange(CScriptPlugin.Coupler) : new CClExchange();
            _exchange.PcdCrc = CClExchange.EPcdCrc.Enabled;
            _exchange.PcdFrameExpected = "";
            _exchange.PcdFrameLength = 0;
            _exchange.PcdFrameType = CClExchange.EPcdFrameType.Type_A;
            _exchange.PcdFrameTypeNew = CContactLessEFactory.TYPE_A_SEQUENCER;
            _exchange.PiccCrc = CClExchange.EPiccCrc.Enabled;
            _exchange.PiccFrameLength = 0;
            _exchange.PiccResponse = "";
            // Forwards every change of the action to the base handler, so edits made through the
            // bound UI fields are reported like edits to the command itself.
            _exchange.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlIgnore]
        public ArrayList ListCardType
        {
            // Builds a new ArrayList on each read from the factory's card-type list, so callers
            // cannot alter the factory's collection through it.
            get { return new ArrayList(_factory.ListClCardType); }
        }

        /// <summary>
        /// These field references stay null until GetProperties runs, and each call to
        /// GetProperties replaces them.
        /// </summary>
        private CheckBoxPropertyField _waitForTrigIn;
        private CheckBoxPropertyField _pcdCrc;
        private CheckBoxPropertyField _piccCrc;

        /// <summary>
        /// Both flags start false, so the "Add CRC" check boxes start disabled until a non-empty
        /// frame is entered.
        /// </summary>
        private bool _isEnabledPcdCrc;
        private bool _isEnabledPiccCrc;
        private StringTextBoxPropertyField _crcPicc;
        private StringTextBoxPropertyField _crcPcd;
        private string _crcValuePicc;
        private string _crcValuePcd;

        /// <summary>
        /// Returns early when the value is unchanged, so the check box is not touched needlessly.
        /// If GetProperties has not run yet, only the flag is stored, and the check box reads the
        /// flag later in its initializer.
        /// </summary>
        public bool IsEnabledPcdCrc
        {
            get { return _isEnabledPcdCrc; }
            set
            {
                if (_isEnabledPcdCrc == value)
                {
                    return;
                }

                _isEnabledPcdCrc = value;

                if (_pcdCrc != null)
                {
                    _pcdCrc.Enable = value;
                }
            }
        }

        protected bool IsEnabledPiccCrc
        {
            get { return _isEnabledPiccCrc; }
            set
            {
                if (_isEnabledPiccCrc == value)
                {
                    return;
                }

                _isEnabledPiccCrc = value;

                if (_piccCrc != null)
                {
                    _piccCrc.Enable = value;
                }
            }
        }

        /// <summary>
        /// Maps the check box to the action's enum. The CRC text box is enabled only while the
        /// simulator is not adding the CRC itself.
        /// </summary>
        public bool PcdCrc
        {
            get
            {
                return Exchange.PcdCrc == CClExchange.EPcdCrc.Enabled;
            }
            set
            {
                _exchange.PcdCrc = value ? CClExchange.EPcdCrc.Enabled : CClExchange.EPcdCrc.Disabled;

                if (_crcPcd != null)
                {
                    _crcPcd.Enable = !value;
                }
            }
        }

        public bool PiccCrc
        {
            get
            {
                return Exchange.PiccCrc == CClExchange.EPiccCrc.Enabled;
            }
            set
            {
                _exchange.PiccCrc = value ? CClExchange.EPiccCrc.Enabled : CClExchange.EPiccCrc.Disabled;

                if (_crcPicc != null)
                {
                    _crcPicc.Enable = !value;
                }
            }
        }

        /// <summary>
        /// Hex string of the frame the simulator waits for. Setting it also recomputes the CRC
        /// display, the length and the enable states.
        /// </summary>
        public string PcdFrameExpected
        {
            get { return _exchange.PcdFrameExpected; }
            set
            {
                _exchange.PcdFrameExpected = value;
                CalculatePcdFrameExpected();
            }
        }

        /// <summary>
        /// Recomputes everything derived from the expected PCD frame. The CRC is refreshed first so
        /// the bound CRC field redisplays the new value.
        /// </summary>
        private void CalculatePcdFrameExpected()
        {
            _crcValuePcd = CRCPcd;

            if (_crcPcd != null)
            {
                _crcPcd.OnRaisePropertyChanged();
            }

            if (_exchange.PcdFrameExpected != null)
            {
                // The length is in bytes, so two hex characters make one byte: "26A0" gives 2. An
                // odd count is truncated, so "ABC" gives 1.
                _exchange.PcdFrameLength = _exchange.PcdFrameExpected.Length / 2;
            }
            else
            {
                _exchange.PcdFrameLength = 0;
            }

            // Adding a CRC only makes sense when there is a frame, so the check box is enabled
            // only for a length above zero.
            IsEnabledPcdCrc = _exchange.PcdFrameLength > 0;

            if (_waitForTrigIn != null)
            {
                // Waiting for the trigger is offered only when no PCD frame is expected, that is,
                // when the simulator sends without waiting for the reader.
                _waitForTrigIn.Enable = _exchange.PcdFrameLength == 0;
            }
        }

        public string PiccResponse
        {
            get { return _exchange.PiccResponse; }
            set
            {
                _exchange.PiccResponse = value;
                CalculatePiccResponse();
            }
        }

        /// <summary>
        /// Same derivation as for the PCD frame but on the PICC response: it refreshes the CRC,
        /// sets the byte length (chars / 2) and sets the CRC check box state. It has no link to the
        /// trigger field.
        /// </summary>
        private void CalculatePiccResponse()
        {
            _crcValuePicc = CRCPicc;

            if (_crcPicc != null)
            {
                _crcPicc.OnRaisePropertyChanged();
            }

            if (_exchange.PiccResponse != null)
            {
                _exchange.PiccFrameLength = _exchange.PiccResponse.Length / 2;
            }
            else
            {
                _exchange.PiccFrameLength = 0;
            }

            IsEnabledPiccCrc = _exchange.PiccFrameLength > 0;
        }

        /// <summary>
        /// The card type selects the CRC algorithm, so changing it recomputes both the PCD and the
        /// PICC values.
        /// </summary>
        public CClCardType PcdFrameTypeNew
        {
            get { return _exchange.PcdFrameTypeNew; }
            set
            {
                _exchange.PcdFrameTypeNew = value;
                CalculatePcdFrameExpected();
                CalculatePiccResponse();
            }
        }

        /// <summary>
        /// Property used by the view to get the CRC PICC to add.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CRCPicc
        {
            // The CRC algorithm is chosen from the PCD frame type's card type, not from a separate
            // PICC setting. For example, TYPE_B1 uses getCrcB on the PiccResponse bytes. Card
            // types not listed give an empty string, and any exception from the hex conversion or
            // the CRC computation is traced and also gives an empty string, so the view never
            // receives an exception.
            get
            {
                try
                {
                    string crc;

                    switch (Exchange.PcdFrameTypeNew.CardType)
                    {
                        case EClCardType.TYPE_A:
                            crc = _crc.getCrcA(CHexTools.ConvertHexStringToBytes(PiccResponse));
                            break;
                        case EClCardType.TYPE_B:
                        case EClCardType.TYPE_B1:
                        case EClCardType.TYPE_SRIX4K:
                            crc = _crc.getCrcB(CHexTools.ConvertHexStringToBytes(PiccResponse));
                            break;
                        case EClCardType.FELICA1:
                        case EClCardType.FELICA2:
                        case EClCardType.FELICA3:
                            crc = _crc.getCrcFelica(CHexTools.ConvertHexStringToBytes(PiccResponse));
                            break;
                        default:
                            crc = "";
                            break;
                    }

                    return crc;
                }
                catch (Exception exception)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", exception);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Property used by the view to get the CRC PCD to expect.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CRCPcd
        {
            // Mirrors CRCPicc but computes over PcdFrameExpected, using the same card-type switch
            // and the same empty-string fallback.
            get
            {
                try
                {
                    string crc;

                    switch (Exchange.PcdFrameTypeNew.CardType)
                    {
                        case EClCardType.TYPE_A:
                            crc = _crc.getCrcA(CHexTools.ConvertHexStringToBytes(PcdFrameExpected));
                            break;
                        case EClCardType.TYPE_B:
                        case EClCardType.TYPE_B1:
                        case EClCardType.TYPE_SRIX4K:
                            crc = _crc.getCrcB(CHexTools.ConvertHexStringToBytes(PcdFrameExpected));
                            break;
                        case EClCardType.FELICA1:
                        case EClCardType.FELICA2:
                        case EClCardType.FELICA3:
                            crc = _crc.getCrcFelica(CHexTools.ConvertHexStringToBytes(PcdFrameExpected));
                            break;
                        default:
                            crc = "";
                            break;
                    }

                    return crc;
                }
                catch (Exception exception)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", exception);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Serialized as an element. The setter does nothing when either side is null.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public CClExchange Exchange
        {
            get
            {
                return _exchange;
            }
            set
            {
                if (_exchange != null && value != null)
                {
                    // Values are assigned directly on the action, which skips
                    // CalculatePcdFrameExpected and CalculatePiccResponse. The lengths therefore
                    // come from the incoming object, and the enable flags are not recomputed.
                    _exchange.PcdCrc = value.PcdCrc;
                    _exchange.PcdFrameExpected = value.PcdFrameExpected;
                    _exchange.PcdFrameLength = value.PcdFrameLength;

                    // When the incoming object has no PcdFrameTypeNew, one is looked up from the
                    // integer value of its PcdFrameType enum.
                    if (value.PcdFrameTypeNew == null)
                    {
                        _exchange.PcdFrameTypeNew = _factory.GetClCardTypeReaderSequencer((int)value.PcdFrameType);
                    }
                    else
                    {
                        _exchange.PcdFrameTypeNew = value.PcdFrameTypeNew;

                        // Otherwise the label is replaced by the factory's label for the same
                        // DataCode, when the factory knows that code.
                        if (_factory.GetClCardTypeReaderSequencer(_exchange.PcdFrameTypeNew.DataCode) != null)
                        {
                            _exchange.PcdFrameTypeNew.Label = _factory.GetClCardTypeReaderSequencer(_exchange.PcdFrameTypeNew.DataCode).Label;
                        }
                    }

                    _exchange.PiccCrc = value.PiccCrc;
                    _exchange.PiccFrameLength = value.PiccFrameLength;
                    _exchange.PiccResponse = value.PiccResponse;
                    _exchange.Synchro = value.Synchro;
                    _exchange.PiccWaitTrigger = value.PiccWaitTrigger;
                    // The CRCs are computed only after the card type and both frames have been
                    // copied, because both depend on them.
                    _crcValuePcd = CRCPcd;
                    _crcValuePicc = CRCPicc;

                    if (_crcPcd != null)
                    {
                        _crcPcd.OnRaisePropertyChanged();
                    }

                    if (_crcPicc != null)
                    {
                        _crcPicc.OnRaisePropertyChanged();
                    }
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Exchange"; }
        }

        /// <summary>
        /// Summary text for the command list. With both frames set it gives "PcdFrameExpected: 26 -
        /// PiccResponse: 0400", with only the response "PiccResponse: 0400", and with neither an
        /// empty string.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(_exchange.PcdFrameExpected))
                {
                    result = "PcdFrameExpected: " + _exchange.PcdFrameExpected;
                }

                if (!string.IsNullOrEmpty(_exchange.PiccResponse))
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = "PiccResponse: " + _exchange.PiccResponse;
                    }
                    else
                    {
                        result = result + " - PiccResponse: " + _exchange.PiccResponse;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Available only when the base check finds the native exchange action supported by the
        /// coupler.
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            return Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.NATIVE_SIMULATOR_EXCHANGE);
        }

        public override string ToolTipText
        {
            get { return "Simulator exchange"; }
        }

        public override string DescriptionText
        {
            get { return "Defines an PCD/PICC exchange. The system waits for a frame coming from the PCD and simulates a PICC answer."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Creates a fresh command with the constructor defaults and copies this command's action
        /// into it through Copy.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSimCl_Exchange();
            command.Exchange.Copy(_exchange);

            return command;
        }

        /// <summary>
        /// Builds the UI fields in display order and keeps references to the CRC, check box and
        /// trigger fields so that later setters can switch their Enable state. Without a
        /// contactless coupler, the card-type list is empty and the trigger option defaults to
        /// available.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var values = new Dictionary<string, object>();
            var couplerContactless = CScriptPlugin.Coupler as ICouplerContactless;
            bool trigInAvailable = true;

            if (couplerContactless != null)
            {
                // The card types are keyed by their Label, so ToDictionary throws if two types
                // share a label.
                values = couplerContactless.GetCardEmulationCardType().Cast<CClCardType>().Select(type => type).ToDictionary
                        (
                            t => t.Label,
                            t => (object)t
                        );

                trigInAvailable = couplerContactless.CardEmulationSequencerWaitTrigInAvailable;
            }

            var properties = new List<PropertyField>
            {
                new ComboBoxPropertyField("Card Type",
                                          "Indicates the expected type of frame: ISO 14443 Type A or Type B, FeliCa (NFC-F), ISO 15693 (Vicinity) or NFC Forum Tag Type 1.",
                                          PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.PcdFrameTypeNew), this, this)
                {
                    PossibleValues = values
                },

                new StringTextBoxPropertyField("Expected PCD data",
                                               "Expected PCD frame (hex string format). If this field is left empty, the simulator will send its data without waiting for the PCD.",
                                               PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.PcdFrameExpected),
                                               FieldType.HexaStringTextBox, 131072, 0, this, this)
            };

            // The initial Enable value comes from the current flag, so state set before this call
            // is reflected.
            _pcdCrc = new CheckBoxPropertyField("Add CRC",
                                                "If checked, the simulator will add itself the CRC to the frame. If not, the CRC is expected in the frame.",
                                                PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.PcdCrc), this, this) { Enable = IsEnabledPcdCrc };

            // Shows the read-only computed CRC, at most 4 hex characters, and starts disabled.
            _crcPcd = new StringTextBoxPropertyField("CRC ", "CRC of the frame which will be added by the simulator.",
                                                     PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.CRCPcd),
                                                     FieldType.HexaStringTextBoxNoEye, 4, 0, this, this)
            {
                Enable = false
            };

            properties.Add(_pcdCrc);
            properties.Add(_crcPcd);
            
            // Bound with the Exchange object as the target, so the check box writes Synchro
            // directly on the action.
            properties.Add(new CheckBoxPropertyField("Synchronisation on PCD frame",
                                                     "If checked, the simulator will wait unti it received the exact PCD frame expected. This features is usually used during the first exchange to synchronyze the PCD and the simulator.",
                                                     PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.Exchange.Synchro), this, Exchange));

            properties.Add(new StringTextBoxPropertyField("PICC data to send", 
                                                          "The frame that will be sent by the simulator (hex string format).",
                                                          PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.PiccResponse),
                                                          FieldType.HexaStringTextBox, 131072, 0, this, this));

            _piccCrc = new CheckBoxPropertyField("Add CRC",
                                                 "If checked, the simulator will add itself the CRC to the frame. If not, the CRC is expected in the frame.",
                                                 PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.PiccCrc), this, this) { Enable = IsEnabledPiccCrc };
            properties.Add(_piccCrc);
            
            _crcPicc = new StringTextBoxPropertyField("CRC ", "CRC of the frame which will be added by the simulator.",
                                                      PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.CRCPicc),
                                                      FieldType.HexaStringTextBoxNoEye, 4, 0, this, this) { Enable = false };
            properties.Add(_crcPicc);

            // The trigger field is created only when the coupler supports it. Otherwise no new
            // field is created, and CalculatePcdFrameExpected skips it while the reference is
            // null.
            if (trigInAvailable)
            {
                _waitForTrigIn = new CheckBoxPropertyField("Wait for Trigger IN rising edge",
                                                           "If checked, the simulator will wait for a rising edge on Trigger IN signal before sending the PICC frame.",
                                                           PropertyHelper<CSimCl_Exchange>.GetProperty(t => t.Exchange.PiccWaitTrigger), this, Exchange);
                properties.Add(_waitForTrigIn);
            }

            return properties;
        }

        /// <summary>
        /// Runs the base step first, then sends the exchange action, and marks the result failed
        /// when the send reports failure.
        /// </summary>
        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(_exchange, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
