using System;

using MPSDK.Protocol;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.TypeA
{

    /// <summary>
    /// Script command that runs the full ISO 14443 Type A anticollision on the reader and reports
    /// the selected card's UID and final SAK byte.
    /// </summary>
    public class CR14443_A_Anticollision : CAbstractCommand, IScriptCommand
    {

        #region PROPERTIES
        /// <summary>Give the command's type.</summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }

        /// <summary>Give a command default name which will appear on designer's tree.</summary>
        [XmlIgnore]
        public override string DefaultName { get { return "ISO14443    ".Trim() + " Type A:Anticollision"; } }

        /// <summary>List of input parameters.</summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>List of output parameters.</summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return String.Empty;
            }
        }
        #endregion

        #region METHODS
        /// <summary>Check if the command exists for the current hardware context.</summary>
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA )as IR14443_TypeA) != null;
        }
        #endregion


        /// <summary>Give a the command's aim in a short text.</summary>
        public override string ToolTipText { get { return "Anticollision"; } }



        /// <summary>Give a better description about command and syntax.</summary>
        public override string DescriptionText { get { return "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte."; } }


        /// <summary>Give a hierarchical display for the Designer.</summary>
        public override string[] Arborescence { get { return m_arborescence; } }
        /// <summary>
        /// The first level keeps its trailing spaces, so the designer tree groups this under the
        /// same untrimmed "ISO14443    " node used by the other Type A commands; DefaultName trims
        /// only its own copy.
        /// </summary>
        private readonly string[] m_arborescence = new string[] { "ISO14443    ", "Type A", "Anticollision" };

        /// <summary>
        /// Only Name and ExpectedReturnCode are copied because this command has no parameters of
        /// its own.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_Anticollision clone = new CR14443_A_Anticollision();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            return clone;
        }
        #region Interfaces.ICommand

        /// <summary>
        /// The base call runs first so shared pre-execution work happens before the reader is
        /// driven.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The interface is fetched again here rather than cached, because the coupler can
            // change between Exists and execution.
            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as MPSDK.Protocol.IR14443_TypeA;

            // The response is read by position: index 1 holds the UID and index 2 the SAK; index 0
            // is not checked here.
            string[] response = nativeInterface.AntiCollision();
            Result.AppendLine(string.Format("UID: {0}", response[1]));
            Result.AppendLine(string.Format("SAK: {0}", response[2]));
        }
        #endregion

    }
}
