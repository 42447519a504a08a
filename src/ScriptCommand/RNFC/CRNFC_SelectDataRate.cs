using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.R14443;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// This command sets the selected data rates for Initiator and Target device
    /// </summary>
    public class CRNFC_SelectDataRate : CR14443_SelectDataRate
    {
        #region Members

        /// <summary>
        /// The root node of the tree path and the prefix of the default name.
        /// </summary>
        private const string ArborescenceNfc = "NFC";

        /// <summary>
        /// The master's data rate
        /// </summary>
        private string _bitRate;

        /// <summary>
        /// The allowed values for the tx.
        /// </summary>
        [XmlIgnore]
        protected override List<EClDataRateTx> AllowedValuesTx => _allowedValuesTx;

        private readonly string[] _arborescence = new string[] { ArborescenceNfc, "Select Data Rate" };

        /// <summary>
        /// the custom Data rate list
        /// </summary>
        private readonly List<EClDataRateTx> _allowedValuesTx = new List<EClDataRateTx> { EClDataRateTx.NFC_Datarate_106, EClDataRateTx.NFC_Datarate_212, EClDataRateTx.NFC_Datarate_424 };

        #endregion

        #region ScriptCommand

        /// <summary>
        ///Gets the Arborescence for the command in the Available Script commands Panel
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CRNFC_SelectDataRate()
        {
        }

        /// <summary>
        /// Constructor for a cloned instance
        /// </summary>
        /// <param name="toClone">Instance to clone</param>
        public CRNFC_SelectDataRate(CRNFC_SelectDataRate toClone)
        {
            if (null == toClone)
            {
                return;
            }
            // Only the rate is copied; its setter derives both the transmit and the receive rate
            // from it.
            DataRate = toClone.DataRate;
        }

        /// <summary>
        /// Data Rate for Initiator and Target device
        /// </summary>
        [XmlIgnore]
        public virtual EClDataRateTx DataRate
        {
            get
            {
                // A transmit rate outside 106, 212 and 424 is reset to 106 when read, for example
                // one loaded from a script. This also resets the receive rate and raises
                // description events.
                if (!_allowedValuesTx.Contains(PCDToPICCDataRate.DataRate))
                {
                    DataRate = EClDataRateTx.NFC_Datarate_106;
                }
                return PCDToPICCDataRate.DataRate;
            }
            set
            {
                // Unsupported values fall back to 106 instead of throwing.
                if (!_allowedValuesTx.Contains(value))
                {
                    value = EClDataRateTx.NFC_Datarate_106;
                }

                PCDToPICCDataRate = CClDataRateTxList.ListClDataRateTx.First(t => t.DataRate == value);
                // The receive rate always mirrors the transmit rate, so 212 transmit gives 212
                // receive.
                PICCToPCDDataRate = CClDataRateRxList.ListClDataRateRx.First(t => t.DataRate == ConversionTxToRx(value));
            }
        }

        /// <summary>
        /// Get the Default Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return ArborescenceNfc.Trim() + ":Select Data Rate"; }
        }

        /// <summary>
        /// Create a copy of the ScriptCommand
        /// </summary>
        /// <returns>A cloned copy of the command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRNFC_SelectDataRate(this);
            return clone;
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
                // Only one rate is shown, because both directions are kept equal.
                inString += "Data Rate: " +  DataRate.Name();
                return inString;
            }
        }

        /// <summary>
        /// CLears previous data and Update the properties list
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            //Returning new PropertyField list :
            var propertyFields = new List<PropertyField>
                {
                  new ComboBoxPropertyField("Data Rate",
                                              "The selected data rates for Initiator and Target device.",
                                              PropertyHelper<CRNFC_SelectDataRate>.GetProperty(t => t.DataRate),
                                              this)
                    {
                        // The choices come from this class's fixed NFC list, not from the
                        // coupler's allowed rates.
                        PossibleValues = AllowedValuesTx.ToDictionary(t => t.Name(), t => (object)t),
                        DefaultValue = DataRateTx.Name(),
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
            // The command is available only when the NFC interface is an IRNfc, independent of the
            // Type A or Type B check in the base class.
            return coupler.GetProtocolInterface(EProtocolInterface.NFC) is IRNfc;
        }

        /// <summary>
        /// Converts transmit data rate into receive data rate
        /// </summary>
        private EClDataRateRx ConversionTxToRx(EClDataRateTx value)
        {
            // Maps each transmit rate to the receive rate with the same speed. Any other value
            // throws ArgumentOutOfRangeException.
            switch (value)
            {
                case EClDataRateTx.NFC_Datarate_106:
                    return EClDataRateRx.NFC_Datarate_106;
                case EClDataRateTx.NFC_Datarate_212:
                    return EClDataRateRx.NFC_Datarate_212;
                case EClDataRateTx.NFC_Datarate_424:
                    return EClDataRateRx.NFC_Datarate_424;
                case EClDataRateTx.NFC_Datarate_848:
                    return EClDataRateRx.NFC_Datarate_848;
                case EClDataRateTx.EMVCo_Datarate_1695:
                    return EClDataRateRx.EMVCo_Datarate_1695;
                case EClDataRateTx.EMVCo_Datarate_3390:
                    return EClDataRateRx.EMVCo_Datarate_3390;
                case EClDataRateTx.EMVCo_Datarate_6780:
                    return EClDataRateRx.EMVCo_Datarate_6780;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
        #endregion
    }
}
