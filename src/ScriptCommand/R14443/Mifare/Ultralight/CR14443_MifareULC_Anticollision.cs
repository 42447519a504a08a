/*
 * Presents the ISO 14443 Type A anticollision under the MIFARE Ultralight C branch of the designer
 * tree. It derives from CR14443_A_Anticollision but overrides the names, texts, tree path, Exists
 * check, cloning and execution, all of which use the IR14443_TypeA interface. It stores no
 * settings of its own.
 */
using System;

using MPSDK.Protocol;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.R14443.TypeA;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare.Ultralight
{
    public class CR14443_MifareULC_Anticollision : CR14443_A_Anticollision, IScriptCommand
    {
        //===========================
        #region :Interfaces.ICommand
        //===========================
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }
  
        [XmlIgnore]
        public override string DefaultName { get { return "Ultralight C:Anticollision"; } } 

  
        [XmlIgnore]
        public override string InParameter 
        {
            get
            {
                return String.Empty;
            }
        }
 
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return String.Empty;
            }
        }
 
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // A null coupler gives false; otherwise the command exists only when the lookup casts
            // to IR14443_TypeA.
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA) != null;
        }
        #endregion

        public override string ToolTipText { get { return "MIFARE Ultralight C Anticollision"; } }
        public override string DescriptionText { get { return "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte."; } }
 
        public override string[] Arborescence { get { return m_arborescence; } }
        private readonly string[] m_arborescence = new string[] { "MIFARE", "Ultralight C", "Anticollision" };


        public override IScriptCommand CloneWithSameArgs()
        {
            // The result is a new instance of this type carrying only Name and ExpectedReturnCode,
            // since the class holds no other settings.
            CR14443_MifareULC_Anticollision clone = new CR14443_MifareULC_Anticollision();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as MPSDK.Protocol.IR14443_TypeA;

            // The response must have at least three elements: element 1 is reported as UID and
            // element 2 as SAK, each line with a leading space. Element 0 is not examined, so
            // nothing here turns a reply into a failure.
            string[] response = nativeInterface.AntiCollision();
            Result.AppendLine(string.Format(" UID: {0}", response[1]));
            Result.AppendLine(string.Format(" SAK: {0}", response[2]));
        }
    }
}
