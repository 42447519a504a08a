/*
 * Defines a script command that resets the LLC link on a coupler and, for the analog protocol,
 * checks the identifiers the reset reports. Its serialized properties hold the protocol name, the
 * SHDLC settings (window size, EC, connect timeout, retry count) and the expected analog values.
 * Most setters raise the description-changed event so the InParameter and OutParameter summaries
 * can be refreshed. ExecuteNative writes the SHDLC settings onto the coupler's LLC interface
 * before calling Reset. For the analog protocol it then reads back SyncId and ExtendedCapability,
 * logs them to Result, and throws when they differ from the configured values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RLlc
{

    /// <summary>
    /// Placed in the command tree by Arborescence. Its only editor is one custom panel built from
    /// LlcResetPropertyViewModel.
    /// </summary>
    public class CRLlcReset : CAbstractCommand,
                              IScriptCommand
    {

        #region Variable declaration

        private readonly string[] _arborescence = {"LLC", "Send", "Reset"};

        /// <summary>
        /// With the default unit of seconds, the connect timeout written at run time is 10 * 1000 =
        /// 10000.
        /// </summary>
        private int _timeout = 10;
        private EUnit _timeoutUnit = EUnit.seconds;
        private string _ec = string.Empty;
        private int _ecSize;
        private string _extCapa = string.Empty;
        private int _extCapaSize;
        /// <summary>
        /// The protocol is kept as an enum name and compared as a string everywhere, so only exact,
        /// case-matching names select a branch.
        /// </summary>
        private string _protocol = ELlcProtocol.SHDLC.ToString();
        private int _retry = 3;
        private string _syncId = string.Empty;
        private int _syncIdSize;
        /// <summary>
        /// When true, ExecuteNative writes -1 for the window size instead of _wsi.
        /// </summary>
        private bool _wsiAbsent = false;
        private decimal _wsi = 4;
        #endregion

        #region Public properties

        [XmlElement]
        public string SyncId
        {
            get { return _syncId; }
            set
            {
                // The size counts hex pairs: "0A1B" gives 2, an odd-length "ABC" gives 1, and null
                // gives 0.
                _syncId = value;
                if (_syncId != null)
                    _syncIdSize = _syncId.Length / 2;
                else _syncIdSize = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Setting the size leaves SyncId untouched, and any later SyncId assignment overwrites it;
        /// the same holds for ECSize and ExtCapaSize.
        /// </summary>
        [XmlElement]
        public int SyncIdSize
        {
            get { return _syncIdSize; }
            set { _syncIdSize = value; }
        }


        [XmlElement]
        public string ExtCapa
        {
            get { return _extCapa; }
            set
            {
                _extCapa = value;
                if (_extCapa != null)
                    _extCapaSize = _extCapa.Length / 2;
                else _extCapaSize = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int ExtCapaSize
        {
            get { return _extCapaSize; }
            set { _extCapaSize = value; }
        }


        [XmlElement]
        public bool WSIAbsent
        {
            get { return _wsiAbsent; }
            set
            {
                _wsiAbsent = value; 
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public decimal WSI
        {
            get { return _wsi; }
            set { _wsi = value; 
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);}
        }

        [XmlElement]
        public string EC
        {
            get { return _ec; }
            set
            {
                _ec = value;
                if (_ec != null)
                    _ecSize = _ec.Length / 2;
                else _ecSize = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int ECSize
        {
            get { return _ecSize; }
            set { _ecSize = value; }
        }


        [XmlElement]
        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }


        [XmlElement]
        public EUnit TimeoutUnit
        {
            get { return _timeoutUnit; }
            set 
            { 
                _timeoutUnit = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int Retry
        {
            get { return _retry; }
            // Retry appears in neither summary string, and unlike the other setters this one
            // raises no description event.
            set { _retry = value; }
        }

        [XmlElement]
        public int Timeout
        {
            get { return _timeout; }
            set
            {
                _timeout = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            // Evaluates to "LLC:Send Reset Frame".
            get { return "LLC".Trim() + ":Send Reset Frame"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(_protocol);
                // Window size and EC are shown only for SHDLC. For example, WSI 4 with EC "1F"
                // gives "SHDLC - Wsi: 4 - EC: 1F", while WSIAbsent with an empty EC gives just
                // "SHDLC".
                if (_protocol == ELlcProtocol.SHDLC.ToString())
                {
                    if (!_wsiAbsent)
                    {
                        sb.Append(" - Wsi: " +
                                           _wsi);
                    }
                    if (_ec.Length > 0)
                    {
                        sb.Append(" - EC: " + _ec);
                    }
                }
                return sb.ToString();
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                // Only the analog protocol has expected outputs. SyncId "0102" with an empty
                // ExtCapa gives "SyncId: 0102", and both empty gives an empty string.
                if (_protocol == ELlcProtocol.ANALOG.ToString())
                {
                    StringBuilder sb = new StringBuilder();
                    if (_syncId != string.Empty)
                        sb.Append("SyncId: " + _syncId);

                    if (_extCapa != string.Empty)
                    {
                        if (sb.Length != 0)
                            sb.Append(" - ");
                        sb.Append("ExtCapa: " + _extCapa);
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            // True only when the coupler returns an LLC protocol interface that implements IRLlc.
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.LLC) as IRLlc;
            return protocol != null;
        }

        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Reset LLC communication protocol."; }
        }

        public override string DescriptionText
        {
            get { return
                    @"Reset the LLC protocol layer. The reset of the data link layer is used to reset the protocol state variable in the
addressed endpoint."; }
        }


        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                       {
                        
                            new CustomPropertyField(BuildInterface(), this)
                       };
        }

        private IParameterViewModel BuildInterface()
        {
            return new LlcResetPropertyViewModel(this);
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // EC, SyncId and ExtCapa are assigned before their sizes, so the copied sizes replace
            // the ones their setters compute; swapping that order would let the setters overwrite
            // the copied sizes.
            var command =
                new CRLlcReset
                    {
                        Name = Name,
                        ExpectedReturnCode = ExpectedReturnCode,
                        Protocol = _protocol,
                        EC = _ec,
                        ECSize = _ecSize,
                        Retry = _retry,
                        Timeout = _timeout,
                        TimeoutUnit = _timeoutUnit,
                        WSI = _wsi,
                        WSIAbsent = _wsiAbsent,
                        SyncId = _syncId,
                        SyncIdSize = _syncIdSize,
                        ExtCapa = _extCapa,
                        ExtCapaSize = _extCapaSize,
                        
                    };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base class runs first, before any LLC settings are written or the reset is sent.
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, unlike the as-cast in Exists, so a coupler whose LLC interface is not
            // IRLlc makes this throw.
            var llcInterp = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.LLC);
            // SHDLC settings are written only for SHDLC; for other protocols the interface keeps
            // whatever values it already held.
            if(_protocol == ELlcProtocol.SHDLC.ToString())
            {

                if (_ec.Length > 0)
                {
                    // EC is hex text, as the size setter counts it in hex pairs; a non-hex EC
                    // string throws a FormatException before the reset is sent.
                    llcInterp.ShdlcEc = Convert.ToInt32(_ec, 16);
                }
                else    // set to -1 if not used
                {
                    llcInterp.ShdlcEc = -1;
                }

                if (!_wsiAbsent)
                {
                    // Convert.ToInt32 on a decimal rounds to the nearest integer, with ties to
                    // even: 4.5 becomes 4 and 5.5 becomes 6.
                    llcInterp.ShdlcWsi = Convert.ToInt32(_wsi);
                }
                else    // set to -1 if not used
                {
                    llcInterp.ShdlcWsi = -1;
                }

                // Any unit other than milliseconds or seconds leaves ShdlcConnectTimeout at its
                // previous value.
                if (_timeoutUnit == EUnit.milliSeconds)
                {
                    // The connect timeout is written in milliseconds whatever the unit; seconds
                    // are multiplied by 1000, so 10 ms stays 10 and 10 s becomes 10000.
                    llcInterp.ShdlcConnectTimeout = _timeout;
                }
                else if (_timeoutUnit == EUnit.seconds)
                    llcInterp.ShdlcConnectTimeout = _timeout * 1000;
                
                llcInterp.ShdlcNbConnectRetry = _retry;
            }

            // The stored name is matched exactly against the enum names. No match gives
            // default(ELlcProtocol), which is then passed to Reset.
            var llcList = Enum.GetValues(typeof(ELlcProtocol));
            var llcProtocol = llcList.OfType<ELlcProtocol>().ToList().FirstOrDefault(d => d.ToString().Equals(_protocol));
            llcInterp.Reset(llcProtocol);

            if (_protocol == ELlcProtocol.ANALOG.ToString())
            {
                // The interface reports -1 when no sync id is available, and that case is logged
                // as "No Sync Id".
                int id = llcInterp.SyncId;
                if (id == -1)
                {
                    Result.AppendLine("No Sync Id");
                }
                else
                {
                    Result.AppendLine(string.Format("Sync Id: {0}", CHexTools.IntTo4Hex(id)));
                }

                int cap = llcInterp.ExtendedCapability;
                if (cap == -1)
                {
                    Result.AppendLine("No Extended Capability");
                }
                else
                {
                    Result.AppendLine(string.Format("Extended Capability: {0}", CHexTools.IntTo4Hex(cap)));
                }
                // Both values are logged before these checks, so Result keeps them even when a
                // mismatch throws. An empty expected value skips its check. The comparison is
                // numeric, so "00A1" matches a returned 0xA1.
                if ((_syncId != string.Empty) && (id != CHexTools.HexToInt(_syncId)))
                    throw new CMPException(EErrorCode.WrongSyncId);

                if ((_extCapa != string.Empty) && (cap != CHexTools.HexToInt(_extCapa)))
                    throw new CMPException(EErrorCode.WrongExtendedCapability);
            }
        }
    }
}
