/*
 * Wraps the MIFARE Classic request as a script command. Its only stored setting is Mode, an
 * EMifareRequestMode serialized as an XML element. Exists accepts the command only when the
 * coupler exposes IRMifare. ExecuteNative formats Mode as hexadecimal and sends it through
 * MifareRequest, then either throws with the native error code or appends four characters of the
 * reply to Result.
 */
using System;

using MPSDK.Protocol.RMifare;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
    public class CR14443_Mifare_Request : CAbstractCommand, IScriptCommand
    {
        //===========
        #region PROPERTIES
        //==========
        // Mode
        private EMifareRequestMode _mode;

        [XmlElement]
        public EMifareRequestMode Mode
        {
            get { return _mode; }
            set
            {
                // Enum comparison by value; the description-changed notification is raised only
                // when Mode actually changes.
                if (_mode != value)
                {
                    _mode = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        //========================
        #region :Interfaces.ICommand
        //========================
        /// <summary>Give the command's type.</summary> 
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeMifareCommand; } }

        
        /// <summary>Give a command default name which will appear on designer's tree.</summary> 
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "MIFARE".Trim() + " Classic:Request";
            }
        }

        /// <summary>List of input parameters.</summary> 
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                String result = String.Empty;
                return result;
            }
        }

        /// <summary>List of output parameters.</summary> 
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion
        #endregion
        //========
        #region METHODS
        //=======
        /// <summary>Check if the command exists for the current hardware context.</summary> 
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler gives false; otherwise the lookup must cast to IRMifare.
            if (coupler == null) return false;
            return (coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.ProtocolRMifare) as IRMifare) != null;
        }

        public override string ToolTipText { get { return "MIFARE Classic Request"; } }
        public override string DescriptionText { get { return "The MIFARE Request command sent by the lower tester is used to probe the field for PICCs of type Mifare."; } }
        public override string[] Arborescence { get { return _arborescence; } }
        private readonly string[] _arborescence = new string[] { "MIFARE", "Classic", "Request" };

        #endregion

        public override IScriptCommand CloneWithSameArgs()
        {
            // Mode is copied with Name and ExpectedReturnCode, so the clone sends the same request
            // code.
            CR14443_Mifare_Request clone = new CR14443_Mifare_Request { Name = this.Name, ExpectedReturnCode = this.ExpectedReturnCode, Mode = this._mode };
            return clone;
        }
        #region :Interfaces.ICommand
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Precondition: Exists was true for this coupler, or nativeInterface is null here.
            IRMifare nativeInterface = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.ProtocolRMifare) as IRMifare;

            // The enum's integer is written as uppercase hex padded to at least two digits: 10
            // becomes "0A" and 5 becomes "05". Values above 255 produce more than two digits.
            string[] resultArray = nativeInterface.MifareRequest(((int)_mode).ToString("X02"));

            // Any status other than "00000001" throws with MifareGetLastErrorCode as its message.
            // On success, Substring(4, 4) appends characters 4 to 7 of element 1: "ABCDEFGH" gives
            // "EFGH". A reply shorter than eight characters makes Substring throw
            // ArgumentOutOfRangeException.
            if (resultArray[0] != "00000001")
                throw new Exception(nativeInterface.MifareGetLastErrorCode());
            else
                Result.AppendLine(resultArray[1].Substring(4, 4));
        }
        #endregion

    }
}
