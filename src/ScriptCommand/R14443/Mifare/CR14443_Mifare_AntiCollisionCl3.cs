/*
 * Runs MIFARE Classic anticollision at cascade level 3 with a configurable bit count and keeps the
 * UID it finds. ExecuteNative hands NbBits to the MIFARE Classic interface. A "00000001" status
 * puts the UID in the result and in CPersistentContext.NativeUIDMiFareCl3, which the cascade level
 * 3 select command sends, so the select depends on this command having succeeded earlier. Any
 * other status throws with the interface's last error text.
 */
using System;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
    public class CR14443_Mifare_AntiCollisionCl3 : CAbstractCommand, IScriptCommand
    {

        private readonly string[] _arborescence = new[]
        {
            "MIFARE",
            "Classic",
            "Anticollision Cascade level 3"
        };


        /// <summary>
        /// Bit count passed straight to AntiCollisionCl3; it is serialized as NbBits and carried
        /// over by CloneWithSameArgs.
        /// </summary>
        private int _nbBits;

        public CR14443_Mifare_AntiCollisionCl3()
        {
        }

        #region Properties
        [XmlElement]
        public int NbBits
        {
            get { return _nbBits; }
            set
            {
                // Raises the UI change event only when the number actually changes.
                if (_nbBits != value)
                {
                    _nbBits = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeMifareCommand; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "MIFARE".Trim() + " Classic:Anticollision Cascade level 3";
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inpara = string.Empty;


                return inpara;
            }
        }



        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion


        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Available only where the coupler exposes an RF_MIFARE_CLASSIC interface implementing
            // IRMifare; the cast in ExecuteNative relies on this.
            var iintf = coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC) as IRMifare;


            return iintf != null;
        }
        public override string ToolTipText
        {
            get
            {
                return "MIFARE Classic Anticollision Cascade level 3";
            }

        }
        public override string DescriptionText
        {
            get
            {
                return "The aim of this function is to select one card between several one (cascade level 3).";
            }
        }
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// The new instance gets Name, ExpectedReturnCode and NbBits from this one.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var newSend = new CR14443_Mifare_AntiCollisionCl3
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                NbBits = _nbBits
            };
            return newSend;
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {

            base.ExecuteNative(coupler, args, parent);
            var iIntf = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC);

            // The returned array carries the status code in [0] and the UID in [1]; "00000001" is
            // the only accepted status.
            string[] iResult = iIntf.AntiCollisionCl3(_nbBits);

            if (iResult[0] == "00000001")
            {
                Result.AppendLine($"UID: {iResult[1]}");
                // Replaced on every success and later read by the cascade level 3 select. When the
                // call fails, the exception leaves the earlier value untouched.
                CPersistentContext.NativeUIDMiFareCl3 = iResult[1];

            }
            else
                throw new Exception(iIntf.MifareGetLastErrorCode());

        }
    }

}
