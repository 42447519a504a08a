/*
 * Presents the ISO 14443 Type A request under the MIFARE Ultralight C branch and adds an optional
 * ATQA check. ExpectedATQA is the one stored setting; it is serialized as an XML element and shown
 * through OutParameter. ExecuteNative calls RequestA on the IR14443_TypeA interface and appends
 * the ATQA to Result. It then compares the ATQA with ExpectedATQA and throws a CMPException with
 * BadReturnCode on a mismatch.
 */
using System;

using MPModel.Exceptions;

using MPSDK.Protocol;
using MPSDK.Tools;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.R14443.TypeA;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare.Ultralight
{
    public class CR14443_MifareULC_Request : CR14443_A_Request, IScriptCommand
    {


        //===========
        #region PROPERTIES
        //==========

        private String m_expectedATQA;
        /// <summary>
        /// This property hides the ExpectedATQA of CR14443_A_Request. Code that holds this object
        /// through a CR14443_A_Request reference reads and writes the base field, while this
        /// class's OutParameter, clone and check use m_expectedATQA.
        /// </summary>
        [XmlElement]
        public String ExpectedATQA
        {
            get { return m_expectedATQA; }
            set
            {
                // String != compares content, so the notification fires only when the text
                // differs; null to empty counts as a change.
                if (m_expectedATQA != value)
                {
                    m_expectedATQA = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        //========================
        #region :Interfaces.ICommand
        //========================

        /// <summary>Give the command's type.</summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }
        /// <summary>Give a command default name which will appear on designer's tree.</summary>
        [XmlIgnore]
        public override string DefaultName { get { return "Ultralight C:Request"; } }

        /// <summary>List of input parameters.</summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string result = string.Empty;

                // Always the fixed text "MIFARE Request", whatever the settings are.
                result += "MIFARE Request";

                return result;
            }
        }

        /// <summary>List of output parameters.</summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                String result = String.Empty;
                // A null or empty expectation gives an empty string, and "0044" gives "ATQA :
                // 0044". A whitespace-only value is still listed here, although ExecuteNative
                // ignores it.
                if (!String.IsNullOrEmpty(m_expectedATQA))
                {
                    result = result + "ATQA : " + m_expectedATQA;
                }
                return result;
            }
        }
        #endregion
        #endregion


        #region METHODS
        /// <summary>Check if the command exists for the current hardware context.</summary>
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA) != null;
        }
        #endregion



        public override string ToolTipText { get { return "MIFARE Ultralight C Request"; } }
        public override string DescriptionText { get { return "The Type A Request command (REQA) is sent by the lower tester to probe the field for PICCs of Type A."; } }
        public override string[] Arborescence { get { return m_arborescence; } }
        private readonly string[] m_arborescence = new string[] { "MIFARE", "Ultralight C", "Request" };

        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_MifareULC_Request clone = new CR14443_MifareULC_Request();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            // Goes through the clone's setter, which notifies only when the copied value is
            // non-null.
            clone.ExpectedATQA = this.m_expectedATQA;
            return clone;
        }

        #region :Interfaces.ICommand
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA;

            // The ATQA is appended before the comparison, so the received value is recorded even
            // when the check then throws.
            String pATQA = nativeInterface.RequestA();
            Result.AppendLine(string.Format(" ATQA: {0}", pATQA));

            // test ATQA
            if (!String.IsNullOrWhiteSpace(m_expectedATQA) && !CStringTools.EqualsWithChar(m_expectedATQA, pATQA, "xX", true))
            {
                // Reached only when ExpectedATQA has non-whitespace text and
                // CStringTools.EqualsWithChar, called with "xX" and true, reports no match. A
                // blank expectation accepts any ATQA.
                throw new CMPException(MPModel.Enums.EErrorCode.BadReturnCode, "", "", null);
            }
        }
        #endregion
    }
}
