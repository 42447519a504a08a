/*
 * Implements the ISO 14443 Type A request command, which the Ultralight and Ultralight C request
 * commands derive from. ExpectedATQA is the only stored setting; it is serialized as an XML
 * element and shown through OutParameter. ExecuteNative first runs the base command's
 * ExecuteNative, then calls RequestA on the IR14443_TypeA interface. It appends the ATQA to Result
 * and throws a CMPException with BadReturnCode when a non-blank ExpectedATQA does not match.
 */
using System;

using MPModel.Exceptions;

using MPSDK.Protocol;
using MPSDK.Tools;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.TypeA
{


    public class CR14443_A_Request : CAbstractCommand, IScriptCommand
    {

        #region PROPERTIES 
        /// <summary>
        /// Null until set. Null, empty or whitespace all disable the ATQA check in ExecuteNative.
        /// </summary>
        private String m_expectedATQA;
        [XmlElement]
        public String ExpectedATQA
        {
            get { return m_expectedATQA; }
            set
            {
                // Notifies the designer only on a real change of text.
                if (m_expectedATQA != value)
                {
                    m_expectedATQA = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Give the command's type.</summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }

        /// <summary>Give a command default name which will appear on designer's tree.</summary>
        [XmlIgnore]
        public override string DefaultName { get { return "ISO14443    ".Trim()  + " Type A:Request"; } }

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
                String result = String.Empty;
                // Empty output for a null or empty expectation, otherwise for example "ATQA :
                // 0044". Whitespace-only text appears here but is not checked.
                if (!String.IsNullOrEmpty(m_expectedATQA))
                {
                    result = result + "ATQA : " + m_expectedATQA;
                }
                return result;
            }
        }
        #endregion

        #region METHODS
        /// <summary>Check if the command exists for the current hardware context.</summary>
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // A null coupler is rejected up front; otherwise the command exists only when the
            // lookup casts to IR14443_TypeA.
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA) != null;
        }
        #endregion

        #region HELP


        /// <summary>Give a the command's aim in a short text.</summary>
        public override string ToolTipText { get { return "Request"; } }



        /// <summary>Give a better description about command and syntax.</summary>
        public override string DescriptionText { get { return "The Type A Request command (REQA) is sent by the lower tester to probe the field for PICCs of Type A."; } }


        /// <summary>Give a hierarchical display for the Designer.</summary>
        public override string[] Arborescence { get { return m_arborescence; } }
        /// <summary>
        /// The first level keeps its trailing spaces, while DefaultName trims them: "ISO14443
        /// ".Trim() + " Type A:Request" gives "ISO14443 Type A:Request".
        /// </summary>
        private readonly string[] m_arborescence = new string[] { "ISO14443    ", "Type A", "Request" };
        #endregion


        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_Request clone = new CR14443_A_Request();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            // Copied through the clone's setter, so a non-null value also raises the clone's
            // change notification.
            clone.ExpectedATQA = this.m_expectedATQA;
            return clone;
        }

        #region Interfaces.ICommand

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base ExecuteNative runs first, before the interface lookup and the request.
            base.ExecuteNative(coupler, args, parent);

            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA;

            String pATQA = nativeInterface.RequestA();
            // Written without a leading space and before the check, so the received ATQA is
            // recorded even when the command then fails.
            Result.AppendLine(string.Format("ATQA: {0}", pATQA));

            // test ATQA
            if (!String.IsNullOrWhiteSpace(m_expectedATQA) && !CStringTools.EqualsWithChar(m_expectedATQA, pATQA, "xX", true))
            {
                // Raised only when ExpectedATQA has non-whitespace text and
                // CStringTools.EqualsWithChar, with "xX" and true, reports no match.
                throw new CMPException(MPModel.Enums.EErrorCode.BadReturnCode, "", "", null);
            }
        }
        #endregion
    }
}
