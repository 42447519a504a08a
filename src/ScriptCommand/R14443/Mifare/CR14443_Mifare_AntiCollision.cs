/*
 * Wraps the MIFARE Classic anticollision as a script command. NbBits is its only stored setting
 * and is serialized as an XML element; the other properties give the designer fixed names, texts
 * and a tree path. Exists accepts the command only when the coupler exposes an IRMifare interface.
 * ExecuteNative looks up that same interface, passes NbBits to AntiCollision, and on success
 * writes the returned UID both to Result and to CPersistentContext.NativeUIDMiFare.
 */
using System;

using MPSDK.Protocol.RMifare;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
    public class CR14443_Mifare_AntiCollision : CAbstractCommand, IScriptCommand
    {

        #region PROPERTIES
        /// <summary>
        /// Backing value for NbBits. It defaults to 0 and is passed unchanged to
        /// IRMifare.AntiCollision.
        /// </summary>
        private Int32 m_nbBits;
        [XmlElement]
        public Int32 NbBits
        {
            get { return m_nbBits; }
            set
            {
                // The notification fires only on a real change, so assigning the current value
                // again (including 0 on a fresh instance) stays silent.
                if (m_nbBits != value)
                {
                    m_nbBits = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Give the command's type.</summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeMifareCommand; } }

        /// <summary>Give a command default name which will appear on designer's tree.</summary>
        [XmlIgnore]
        public override string DefaultName { get { return "MIFARE".Trim() + " Classic:Anticollision"; } }

        /// <summary>List of input parameters.</summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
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


        #region METHODS
        /// <summary>Check if the command exists for the current hardware context.</summary>
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler returns false rather than throwing; otherwise the protocol lookup
            // must yield an object castable to IRMifare.
            if (coupler == null) return false;
            return (coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.ProtocolRMifare) as IRMifare) != null;
        }
        #endregion

        /// <summary>Give a the command's aim in a short text.</summary>
        public override string ToolTipText { get { return "MIFARE Classic Anticollision Cascade level 1"; } }
        /// <summary>Give a better description about command and syntax.</summary>
        public override string DescriptionText { get { return "The aim of this function is to select one card between several one (cascade level 1)."; } }
        /// <summary>Give a hierarchical display for the Designer.</summary>
        public override string[] Arborescence { get { return m_arborescence; } }
        private readonly string[] m_arborescence = new string[] { "MIFARE", "Classic", "Anticollision" };


        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone's NbBits setter runs, so it raises its change notification only when the
            // copied value is not 0.
            CR14443_Mifare_AntiCollision clone = new CR14443_Mifare_AntiCollision { Name = this.Name, ExpectedReturnCode = this.ExpectedReturnCode, NbBits = this.m_nbBits };
            return clone;
        }

        #region :Interfaces.ICommand

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Assumes Exists returned true for this coupler: otherwise the as-cast gives null and
            // the next call throws NullReferenceException.
            IRMifare nativeInterface = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.ProtocolRMifare) as IRMifare;

            string[] resultArray = nativeInterface.AntiCollision(m_nbBits);

            // Element 0 is the status, and only an exact "00000001" counts as success; element 1
            // must then hold the UID. Any other status throws an Exception carrying
            // MifareGetLastErrorCode and leaves NativeUIDMiFare at its previous value.
            if (resultArray[0] == "00000001")
            {
                Result.AppendLine(string.Format(" UID: {0}", resultArray[1]));

                // Update Current UID in context
                CPersistentContext.NativeUIDMiFare = resultArray[1];
            }
            else
                throw new Exception(nativeInterface.MifareGetLastErrorCode());
        }
        #endregion
    }
}
