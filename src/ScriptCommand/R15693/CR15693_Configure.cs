/*
 * A script command that sets the ISO15693 coding mode, receive data rate and subcarrier count on a
 * coupler. Exists records whether the coupler reports 2016 support and builds the list of allowed
 * rates. GetProperties creates the data-rate combo box and fills it. Each later SubCarrier change
 * rebuilds that combo's choices through ChangeDataRate. ExecuteNative sends the three stored
 * values to the IR15693 interface.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;

namespace LanraRa.ScriptCommand.R15693
{
    public class CR15693_Configure : CAbstractCommand
    {
        private readonly string[] _arborescence = { "ISO15693", "Configure" };

        private EClVccCodingMode _codingMode = EClVccCodingMode.eVCD_ONE_OUTOF_4;
        /// <summary>
        /// The constructor replaces this with eHIGH_DATA_RATE, so a new command starts at the high
        /// rate.
        /// </summary>
        private EClVccDataRateRx _dataRateRx = EClVccDataRateRx.eDATA_RATE;
        private EClVccSubCarrier _nbSubCarrier = EClVccSubCarrier.eONE_SUBCARRIER;

        /// <summary>
        /// Null until GetProperties runs; ChangeDataRate does nothing while it is null.
        /// </summary>
        private ComboBoxPropertyField _dataRateField;

        /// <summary>
        /// Empty until CreateDataRateList runs; the first two entries are then always the high and
        /// low rates.
        /// </summary>
        private List<EClVccDataRateRx> _dataRates = new List<EClVccDataRateRx>();
        /// <summary>
        /// Static, so support recorded from one coupler in Exists is shared by every instance, and
        /// it stays false until some contactless coupler reports it.
        /// </summary>
        private static bool _iso15693_2016Supported;

        public CR15693_Configure()
        {
            // CodingMode and SubCarrier already hold these values, so only the DataRateRx
            // assignment actually changes anything and raises the description event.
            CodingMode = EClVccCodingMode.eVCD_ONE_OUTOF_4;
            SubCarrier = EClVccSubCarrier.eONE_SUBCARRIER;
            DataRateRx = EClVccDataRateRx.eHIGH_DATA_RATE;
        }

        [XmlElement]
        public EClVccCodingMode CodingMode
        {
            get { return _codingMode; }
            set
            {
                if (_codingMode != value)
                {
                    _codingMode = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }
        [XmlElement]
        public EClVccDataRateRx DataRateRx
        {
            get { return _dataRateRx; }
            set
            {
                if (_dataRateRx != value)
                {
                    _dataRateRx = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }
        [XmlElement]
        public EClVccSubCarrier SubCarrier
        {
            get { return _nbSubCarrier; }
            set
            {
                if (_nbSubCarrier != value)
                {
                    // The rate list depends on the subcarrier, so it is rebuilt and the rate
                    // corrected before listeners hear of the description change.
                    _nbSubCarrier = value;
                    ChangeDataRate();
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        private void ChangeDataRate()
        {
            if (_dataRateField == null)
            {
                return;
            }

            // ReSharper disable PossibleNullReferenceException
            CreateDataRateList();
            // The selection is saved before the choices are replaced and written back afterwards,
            // except a fast rate under two subcarriers, which gives way to the first allowed rate.
            var oldDataRate = DataRateRx;
            // Keys are the display names for the current subcarrier, so they must be distinct for
            // ToDictionary to succeed.
            _dataRateField.PossibleValues = _dataRates.ToDictionary(
                t => t.Name(SubCarrier),
                t => (object)t);
            // For example, with 2016 support and eDATA_RATE_FAST selected, switching to two
            // subcarriers gives the list {HIGH, DATA}. The fast rate is absent and the subcarrier
            // is not ONE, so DataRateRx becomes eHIGH_DATA_RATE. Under one subcarrier the old rate
            // is kept even when absent from the list.
            DataRateRx = _dataRates.Contains(oldDataRate) || SubCarrier == EClVccSubCarrier.eONE_SUBCARRIER ? oldDataRate : _dataRates[0];
            // The field's default follows the kept or replaced rate before UpdateValue is called.
            _dataRateField.DefaultValue = DataRateRx.Name(SubCarrier);
            _dataRateField.UpdateValue();
            // ReSharper restore PossibleNullReferenceException
        }

        #region IScriptCommand Members

        /// <summary>
        /// Returns the command type
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType => EScriptCommandType.ScriptContactLessTypeVicinityCommand;

        [XmlIgnore]
        public override string DefaultName => "ISO15693".Trim() + ":Configure";

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var ret = string.Empty;
                // The data-rate name depends on the subcarrier, and the subcarrier prints as its
                // enum name; the three parts are separated by CRLF.
                ret += "Coding Mode: " + VcdCodingMode.Name(CodingMode)
                     + "\r\nData Rate Rx: " + DataRateRx.Name(SubCarrier)
                     + "\r\nSub Carrier: " + SubCarrier;
                return ret;
            }
        }

        [XmlIgnore]
        public override string OutParameter => string.Empty;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // A new combo is created on every call and replaces the stored one, so later
            // subcarrier changes update only the newest field.
            _dataRateField = new ComboBoxPropertyField(
                    "Data Rate",
                    "Selects the high data rate or the low data rate from the card to the simulator.\r\n" +
                    "HIGH_DATA_RATE selects the high data rate (default value).\r\n" +
                    "DATA_RATE selects the low data rate.",
                    PropertyHelper<CR15693_Configure>.GetProperty(t => t.DataRateRx),
                    this);
            // Fills the choices and writes back the selection, then the next line resets the
            // default to the high-rate name whatever DataRateRx holds.
            ChangeDataRate();
            _dataRateField.DefaultValue = EClVccDataRateRx.eHIGH_DATA_RATE.Name(SubCarrier);
            var ret = new List<PropertyField>
                {
                    new ComboBoxPropertyField(
                        "Coding mode",
                        "Defines the data coding mode from the simulator to the card.\r\n" +
                        "ONE_OUTOF_4 selects the data coding mode 1 out of 4 (default value).\r\n" +
                        "ONE_OUTOF_256 selects the data coding mode 1 out of 256.",
                        PropertyHelper<CR15693_Configure>.GetProperty(t => t.CodingMode),
                        this)
                        {
                            // Lists every value of the coding-mode enum, keyed by its Name().
                            PossibleValues = (from EClVccCodingMode t in EClVccCodingMode.GetValues(typeof(EClVccCodingMode))
                                              select t).ToDictionary(t => t.Name(), t => (object)t),
                            DefaultValue = CodingMode.Name()
                        },
                    _dataRateField,
                    new ComboBoxPropertyField(
                        "Sub Carrier",
                        "Defines the number of subcarriers within the card response. " +
                        "It must be set to ONE_SUBCARRIER or TWO_SUBCARRIER. (FSK modulation).",
                        PropertyHelper<CR15693_Configure>.GetProperty(t => t.SubCarrier),
                        this)
                };
            return ret;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            var ret = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.EInterfaceR15693) as MPSDK.Protocol.IR15693;
            if (ret != null)
            {
                // Besides answering, Exists has a side effect: it refreshes the static 2016 flag
                // and the rate list for this coupler.
                SetAllowedDataRates(coupler);

                return true;
            }
            return false;
        }

        private void SetAllowedDataRates(MPSDK.ICoupler coupler)
        {
            var coupler2 = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Couplers of another type leave the flag and list unchanged.
            if (coupler2 == null)
                return;
            
            _iso15693_2016Supported = coupler2.Iso15693_2016Supported();

            CreateDataRateList();
        }

        private void CreateDataRateList()
        {
            _dataRates = new List<EClVccDataRateRx>
                {
                    EClVccDataRateRx.eHIGH_DATA_RATE,
                    EClVccDataRateRx.eDATA_RATE,
                };
            // Fast rates are offered only with 2016 support and one subcarrier. They are appended
            // after the two base rates, so _dataRates[0] stays eHIGH_DATA_RATE.
            if (_iso15693_2016Supported && SubCarrier == EClVccSubCarrier.eONE_SUBCARRIER)
            {
                _dataRates.Add(EClVccDataRateRx.eDATA_RATE_FAST);
                _dataRates.Add(EClVccDataRateRx.eHIGH_DATA_RATE_FAST);
            }
        }

        public override string ToolTipText => "Configure vicinity communication";

        public override string DescriptionText =>
                "Configure the vicinity communication parameters for vicinity cards";

        public override string[] Arborescence => _arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance has no data-rate field yet, so setting SubCarrier after DataRateRx
            // does not adjust the copied rate.
            var el = new CR15693_Configure
            {
                Name = Name,
                CodingMode = CodingMode,
                DataRateRx = DataRateRx,
                SubCarrier = SubCarrier
            };
            return el;
        }

        #endregion

        #region INativeScriptCommand Members

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var r15693Protocol = (MPSDK.Protocol.IR15693)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.EInterfaceR15693);
            // The backing fields are sent as stored, without another check against the allowed
            // list.
            r15693Protocol.VicinityConfigure(_codingMode, _dataRateRx, _nbSubCarrier);
        }

        #endregion
    }
}
