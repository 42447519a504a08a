/*
 * Runs MIFARE Classic anticollision at cascade level 2 with a configurable bit count and records
 * the UID it finds. ExecuteNative passes NbBits to the MIFARE Classic interface. On success it
 * appends the UID to the result and stores it in CPersistentContext.NativeUIDMiFareCl2, the value
 * the cascade level 2 select command sends, so this command has to run before that select. Any
 * other status code throws with the interface's last error text.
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
    public class CR14443_Mifare_AntiCollisionCl2 : CAbstractCommand, IScriptCommand
    {
        private readonly string[] m_arborescence = new[]
        {
            "MIFARE",
            "Classic",
            "Anticollision Cascade level 2"
        };

        /// <summary>
        /// Bit count handed to AntiCollisionCl2 unchanged; it is serialized as NbBits and copied by
        /// CloneWithSameArgs.
        /// </summary>
        private int m_nbBits;

        public CR14443_Mifare_AntiCollisionCl2()
        {
        }

        #region Properties
        [XmlElement]
        public int NbBits
        {
            get { return m_nbBits; }
            set
            {
                // Only a real change notifies the UI.
                if (m_nbBits != value)
                {
                    m_nbBits = value;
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
                return "MIFARE".Trim() + " Classic:Anticollision Cascade level 2";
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

            // Offered only when the coupler has an RF_MIFARE_CLASSIC interface implementing
            // IRMifare, which ExecuteNative casts to.
            var iintf = coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC) as IRMifare;


            return iintf != null;
        }
        public override string ToolTipText
        {
            get
            {
                return "MIFARE Classic Anticollision Cascade level 2";
            }

        }
        public override string DescriptionText
        {
            get
            {
                return "The aim of this function is to select one card between several one (cascade level 2).";
            }
        }
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        /// <summary>
        /// Builds a fresh instance carrying Name, ExpectedReturnCode and NbBits.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var newSend = new CR14443_Mifare_AntiCollisionCl2
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                NbBits = m_nbBits
            };
            return newSend;
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {

            base.ExecuteNative(coupler, args, parent);
            var iIntf = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RF_MIFARE_CLASSIC);

            // [0] holds a status string and [1] the UID. Only "00000001" counts as success.
            string[] iResult = iIntf.AntiCollisionCl2(m_nbBits);

            if (iResult[0] == "00000001")
            {
                Result.AppendLine("UID: " + iResult[1]);
                // Shared across commands: overwritten on each success and read by the cascade
                // level 2 select. A failed run throws first, so the previously stored UID stays in
                // place.
                CPersistentContext.NativeUIDMiFareCl2 = iResult[1];

            }
            else
                throw new Exception(iIntf.MifareGetLastErrorCode());

        }
    }

}
