using System;
using System.Collections.Generic;
using System.Linq;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Protocol.RFeliCa;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443.FeliCa.Configure
{
    /// <summary>
    /// FeliCa variant of the data rate selection. Transmit and receive rates are kept equal, at 212
    /// or 424, and only the transmit combo box is shown.
    /// </summary>
    public class CR14443_F_SelectDataRate : CR14443_SelectDataRate, IScriptCommand
    {
		#region Class members
        
        /// <summary>
        /// The possibles value of the PCD --> PICC Data Rate
        /// </summary>
        static List<EClDataRateRx> _allowedValuesRx;

        /// <summary>
        /// The possibles value of the PICC --> PCD Data Rate
        /// </summary>
        static List<EClDataRateTx> _allowedValuesTx;

        #endregion // Class members

        #region Class interface
        
        readonly string[] m_arborescence = new[]{ "FeliCa", "Configure", "Select Data Rate" };

        #endregion // Class interface

        public CR14443_F_SelectDataRate():base()
        {
            // Fields are set directly so the paired setters do not run during construction.
            _PCDToPICCDataRate = CClDataRateTxList.ListClDataRateTxFeliCa[0];
            _PICCToPCDDataRate = CClDataRateRxList.ListClDataRateRxFeliCa[0];
        }

        #region Properties
        
        /// <summary>
        /// Data rate for sending data from PCD to PICC.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public override CClDataRateTx PCDToPICCDataRate
        {
            get { return _PCDToPICCDataRate; }
            set 
            {
                if (_PCDToPICCDataRate != value)
                {
                    this._PCDToPICCDataRate = value;
                    // Setting one direction also sets the other to the same rate. A rate outside
                    // 212 and 424 sets the other direction to null.
                    _PICCToPCDDataRate = GetRxFromTx(value);
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Data rate for sending data from PICC to PCD.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public override CClDataRateRx PICCToPCDDataRate
        {
            get { return _PICCToPCDDataRate; }
            set 
            {
                if (_PICCToPCDDataRate != value)
                {
                    this._PICCToPCDDataRate = value;
                    _PCDToPICCDataRate = GetTxFromRx(value);
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Data rate for sending data from PCD to PICC.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EClDataRateTx DataRateTx
        {
            get { return PCDToPICCDataRate.DataRate; }
            set
            {
                // First throws InvalidOperationException when the value is not in the FeliCa list.
                PCDToPICCDataRate = CClDataRateTxList.ListClDataRateTxFeliCa.First(t => t.DataRate == value);
            }
        }

        /// <summary>
        /// Data rate for sending data from PICC to PCD.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EClDataRateRx DataRateRx
        {
            get { return PICCToPCDDataRate.DataRate; }
            set
            {
                PICCToPCDDataRate = CClDataRateRxList.ListClDataRateRxFeliCa.First(t => t.DataRate == value);
            }
        }

        /// <summary>
        /// Script command type
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeFelicaCommand; }
        }

        /// <summary>
        /// Default name of the script command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return m_arborescence[0].Trim()+":"+m_arborescence[2].Trim(); }
        }

        /// <summary>
        /// Determine if the script is visible.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override bool Visible
        {
            // The command is hidden from the command menu.
            get { return false; }
        }

        /// <summary>
        /// Return the list of allowed value for PCD --> PICC data rate
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        protected override List<EClDataRateRx> AllowedValuesRx
        {
            // Null until Exists has succeeded once with a FeliCa coupler.
            get { return _allowedValuesRx; }
        }

        /// <summary>
        /// Return the list of allowed value for PICC --> PCD data rate
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        protected override List<EClDataRateTx> AllowedValuesTx
        {
            get { return _allowedValuesTx; }
        }

        #endregion // Properties
        
        #region Methods

        /// <summary>
        /// Set the Allowed list of DataRate
        /// </summary>
        /// <param name="coupler">The coupler</param>
        void SetAllowedDataRates(ICoupler coupler)
        {
            var contactlessCoupler = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Without a contactless coupler the lists keep their earlier values, which may still
            // be null.
            if(contactlessCoupler == null)
                return;

            _allowedValuesRx = new List<EClDataRateRx>
                                    { 
                                        EClDataRateRx._212,
                                        EClDataRateRx._424
                                    };
            _allowedValuesTx = new List<EClDataRateTx>
                                    { 
                                        EClDataRateTx._212, 
                                        EClDataRateTx._424
                                    };
        }

        /// <summary>
        /// Test if the command is valid for the Coupler.
        /// </summary>
        /// <param name="coupler">Coupler.</param>
        /// <returns>True if exists.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var iCoupler = coupler.GetProtocolInterface(EProtocolInterface.RFeliCa) as CRFeliCa;
            var itfExist = iCoupler != null;
			
			if (itfExist)
			{
                // Exists fills the allowed lists as a side effect, so it must be called before
                // AllowedValuesRx or AllowedValuesTx are read.
                SetAllowedDataRates(coupler);
			}
			
            return itfExist;
        }

        ///<summary>
        ///Return the arborescence of the command to construct XX menu 
        ///</summary>
        ///<returns>Return an array of string</returns>
        public override string[] Arborescence { get { return m_arborescence; } }

        /// <summary>
        /// Clone the current command.
        /// </summary>
        /// <returns>Return the cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var ret = new CR14443_F_SelectDataRate
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                PCDToPICCDataRate = base.PCDToPICCDataRate,
                PICCToPCDDataRate = base.PICCToPCDDataRate
            };
            return ret;
        }

        /// <summary>
        /// Clone the command with the same parameters but without the type of the command.
        /// </summary>
        /// <returns>Return the cloned command.</returns>
        public override IScriptCommand CloneWithoutType()
        {
            // Builds the generic base command with the same rates, so the FeliCa pairing no longer
            // applies to the copy.
            var ret = new CR14443_SelectDataRate()
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                PCDToPICCDataRate = PCDToPICCDataRate,
                PICCToPCDDataRate = PICCToPCDDataRate,
                Commented = Commented
            };
            return ret;
        }

        public override CClDataRateTx[] GetDataRateTxList()
        {
            return CClDataRateTxList.ListClDataRateTxFeliCa;
        }

        public override CClDataRateRx[] GetDataRateRxList()
        {
            return CClDataRateRxList.ListClDataRateRxFeliCa;
        }

        public override string GetDataRateTxToolTip()
        {
            return "This value can be 212 or 424.";
        }

        public override string GetDataRateRxToolTip()
        {
            return "This value can be 212 or 424.";
        }

        public override string GetPcdToPiccLabel()
        {
            return "Data Rate";
        }

        public override string GetPiccToPcdLabel()
        {
            return "";
        }

        public override bool IsVisiblePcdToPiccComboBox()
        {
            return true;
        }

        public override bool IsVisiblePiccToPcdComboBo()
        {
            return false;
        }

        public override string GetDescriptionPcdToPicc()
        {
            return "Represents the value of the data rate.";
        }

        public override string GetDescriptionPiccToPcd()
        {
            return String.Empty;
        }

        CClDataRateTx GetTxFromRx(CClDataRateRx rxDataRate)
        {
            switch (rxDataRate.DataRate)
            {
                case EClDataRateRx._212:
                    return CClDataRateTxList.GetClDataRateTxFeliCa(EClDataRateTx._212);
                case EClDataRateRx._424:
                    return CClDataRateTxList.GetClDataRateTxFeliCa(EClDataRateTx._424);
                default:
                    return null;
            }
        }

        CClDataRateRx GetRxFromTx(CClDataRateTx txDataRate)
        {
            switch (txDataRate.DataRate)
            {
                case EClDataRateTx._212:
                    return CClDataRateRxList.GetClDataRateRxFeliCa(EClDataRateRx._212);
                case EClDataRateTx._424:
                    return CClDataRateRxList.GetClDataRateRxFeliCa(EClDataRateRx._424);
                default:
                    return null;
            }
        }

        #endregion
    }
}
