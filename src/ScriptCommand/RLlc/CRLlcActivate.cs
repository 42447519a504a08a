/*
 * Configures and runs an LLC activation through the coupler's RLLC protocol interface, then reads
 * back and checks the sync id and extended capability. Property setters store the activation
 * settings and raise the description-changed notification so the InParameter and OutParameter
 * summaries refresh; the hex SyncId and ExtCapa setters also derive their byte counts.
 * ExecuteNative copies the settings onto the protocol object before calling Activate. When
 * activation is enabled, it then logs the returned values into Result and throws a CMPException if
 * a non-blank expected hex string differs from what came back. CloneWithSameArgs copies every
 * setting into a new instance through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;

using MPModel.Conversions;
using MPModel.Exceptions;
using MPModel.Enums;

using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RLlc
{
    /// <summary>
    /// Class used to active LLC.
    /// </summary>
    public class CRLlcActivate : CAbstractCommand, IScriptCommand
    {


        #region Members

        /// <summary>
        /// Grouping path for the command, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "Activate" };
        
        /// <summary>
        /// When false, ExecuteNative only sets ActEnable to 0 before Activate: no power mode,
        /// timeouts or retry are written, nothing is read back or compared, and both summaries come
        /// out empty.
        /// </summary>
        private bool _enableAct = true;
        /// <summary>
        /// Expected extended capability as hex text; empty or whitespace means the returned value
        /// is only logged, not compared.
        /// </summary>
        private string _extCapa = string.Empty;
        /// <summary>
        /// Byte count for ExtCapa, kept as half its character count by the ExtCapa setter.
        /// </summary>
        private int _extCapaSize;
        /// <summary>
        /// Each timeout value is read in the unit held by its matching unit field; both default to
        /// 100 seconds.
        /// </summary>
        private int _frpTimeout = 100;
        private EUnit _frpTimeoutUnit = EUnit.SECOND;
        private bool _isFullPowerMode = true;
        private int _resTimeout = 100;
        private EUnit _resTimeoutUnit = EUnit.SECOND;
        private int _retry = 3;
        /// <summary>
        /// Expected sync id as hex text; empty or whitespace skips the comparison after activation.
        /// </summary>
        private string _syncId = string.Empty;
        private int _syncIdSize;

        #endregion
        
        
        #region Properties

        [XmlElement]
        public bool EnableAct
        {
            get { return _enableAct; }
            set
            {
                _enableAct = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string SyncId
        {
            get { return _syncId; }
            set
            {
                _syncId = value;

                if (_syncId != null)
                {
                    // Two hex characters per byte, so "01FF" gives 2; integer division rounds an
                    // odd length down, so "0A1" gives 1.
                    _syncIdSize = _syncId.Length/2;
                }
                else
                {
                    _syncIdSize = 0;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int SyncIdSize
        {
            get { return _syncIdSize; }
            // Setting the size alone leaves SyncId unchanged; the next SyncId assignment
            // recomputes it.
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
                {
                    _extCapaSize = _extCapa.Length/2;
                }
                else
                {
                    _extCapaSize = 0;
                }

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
        public bool isFullPowerMode
        {
            get { return _isFullPowerMode; }
            set
            {
                _isFullPowerMode = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int Retry
        {
            get { return _retry; }
            // Retry raises no description change, since neither summary shows it.
            set { _retry = value; }
        }

        [XmlElement]
        public int ResTime
        {
            get { return _resTimeout; }
            set
            {
                _resTimeout = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EUnit ResTimeoutUnit
        {
            get { return _resTimeoutUnit; }
            set
            {
                _resTimeoutUnit = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int FrpTime
        {
            get { return _frpTimeout; }
            set
            {
                _frpTimeout = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EUnit FrpTimeoutUnit
        {
            get { return _frpTimeoutUnit; }
            set
            {
                _frpTimeoutUnit = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion


        #region Override properties from CAbstractCommand

        [XmlIgnore]
        public override string DefaultName
        {
            // Joins the protocol name and the action with a colon; Trim drops any surrounding
            // whitespace.
            get { return (EProtocolName.RLlc + ":"  + "Activate").Trim(); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                StringBuilder s = new StringBuilder();

                // The input summary shows only the power mode, and only when activation is
                // enabled.
                if(_enableAct) 
                {
                    if (_isFullPowerMode)
                    {
                        s.Append("Full Power");
                    }
                    else
                    {
                        s.Append("Low Power");
                    }
                }
                return s.ToString();
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                StringBuilder s = new StringBuilder();

                if(_enableAct)
                {
                    // Non-empty expected values are joined with " - ", e.g. SyncId "0102" and
                    // ExtCapa "03" give "SyncId: 0102 - ExtCapa: 03".
                    if (_syncId != string.Empty)
                    {
                        s.Append("SyncId: " + _syncId);
                    }

                    if (_extCapa != string.Empty)
                    {
                        if (s.Length != 0)
                        {
                            s.Append(" - ");
                        } 
                        s.Append("ExtCapa: " + _extCapa);
                    }
                }




                return s.ToString();
            }
        }

        /// <summary>
        /// The command is available only when the coupler is non-null and its PROT_RLLC interface
        /// implements IRLlc.
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC) as IRLlc;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Activate LLC communication protocol."; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Activate the Logical Link Control communication layer. Activate the SWP layer and start the LLC driver.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 1; }
        }

        #endregion


        #region Methods

        #region Override methods from CAbstractCommand

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField> { new CustomPropertyField(BuildInterface(), this) };
        }

        private IParameterViewModel BuildInterface()
        {
            return new LlcActivateViewModel(this);
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The setters run in order, so SyncId and ExtCapa recompute their sizes before the
            // copied sizes overwrite them, and description-changed events fire on the new
            // instance.
            var result = new CRLlcActivate
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                EnableAct = _enableAct,
                ExtCapa = _extCapa,
                ExtCapaSize = _extCapaSize,
                FrpTime = _frpTimeout,
                FrpTimeoutUnit = _frpTimeoutUnit,
                isFullPowerMode = _isFullPowerMode,
                ResTime = _resTimeout,
                ResTimeoutUnit = _resTimeoutUnit,
                Retry = _retry,
                SyncId = _syncId,
                SyncIdSize = _syncIdSize
            };

            return result;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, unlike the as-test in Exists, so a coupler whose interface is not
            // IRLlc throws InvalidCastException here.
            var prot = (IRLlc) coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC);

            if (_enableAct)
            {
                // All activation settings are written to the protocol object before Activate is
                // called below.
                prot.ActEnable = 1;

                if (_isFullPowerMode)
                {
                    // Power mode is passed as 1 for full power and 0 for low power.
                    prot.ActPowerMode = 1;
                }
                else
                {
                    prot.ActPowerMode = 0;
                }

                // A unit other than SECOND or MILLISECOND leaves ActTS2ResTimeout as it already
                // was on the protocol object.
                if (_resTimeoutUnit == EUnit.SECOND)
                {
                    // The protocol takes milliseconds, so seconds are multiplied by 1000, e.g. 100
                    // gives 100000; a large value can overflow int.
                    prot.ActTS2ResTimeout = _resTimeout*1000;
                }
                else if (_resTimeoutUnit == EUnit.MILLISECOND)
                {
                    prot.ActTS2ResTimeout = _resTimeout;
                }

                if (_frpTimeoutUnit == EUnit.SECOND)
                {
                    // Same conversion for the FRP timeout, e.g. 2 seconds gives 2000.
                    prot.ActTS2FrpTimeout = _frpTimeout*1000;
                }
                else if (_frpTimeoutUnit == EUnit.MILLISECOND)
                {
                    prot.ActTS2FrpTimeout = _frpTimeout;
                }

                prot.ActRetry = _retry;
            }
            else
            {
                prot.ActEnable = 0;
            }

            // Activate runs in both branches; only the enabled branch reads results back
            // afterwards.
            prot.Activate();


            if (_enableAct)
            {
                int syncId = prot.SyncId;

                // The protocol reports -1 when there is no sync id.
                if (syncId == -1)
                {
                    Result.AppendLine("No Sync Id");
                }
                else
                {
                    Result.AppendLine(string.Format("Sync Id: {0}", syncId.IntTo4Hex()));
                }

                int extCapa = prot.ExtendedCapability;
                if (extCapa == -1)
                {
                    Result.AppendLine("No Extended Capability");
                }
                else
                {
                    Result.AppendLine(string.Format("Extended Capability: {0}", extCapa.IntTo4Hex()));
                }

                // The expected text is parsed from hex and compared with the returned int, so a -1
                // return fails any expected value that does not parse to -1. Both values are
                // logged before this check, so Result shows them even when it throws.
                if (!string.IsNullOrWhiteSpace(_syncId) && syncId != CHexTools.HexToInt(_syncId))
                {
                    throw new CMPException(EErrorCode.SYNC_ID_COMPARE_FAILED);
                }

                if (!string.IsNullOrWhiteSpace(_extCapa) && extCapa != CHexTools.HexToInt(_extCapa))
                {
                    throw new CMPException(EErrorCode.EXTENDED_CAPABILITY_COMPARE_FAILED);
                }
            }
            

        }

        #endregion

        #endregion
    }
}
