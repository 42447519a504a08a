/*
 * Configures one contactless exchange action for a reader sequence: a hexadecimal frame, the
 * number of bits to send, whether the reader adds a CRC, and whether it waits for the card's
 * answer or expects silence for a delay. The action object is created once and kept for the whole
 * life of the command. Assigning the frame sets off a chain of updates. The CRC A, B and FeliCa
 * values are refreshed, the bit count is worked out again when automatic mode is on, and an
 * over-long frame is cut back and flagged with an error. The property fields built by
 * GetProperties are stored so later setters can enable them, refresh them or push errors into
 * them. Execution passes the action to the shared base command logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MPModel.Conversions;
using MPModel.Tools;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using MPSDK.SmartCard.P14443_3;
using System.Xml.Serialization;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_Exchange : CSeqCl_CommandBase,
                                   IScriptCommand,
                                   IScriptSequence

    {
        #region constantes

        private const int MinBitsNumber = 0;

        #endregion

        #region ATTRIBUTES

        /// <summary>
        /// Readonly; the Exchange setter copies values into this instance, so it and its
        /// PropertyChanged subscription stay in place.
        /// </summary>
        private readonly CClExchange _exchange;
        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Common", "Exchange" };
        /// <summary>
        /// When On, NbBitsToSend is derived from the frame length instead of being typed by the
        /// user.
        /// </summary>
        private EAutomaticNumberCalculation _isBitsAutoBitsNumber;
        private StringTextBoxPropertyField _hexaFrameField;

        private CheckBoxPropertyField _crcField;
        private CheckBoxPropertyField _bitsNumberChkBoxField;
        private NumericUpDownField _bitsNumberField;
        private NumericUpDownField _delayField;
        /// <summary>
        /// Maps the display name of every EWaitRx value to the boxed value, giving the Wait Rx
        /// combo box its choices.
        /// </summary>
        private readonly Dictionary<string, object> _waitRxMapping = Enum.GetValues(typeof (CClExchange.EWaitRx)).Cast<CClExchange.EWaitRx>().ToDictionary(t =>EnumTypeConverter.GetDisplayName(t),t =>(object)t);
        /// <summary>
        /// True when WaitRx is No; it drives whether the no-answer delay field can be edited.
        /// </summary>
        private bool _isNoAnswerDelay;
        private StringTextBoxPropertyField _crcTypeA;
        private StringTextBoxPropertyField _crcTypeB;
        private StringTextBoxPropertyField _crcTypeF;
        /// <summary>
        /// 8192 bits equals 2048 hex characters at 4 bits each, which matches the 2048-character
        /// limit of the frame field.
        /// </summary>
        private int _maxBitsNumber = 8192;
        private readonly CCrc _crc = new CCrc();
        /// <summary>
        /// The CRC strings as computed at the most recent Frame assignment.
        /// </summary>
        private string _crcB;
        private string _crcA;
        private string _crcF;
        #endregion


        #region CONSTRUCTEUR
        public CSeqCl_Exchange()
        {
            // Binds the action to the plugin's current coupler when one exists. The defaults are
            // CRC on, an empty frame, 0 bits, no delay and waiting for the answer. Automatic bit
            // counting is set through the field rather than the property, so no recalculation runs
            // during construction.
            _exchange = CScriptPlugin.Coupler != null
                            ? new CClExchange(CScriptPlugin.Coupler)
                            : new CClExchange();

            _exchange.PcdCrc = CClExchange.EPcdCrc.Yes;
            _exchange.Frame = "";
            _exchange.NbBitsToSend = 0;
            _exchange.NoAnswerDelay = 0;
            _exchange.WaitRx = CClExchange.EWaitRx.Yes;
            _exchange.PropertyChanged += parameter_PropertyChanged;
            _isBitsAutoBitsNumber = EAutomaticNumberCalculation.On;
        }

        
        #endregion

        #region PROPERTIES

        [XmlIgnore]
        public CClExchange.EWaitRx WaitRx
        {
            get { return Exchange.WaitRx; }
            set
            {
                // Updated before the action so the delay field's enabled state follows the chosen
                // mode.
                IsNoAnswerDelay = value.Equals(CClExchange.EWaitRx.No);
                Exchange.WaitRx = value;
            }
        }

        [XmlElement]
        public CClExchange Exchange
        {
            get { return _exchange; }
            set
            {
                // A null value is ignored; otherwise each setting is copied field by field into
                // the existing action.
                if (_exchange != null && value != null)
                {
                    _exchange.Frame = value.Frame;
                    _exchange.NbBitsToSend = value.NbBitsToSend;
                    _exchange.NoAnswerDelay = value.NoAnswerDelay;
                    _exchange.PcdCrc = value.PcdCrc;
                    _exchange.WaitRx = value.WaitRx;
                }
            }
        }

        private string Frame
        {
            get { return Exchange.Frame; }
            set
            {
                // The order matters here. The frame is stored first, then the CRCs are refreshed
                // and the bit count and limit are handled. The CRC fields are notified last, after
                // any truncation.
                Exchange.Frame = value;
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
            get
            {
                try
                {
                    // A frame that cannot be converted or checksummed is traced, and an empty
                    // string is shown as its CRC instead of letting the error reach the UI.
                    var dataAsBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    return _crc.getCrcA(dataAsBytes);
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
            get
            {
                try
                {
                    // Same handling as CRCTypeA, but using the type B CRC.
                    var dataAsBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    return _crc.getCrcB(dataAsBytes);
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
            get
            {
                try
                {
                    // Same handling as CRCTypeA, but using the FeliCa CRC.
                    var dataAsBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    return _crc.getCrcFelica(dataAsBytes);
                }
                catch (Exception ex)
                {
                    CFileTools.TraceError("Error to convert CRC in Seq Exchange", ex);
                    return string.Empty;
                }
            }
        }
        #endregion

        #region IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Exchange";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // For example, frame 0A1B with 16 bits, CRC on and waiting gives "Frame: 0A1B -
                // Bits Number: 16 - With CRC  - Wait Rx", with two spaces because both pieces
                // carry their own.
                var crc = _exchange.PcdCrc == CClExchange.EPcdCrc.Yes ? " - With CRC " : " - No CRC ";
                var waitRx = _exchange.WaitRx == CClExchange.EWaitRx.Yes ? " - Wait Rx" : " - Do not Wait Rx";
                return "Frame: " + _exchange.Frame + " - Bits Number: " + _exchange.NbBitsToSend + crc + waitRx;
            }
        }


        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check for the common exchange action.
            return Exists(coupler, ESeqAction.ClCommonExchange);
        }

        public override string ToolTipText
        {
            get { return "Exchange"; }
        }

        public override string DescriptionText
        {
            get => "Exchange with the Picc";
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Every call builds new field objects and keeps references to them, so later setters
            // act on the fields shown most recently.
            var list = new List<PropertyField>()
                       {
                               new ComboBoxPropertyField("Wait Rx",
                                                         "Wait Rx indicates that the sequenceur will wait the answer of the card with a timeout equal to FWT. No Wait Rx indicates that the picc must not answer during a time given by the parameter NoAnswerDelay.",
                                                         PropertyHelper<CSeqCl_Exchange>.GetProperty(t => WaitRx),
                                                         this) { PossibleValues = _waitRxMapping, DefaultValue = WaitRx }
                       };
            // Editable only in the no-answer mode; the value is in nanoseconds and is bound
            // straight to the action's NoAnswerDelay.
            _delayField = new NumericUpDownField("Delay",
                                                 "The card should not answer during this delay.",
                                                 PropertyHelper<CSeqCl_Exchange>.GetProperty(t => t.Exchange.NoAnswerDelay),
                                                 FieldType.NumericUpDown, 0, Int32.MaxValue, this, Exchange)
                           {
                                   Enable = IsNoAnswerDelay,
                                   Unit = UnitConverter.GetName(EUnit.Nanosecond)
                           };
            _bitsNumberChkBoxField = new CheckBoxPropertyField("Set bits number automatically",
                                                               "Program the number of bits of the frame which will be sent.",
                                                               PropertyHelper<CSeqCl_Exchange>.GetProperty(t => IsBitsAutoBitsNumber), this,
                                                               this);
            // The upper bound is read from _maxBitsNumber at build time.
            _bitsNumberField = new NumericUpDownField("Bits Number",
                                                      "Program the number of bits of the frame which will be sent.",
                                                      PropertyHelper<CSeqCl_Exchange>.GetProperty(t => t.Exchange.NbBitsToSend),
                                                      FieldType.NumericUpDown, 0, _maxBitsNumber, this, Exchange);
            _crcField = new CheckBoxPropertyField("Add CRC",
                                                  "Program the number of bits of the frame which will be sent.",
                                                  PropertyHelper<CSeqCl_Exchange>.GetProperty(t => PcdCrc), this, this);
            // Shows the current Error so a frame that hit the limit stays flagged when the fields
            // are rebuilt.
            _hexaFrameField = new StringTextBoxPropertyField("Frame",
                                                             "Program the frame (hexa string format) which will be sent.",
                                                             PropertyHelper<CSeqCl_Exchange>.GetProperty(t => Frame),
                                                             FieldType.HexaStringTextBox, 2048, 0, this, this) { Error = Error };
            // The three CRC fields are read-only displays, each holding 4 hex characters, computed
            // from the current frame.
            _crcTypeA = new StringTextBoxPropertyField("CRC Type A",
                                                       "CRC type A.",
                                                       PropertyHelper<CSeqCl_Exchange>.GetProperty(t => t.CRCTypeA),
                                                       FieldType.HexaStringTextBoxNoEye, 4, 0, this, this) { Enable = false };
            _crcTypeB = new StringTextBoxPropertyField("CRC Type B/V",
                                                       "CRC type B.",
                                                       PropertyHelper<CSeqCl_Exchange>.GetProperty(t => t.CRCTypeB),
                                                       FieldType.HexaStringTextBoxNoEye, 4, 0, this, this) { Enable = false };
            _crcTypeF = new StringTextBoxPropertyField("CRC Type FeliCa",
                                                       "CRC type FeliCa.",
                                                       PropertyHelper<CSeqCl_Exchange>.GetProperty(t => t.CRCTypeF),
                                                       FieldType.HexaStringTextBoxNoEye, 4, 0, this, this) { Enable = false };
            
            
            list.Add(_delayField);
            list.Add(_bitsNumberChkBoxField);
            list.Add(_bitsNumberField);
            list.Add(_crcField);
            list.Add(_hexaFrameField);

            list.Add(_crcTypeA);
            list.Add(_crcTypeB);
            list.Add(_crcTypeF);

            return list;
        }
        #endregion

        #region Other properties

        [XmlElement]
        public bool PcdCrc
        {
            // Any value other than No counts as CRC enabled.
            get { return !((int)Exchange.PcdCrc).Equals((int)CClExchange.EPcdCrc.No); }
            set
            {
                Exchange.PcdCrc = value
                                      ? CClExchange.EPcdCrc.Yes
                                      : CClExchange.EPcdCrc.No;
            }
        }

        protected bool IsNoAnswerDelay
        {
            get { return _isNoAnswerDelay; }
            set
            {
                _isNoAnswerDelay = value;
                if (_delayField != null)
                {
                    // The field exists only after GetProperties has run, so the check allows this
                    // setter to be used earlier, as during construction or cloning.
                    _delayField.Enable = value;
                }
            }
        }

        [XmlElement]
        public bool IsBitsAutoBitsNumber
        {
            get { return _isBitsAutoBitsNumber.Equals(EAutomaticNumberCalculation.On); }
            set
            {
                _isBitsAutoBitsNumber = value
                                                ? EAutomaticNumberCalculation.On
                                                : EAutomaticNumberCalculation.Off;
                // Switching automatic mode on recalculates the bit count from the current frame
                // right away.
                OnAutoBitsNumberChanged();
            }
        }
        #endregion


        #region Event | Method
        public override IScriptCommand CloneWithSameArgs()
        {
            // IsBitsAutoBitsNumber is assigned before Frame so the frame assignment uses the
            // source's mode. The clone reuses this instance's property field objects.
            // Exchange.Copy then brings the action's values over last.
            var command = new CSeqCl_Exchange()
                          {
                                  IsBitsAutoBitsNumber = IsBitsAutoBitsNumber,
                                  Error = Error,
                                  Frame = Frame,
                                  IsNoAnswerDelay = IsNoAnswerDelay,
                                  PcdCrc = PcdCrc,
                                  WaitRx = WaitRx,
                                  _crcField = _crcField,
                                  _hexaFrameField = _hexaFrameField,
                                  _bitsNumberField = _bitsNumberField,
                                  _maxBitsNumber = _maxBitsNumber,
                                  _bitsNumberChkBoxField = _bitsNumberChkBoxField,
                                  _delayField = _delayField
                          };
            command.Exchange.Copy(Exchange);
            return command;
        }


        private bool AutomaticNbBitsRecalculation()
        {
            bool result = true;
            if (IsBitsAutoBitsNumber)
            {
                // Each hex character is 4 bits; for example, frame A5B6 gives 16 bits.
                var totalBits = Exchange.Frame.Length * 4;
                // Returns false at or above the limit; exactly 2048 characters (8192 bits) still
                // sets NbBitsToSend to 8192 but reports false.
                if (totalBits >= _maxBitsNumber)
                {
                    result = false;
                }
                // Above the limit, for example 2050 characters (8200 bits), NbBitsToSend keeps its
                // previous value.
                if (totalBits <= _maxBitsNumber)
                {
                    Exchange.NbBitsToSend = totalBits;
                }
                if (_bitsNumberField != null)
                {
                    _bitsNumberField.OnRaisePropertyChanged();
                }
            }
            // With automatic mode off, the result is always true and nothing changes.
            return result;
        }

        private void OnAutoBitsNumberChanged()
        {
            AutomaticNbBitsRecalculation();
        }

        private void OnFrameChange()
        {
            // The limit is only detected when automatic mode is on; with it off, Error is cleared
            // whatever the frame length.
            if (AutomaticNbBitsRecalculation())
            {
                Error = null;
            }
            else
            {
                // For the default limit this is 8192 / 4 = 2048 characters.
                var maxFrameLength = _maxBitsNumber / 4;
                Error = "Limit Reached";

                if (Exchange.Frame.Length > maxFrameLength)
                {
                    // Writes Exchange.Frame directly rather than Frame, so this method is not
                    // entered again.
                    Exchange.Frame = Exchange.Frame.Substring(0, maxFrameLength);
                }
            }
            if (_hexaFrameField != null)
            {
                // Pushes the result into the frame field so the user sees it, or no longer sees
                // it.
                _hexaFrameField.Error = Error;
                _hexaFrameField.OnRaisePropertyChanged();
            }
        }
        #endregion


        /// <summary>
        /// "Limit Reached" when the frame hit the size limit, otherwise null.
        /// </summary>
        protected string Error { get; set; }


        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from the shared execution marks this command's result as failed.
            if (!ExecuteNativeCommand(_exchange, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
