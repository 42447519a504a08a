using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    /// This command sets the selected data rates for Sender and Receiver device
    /// </summary>
    public class CR14443_SelectDataRate : CAbstractCommand, IScriptCommand
    {
        #region Members

        private const string ArborescenceContactlessCommon = "Contactless Common";
        private const string ArborescenceSelectDataRate = "Select Data Rate";

        /// <summary>
        /// Tree path for the available commands panel. Subclasses supply their own path.
        /// </summary>
        private readonly string[] _arborescence = new string[] { ArborescenceContactlessCommon, ArborescenceSelectDataRate };

        /// <summary>
        /// The data rate for PCD to PICC
        /// </summary>
        protected CClDataRateTx _PCDToPICCDataRate = CClDataRateTxList.ListClDataRateTx[0].Clone();

        /// <summary>
        /// The data rate for PICC to PCD
        /// </summary>
        protected CClDataRateRx _PICCToPCDDataRate = CClDataRateRxList.ListClDataRateRx[0].Clone();
        /// <summary>
        /// These lists are static, so the values filled by the most recent Exists call are shared
        /// by every instance of this command.
        /// </summary>
        private static List<EClDataRateRx> _allowedValuesRx;
        private static List<EClDataRateTx> _allowedValuesTx;

        #endregion

        #region Script Command

        /// <summary>
        /// Data Rate for PCD to PICC
        /// </summary>
        [XmlElement]
        public virtual CClDataRateTx PCDToPICCDataRate
        {
            get
            {
                return _PCDToPICCDataRate;
            }
            
            set
            {
                // This is a reference comparison. Assigning an equal but separate object still
                // replaces the field and raises the description event.
                if (_PCDToPICCDataRate != value)
                {
                    _PCDToPICCDataRate = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public virtual EClDataRateTx DataRateTx
        {
            get
            {
                // The field must be non-null here; it starts as a clone of the first list entry.
                return PCDToPICCDataRate.DataRate;
            }

            set
            {
                // First throws if no list entry has the given rate. The combo box only offers
                // values taken from AllowedValuesTx.
                PCDToPICCDataRate = CClDataRateTxList.ListClDataRateTx.First(t => t.DataRate == value);
            }
        }

        /// <summary>
        /// Data Rate for PICC to PCD
        /// </summary>
        [XmlElement]
        public virtual CClDataRateRx PICCToPCDDataRate
        {
            get
            {
                return _PICCToPCDDataRate;
            }
            
            set
            {
                if (_PICCToPCDDataRate != value)
                {
                    _PICCToPCDDataRate = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public virtual EClDataRateRx DataRateRx
        {
            get
            {
                return PICCToPCDDataRate.DataRate;
            }

            set
            {
                // First throws if no list entry has the given rate. The choices come from
                // AllowedValuesRx.
                PICCToPCDDataRate = CClDataRateRxList.ListClDataRateRx.First(t => t.DataRate == value);
            }
        }

        /// <summary>
        /// Get the ScriptCommandType
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Get the Default Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            // Produces "Contactless Common:Select Data Rate".
            get { return ArborescenceContactlessCommon.Trim() + ":" + ArborescenceSelectDataRate; }
        }

        /// <summary>
        /// Get the InParameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inString = string.Empty;
                // Two-line summary for the script view, with one direction per line.
                inString += "PCD->PICC: " + PCDToPICCDataRate.DataRate.GetDisplayName() +
                        "\r\nPICC->PCD: " + PICCToPCDDataRate.DataRate.GetDisplayName();
                return inString;
            }
        }

        /// <summary>
        /// Get the OutParameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override bool Visible
        {
            get { return true; }
        }

        /// <summary>
        /// The allowed values for the rx (picc to pcd).
        /// </summary>
        [XmlIgnore]
        protected virtual List<EClDataRateRx> AllowedValuesRx =>  _allowedValuesRx;

        /// <summary>
        /// The allowed values for the tx (pcd to picc).
        /// </summary>
        [XmlIgnore]
        protected virtual List<EClDataRateTx> AllowedValuesTx => _allowedValuesTx;

        #endregion

        #region XmlTools

        /// <summary>
        ///Gets the Arborescence for the command in the Available Script commands Panel
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Create a copy of the ScriptCommand
        /// </summary>
        /// <returns>A cloned copy of the command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CR14443_SelectDataRate
                {
                    Name = Name,
                    ExpectedReturnCode = ExpectedReturnCode
                };

            // Each rate object is cloned so the copy and the source do not share instances. A null
            // field leaves the clone with its default first-entry rate.
            if (_PCDToPICCDataRate != null)
            {
                clone.PCDToPICCDataRate = _PCDToPICCDataRate.Clone();
            }

            if (_PICCToPCDDataRate != null)
            {
                clone.PICCToPCDDataRate = _PICCToPCDDataRate.Clone();
            }
            return clone;
        }

        /// <summary>
        /// Gets the data rate list to be used in the combo box.
        /// </summary>
        /// <returns>Returns the custom list of data rates if there is one, otherwise the the default list.</returns>
        public virtual CClDataRateTx[] GetDataRateTxList()
        {
            return CClDataRateTxList.ListClDataRateTx;
        }

        /// <summary>
        /// Gets the data rate list to be used in the combo box.
        /// </summary>
        /// <returns>Returns the custom list of data rates if there is one, otherwise the the default list.</returns>
        public virtual CClDataRateRx[] GetDataRateRxList()
        {
            return CClDataRateRxList.ListClDataRateRx;
        }

        /// <summary>
        /// Returns the ToolTip, shown when hovering a combo box used for selecting the Tx data rate.
        /// </summary>
        /// <returns></returns>
        public virtual string GetDataRateTxToolTip()
        {
            return "This value can be 106, 212, 424 or 848.";
        }

        /// <summary>
        /// Returns the ToolTip, shown when hovering a combo box used for selecting the Rx data rate.
        /// </summary>
        /// <returns></returns>
        public virtual string GetDataRateRxToolTip()
        {
            return "This value can be 106, 212, 424 or 848.";
        }

        /// <summary>
        /// Gets the label of the combo box used for selecting the Tx.
        /// </summary>
        /// <returns></returns>
        public virtual string GetPcdToPiccLabel()
        {
            return "PCD to PICC";
        }

        /// <summary>
        /// Gets the label of the combo box used for selecting the Rx.
        /// </summary>
        /// <returns></returns>
        public virtual string GetPiccToPcdLabel()
        {
            return "PICC to PCD";
        }

        /// <summary>
        /// Gets a value indicating whether the Tx (PCD to PICC) combo box is active or disabled.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsVisiblePcdToPiccComboBox()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the Rx (PICC to PCD) combo box is active or disabled.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsVisiblePiccToPcdComboBo()
        {
            return true;
        }

        /// <summary>
        /// Returns a text to be shown when hovering a combo box used for setting the Tx.
        /// </summary>
        /// <returns></returns>
        public virtual string GetDescriptionPcdToPicc()
        {
            return "Represents the value of the data rate to use from PCD to PICC (kbits/s).\r\nNote :\r\nIf the embedded license is available, higher data rate for transmission are available : 1695, 3390 or 6780 kbits/s. These data rates require a higher bandwidth, therefore an antenna with a very low quality factor.";
        }

        /// <summary>
        /// Returns a text to be shown when hovering a combo box used for setting the Rx.
        /// </summary>
        /// <returns></returns>
        public virtual string GetDescriptionPiccToPcd()
        {
            return "Represents the value of the data rate to use from PICC to PCD (kbits/s).";
        }

        /// <summary>
        /// Gets the IEnumerable list of all properties of current Control's Selected Command.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            //Returning new PropertyField list :
            var propertyFields = new List<PropertyField>
                {
                    new ComboBoxPropertyField("PCD to PICC",
                                              "Represents the value of the data rate to use from PCD to PICC (kbits/s).\r\nNote :\r\nIf the embedded license is available, higher data rate for transmission are available : 1695, 3390 or 6780 kbits/s. These data rates require a higher bandwidth, therefore an antenna with a very low quality factor.",
                                              PropertyHelper<CR14443_SelectDataRate>.GetProperty(t => t.DataRateTx),
                                              this)
                    {
                        // The choices come from the list filled in Exists; until then only the rate
                        // set is offered. ToDictionary throws if two rates share a display name.
                        PossibleValues = (AllowedValuesTx ?? new List<EClDataRateTx> { DataRateTx }).ToDictionary(t => t.GetDisplayName(), t => (object)t),
                        DefaultValue = DataRateTx.GetDisplayName(),
                    },
                    new ComboBoxPropertyField("PICC to PCD",
                                              "Represents the value of the data rate to use from PICC to PCD (kbits/s).",
                                              PropertyHelper<CR14443_SelectDataRate>.GetProperty(t => t.DataRateRx),
                                              this)
                    {
                        PossibleValues = (AllowedValuesRx ?? new List<EClDataRateRx> { DataRateRx }).ToDictionary(t => t.GetDisplayName(), t => (object)t),
                        DefaultValue = DataRateRx.GetDisplayName(),
                    },

                };
            return propertyFields;
        }

        /// <summary>
        /// Determines wether this command exists for the given specific Coupler and DUT
        /// </summary>
        /// <param name="coupler">The Coupler</param>
        /// <returns>True if the command exists, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler)
            {
                return false;
            }
            // The command is accepted if Type A, which execution uses, is supported.
            IR14443_TypeA protocolA = coupler.GetProtocolInterface(EProtocolInterface.R14443TypeA) as IR14443_TypeA;
            bool result = null != protocolA;
            if (result)
            {
                // This is a side effect of the availability check: the allowed rate lists used by
                // GetProperties are filled here.
                SetAllowedDataRates(coupler);
            }
            return result;
        }

        private void SetAllowedDataRates(ICoupler coupler)
        {
            CouplerContactless coupler2 = (coupler as CouplerContactless);
            // Couplers that are not CouplerContactless leave any previously stored lists
            // unchanged.
            if (null == coupler2)
            {
                return;
            }

            _allowedValuesRx = coupler2.GetAllowedDataRateRx();
            _allowedValuesTx = coupler2.GetAllowedDataRateTx();
        }

        /// <summary>
        /// Gets the ToolTip for the "RF Electronics-Select Data Rate Command" Script Command
        /// </summary>
        public override string ToolTipText
        {
            get { return "Select Data Rate"; }
        }

        /// <summary>
        /// Gets the description for the "RF Electronics-Select Data Rate Command" Script Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "This command allows to change the value of the data rate.\r\nThis command will use the card type of the previous executed command."; }
        }

        #endregion

        #region NativeCommandEx

        /// <summary>
        /// Executes the native command
        /// </summary>
        /// <param name="coupler">Coupler instance to use for command execution</param>
        /// <param name="args">Class containing all the arguments given to a command</param>
        /// <param name="parent">The native command parent interface implementation</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // The rates are sent through the Type A interface.
            IR14443_TypeA protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443TypeA);
            // Both rate fields are used directly, so neither may be null at this point.
            protocol.SelectDataRate(_PCDToPICCDataRate.DataRate, _PICCToPCDDataRate.DataRate);
        }
        #endregion
    }
}
