/*
 * Sends the fixed EMV Select PPSE APDU over the ISO 14443 Type A interface and then searches the
 * BER-TLV response for the first application identifier tag (4F). When it finds one, its value is
 * stored as a hex string in CPersistentContext.NativeEmvAid for the later Select AID command. If a
 * tag 9F29 (Extended Selection) is also found, its value is appended to the same string. GetDO
 * performs the tag search depth-first through nested, constructed objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using MPModel.Conversions;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_4;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443.EmvCo
{
    /// Select PPSE
    /// SLtest 2.0
    public class EmvCoSelectPpse : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = new[]
                                                     {
                                                         "ISO14443    ",
                                                         "EMVCo",
                                                         "Select PPSE"
                                                     };


        /// <summary>
        /// Depth-first search of a TLV byte stream: each top-level object is compared with the tag,
        /// and if it does not match, its value is parsed again as a nested TLV list. The first
        /// match in document order is returned. For the sample response in ExecuteNative, 4F is
        /// found inside 6F, then A5, then BF0C, then 61. The result is null when no object matches
        /// or the data has no objects.
        /// </summary>
        private CDataObjectTLV GetDO(byte[] tag, byte[] data)
        {
            CDataObjectTLV dataObject = null;

            List<CDataObjectTLV> dataObjectList = CDataObjectTLV.GetDOList(data);
            foreach (CDataObjectTLV candidateDataObject in dataObjectList)
            {
                if (candidateDataObject.TagEquals(tag))
                {
                    dataObject = candidateDataObject;
                    break;
                }
                else
                {
                    // Only objects that parsed completely and have a non-empty value are searched
                    // recursively. This keeps truncated or empty objects from being parsed as a
                    // child list.
                    if (candidateDataObject.IsComplete && (candidateDataObject.LengthValue > 0))
                    {
                        dataObject = GetDO(tag, candidateDataObject.Value);
                        // Stops at the first match found in a child, so later siblings are not
                        // searched.
                        if (dataObject != null)
                            break;
                    }
                }
            }

            return dataObject;
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return ("EMVCo".Trim()) + ":Select PPSE"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return String.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Available only when the coupler exposes the ISO 14443 Type A protocol interface; a null
        /// coupler gives false.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            IR14443_TypeA r14443A = coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA) as IR14443_TypeA;
            if (r14443A == null)
                return false;
            return true;
        }

        public override string ToolTipText
        {
            get { return "Send a select PPSE"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Sends a Select PPSE command (“2PAY.SYS.DDF01”) and gets the AID from the card. " +
                       "If the card answers with several AIDs, only the first in the list will be stored. " +
                       "If the card supports and provides Extended Selection data, the Extended Selection data will be stored";
            }
        }


        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// No command-specific parameters exist, so only the name and expected return code are
        /// cloned.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            EmvCoSelectPpse cloned = new EmvCoSelectPpse { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
            return cloned;
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            IR14443_TypeA r14433 = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA);
            // -> 00 A4 04 00 0E 32 50 41 59 2E 53 59 53 2E 44 44 46 30 31
            // -> '0.'.'P'.'A'.'Y'.'.'.'S'.'Y'.'S'.'.'.'D'.'D'.'F'.'0'.'1'
            // <- 6F 2B 84 0E 32 50 41 59 2E 53 59 53 2E 44 44 46 30 31 A5 19 BF 0C 16 61 14 4F 07 A0 00 00 00 04 10 10 50 0A 45 4D 56 20 43 61 72 64 87 01 01

            //CLA  INS  P1  P2  Lc  Data                              Le
            // 00  A4   04  00  0E  325041592E5359532E444446303100    00
            // '0.'.'P'.'A'.'Y'.'.'.'S'.'Y'.'S'.'.'.'D'.'D'.'F'.'0'.'1'
            CFrame responseFrame;
            // The APDU hex string is fixed, and 20 is passed as the second argument to the frame
            // send.
            responseFrame = r14433.SendFrameProtocol("00A404000E325041592E5359532E444446303100", 20);
            Result.AppendLine(String.Format(" Received frame : {0}", responseFrame.ToString("-")));

            // Only the first 4F found is used, so when the card lists several applications the
            // remaining AIDs are ignored.
            CDataObjectTLV dataObject = GetDO(new byte[] { 0x4F }, //Application Identifier (ADF Name)
                                              responseFrame.Data
                                             );
            // If no AID is found, the context is left unchanged, so a value stored by an earlier
            // run of this command stays in place.
            if (dataObject != null)
            {
                // The AID overwrites any previous context value before the Extended Selection
                // bytes are appended, so the stored string is the AID optionally followed by that
                // data.
                CPersistentContext.NativeEmvAid = CHexTools.ConvertBytesToHexString(dataObject.Value);

                //Get Extended Selection data if provided
                CDataObjectTLV extendedSelectionData = GetDO(new byte[] { 0x9F, 0x29 }, //Extended Selection
                                              responseFrame.Data
                                             );
                if (extendedSelectionData != null)
                {
                    CPersistentContext.NativeEmvAid += CHexTools.ConvertBytesToHexString(extendedSelectionData.Value);
                }
            }
        }
    }
}
