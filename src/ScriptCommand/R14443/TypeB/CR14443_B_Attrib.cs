/*
 * Builds and sends an ISO 14443 Type B ATTRIB from a hex command held in a lazily created
 * CAttribCommand, then switches the coupler's data rates from one byte of that command. The hex
 * string and the CAttribCommand are kept in step: setting AttribCommand rewrites the object's
 * bytes and NbBytes, and reading it returns the object's bytes without CRC. At execution the
 * stored PUPI and protocol type from CPersistentContext are spliced into the command, the answer
 * is logged, the rates are selected, and an optional expected answer is checked last. Editing goes
 * through one custom property field backed by AttribPropertyViewModel.
 */
using System;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Exceptions;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.SmartCard.P14443_3.TypeB;
using MPSDK.Tools;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using System.Collections.Generic;

namespace LanraRa.ScriptCommand.R14443.TypeB
{
    /// <summary>
    /// Implements the Type B ATTRIB command
    /// </summary>
    public class CR14443_B_Attrib : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = new[] { "ISO14443    ", "Type B", "Attrib" };
        /// <summary>
        /// ATTRIB parameters
        /// </summary>
        private CAttribCommand _attrib;
        [XmlElement]
        public CAttribCommand Attrib
        {
            get
            {
                // The object is built on first access from _attribCommand, so the default or the
                // last string assigned to AttribCommand seeds it.
                if (_attrib == null)
                {
                    _attrib = new CAttribCommand();
                    _attrib.SetBytesWithoutCRC(CHexTools.ConvertHexStringToBytes(_attribCommand));
                }
                return _attrib;
            }
            set
            {
                _attrib = value;
            }
        }

        /// <summary>
        /// The default command has 18 hex characters, or nine bytes, which matches the NbBytes
        /// default of 9.
        /// </summary>
        private string _attribCommand = "1D0000000000080000";
        [XmlElement]
        public string AttribCommand
        {
            get
            {
                // Reads back through Attrib, so after Attrib is replaced by its setter this
                // returns the new object's bytes, not _attribCommand.
                return CHexTools.ConvertBytesToHexString(Attrib.GetBytesWithoutCrc());
            }
            set
            {
                // _attribCommand is set before Attrib is touched, so a still-null Attrib is
                // created from the new value. NbBytes follows the string length:
                // "1D0000000000080000" gives 18 / 2 = 9.
                _attribCommand = value;
                Attrib.SetBytesWithoutCRC(CHexTools.ConvertHexStringToBytes(value));
                NbBytes = _attribCommand.Length / 2;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        private int _nbBytes = 9;
        [XmlElement]
        public int NbBytes
        {
            get { return _nbBytes; }
            set { _nbBytes = value; }
        }


        /// <summary>
        /// Answer to ATTRIB expected from the PICC.
        /// </summary>
        private string _expectedAttrib;
        [XmlElement]
        public string ExpectedAttrib
        {
            get { return _expectedAttrib; }
            set
            {
                // Assigning the same value again does not raise the description change event.
                if (_expectedAttrib == value)
                    return;
                _expectedAttrib = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Type of command that the script command represents.
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeBCommand; }
        }

        /// <summary>
        /// Default name of a script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO14443" + "    ".Trim() + " Type B" + ":Attrib"; }
        }


        /// <summary>
        /// In parameter for print.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string res = string.Empty;
                res += "Command: " + CHexTools.ConvertBytesToHexString(Attrib.GetBytesWithoutCrc());
                // Bit rates are printed only when Param2 is set.
                if (Attrib.Param2 != null)
                {
                    res += "\r\n" + "PCD->PICC: " + EnumTypeConverter.GetDisplayName(Attrib.Param2.BitRatePcdToPicc);
                    res += "\r\n" + "PICC->PCD: " + EnumTypeConverter.GetDisplayName(Attrib.Param2.BitRatePiccToPcd);
                }
                return res;
            }
        }

        /// <summary>
        /// Out parameter for print.
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string res = string.Empty;
                if (!string.IsNullOrEmpty(_expectedAttrib))
                {
                    res += _expectedAttrib;
                }
                return res;
            }
        }

        /// <summary>
        /// In parameter for print.
        /// </summary>
        /// <returns></returns>
        protected override string GetInParameterForPrint()
        {
            return string.Empty;
        }

        /// <summary>
        /// Exists on a coupler.
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            // Available only when the coupler supplies an IR14443_TypeB interface; a null coupler
            // returns false.
            if (coupler == null)
                return false;

            var rfideInterface = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RR14443TypeB) as IR14443_TypeB;
            return rfideInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Attrib";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "This API is mandatory before any exchange of APDU because the system must take into account some information containing in the ATTRIB command (FSD, CID etc.)";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Returns a single custom field whose editor is the view model from BuildInterface.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var propField = new List<PropertyField>
            {
                new CustomPropertyField(
                    BuildInterface(), this)
            };

            return propField;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // NbBytes is copied first, but the AttribCommand assignment after it recomputes
            // NbBytes from the string length, so the clone ends with length / 2.
            var clone = new CR14443_B_Attrib()
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                NbBytes = _nbBytes,
                AttribCommand = AttribCommand,
                ExpectedAttrib = _expectedAttrib
            };
            return clone;
        }

        internal virtual AttribPropertyViewModel BuildInterface()
        {
            return new AttribPropertyViewModel(this);
        }


        /// <summary>
        /// Executes the native methods.
        /// </summary>
        /// <param name="coupler">Coupler to use.</param>
        /// <param name="args">Arguments passed during execution.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var RfidTypeB = (IR14443_TypeB)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RR14443TypeB);

            string attribCommand = AttribCommand;
            string nativePupiVar = CPersistentContext.NativePupiVar;
            byte nativeProtocolType = CPersistentContext.NativeProtocolType;

            string attribInitParams1;
            string attribInitParams2;
            string attribInitParams3;
            string attribInitParams;
            // The frame is assembled by position in the hex string. With the default
            // "1D0000000000080000", characters 0-1 give "1D" and the tail from character 10 is
            // "00080000". The tail's first five characters give "00080", and the part from its
            // index 6 gives "00". The result is "1D" + NativePupiVar + "00080" +
            // NativeProtocolType + "00", so characters 2-9 are replaced by the stored PUPI and
            // character 15 by the protocol type. Commands under 16 characters make these Substring
            // calls throw.
            attribInitParams1 = attribCommand.Substring(0, 2);
            attribInitParams2 = attribCommand.Substring(10);
            attribInitParams3 = attribInitParams2.Substring(0, 5);
            //protocol type 
            string val4 = attribInitParams2.Substring(6);
            // NativeProtocolType is a byte joined by string concatenation, so its decimal text is
            // inserted; for example, 1 becomes "1".
            attribInitParams = attribInitParams1 + nativePupiVar + attribInitParams3 + nativeProtocolType + val4;

            Result.AppendLineResDecod(string.Format("|-> Command: {0}", attribInitParams));
            Result.AppendLineResDecod(string.Format("|-> PCD->PICC: {0}", EnumTypeConverter.GetDisplayName(Attrib.Param2.BitRatePcdToPicc)));
            Result.AppendLineResDecod(string.Format("|-> PICC->PCD: {0}", EnumTypeConverter.GetDisplayName(Attrib.Param2.BitRatePiccToPcd)));

            // NbBytes, not the length of the built string, is passed as the frame size.
            string attribReceived = RfidTypeB.Attrib(this.NbBytes, attribInitParams);
            Result.AppendLine(string.Format("Answer to ATTRIB {0}", attribReceived));

            // Rate decoding and the answer check read the configured command, not the built frame,
            // and both are skipped for commands shorter than 14 characters.
            if (AttribCommand != null && AttribCommand.Length >= 14)
            {
                // Characters 12-13 are byte 6 of the command; in the default command that byte is
                // 0x08.
                byte piccParam4Type = Convert.ToByte(AttribCommand.Substring(12, 2), 16);
                EClDataRateTx dataRateTx = EClDataRateTx.DataRateTxParam106;
                EClDataRateRx dataRateRx = EClDataRateRx.DataRateRxParam106;

                // Bits 7-6 pick the receive rate: 00 gives 106, 01 gives 212, 10 gives 424 and 11
                // gives 848. For 0x08 these bits are 00, so the rate is 106.
                int byteBswitch = piccParam4Type & 0b_1100_0000;

                switch (byteBswitch)
                {
                    case 0b_0000_0000:
                        dataRateRx = EClDataRateRx.DataRateRxParam106;
                        break;
                    case 0b_0100_0000:
                        dataRateRx = EClDataRateRx.DataRateRxParam212;
                        break;
                    case 0b_1000_0000:
                        dataRateRx = EClDataRateRx.DataRateRxParam424;
                        break;
                    case 0b_1100_0000:
                        dataRateRx = EClDataRateRx.DataRateRxParam848;
                        break;
                }

                // Bits 5-4 pick the transmit rate with the same mapping; 0x50 gives 01 in both
                // fields, so 212 in each direction.
                byteBswitch = piccParam4Type & 0b_0011_0000;

                switch (byteBswitch)
                {
                    case 0b_0000_0000:
                        dataRateTx = EClDataRateTx.DataRateTxParam106;
                        break;
                    case 0b_0001_0000:
                        dataRateTx = EClDataRateTx.DataRateTxParam212;
                        break;
                    case 0b_0010_0000:
                        dataRateTx = EClDataRateTx.DataRateTxParam424;
                        break;
                    case 0b_0011_0000:
                        dataRateTx = EClDataRateTx.DataRateTxParam848;
                        break;
                }

                // The rates are applied before the expected answer is compared, so a mismatch
                // below still leaves the new rates selected.
                RfidTypeB.SelectDataRate(dataRateTx, dataRateRx);

                // A null or whitespace expected answer skips the check. Otherwise EqualsWithChar
                // with "xX" against the received answer decides, and a mismatch raises
                // TypeBUnexpectedResponseFromPICC.
                if (!string.IsNullOrWhiteSpace(_expectedAttrib))
                {
                    if (!_expectedAttrib.EqualsWithChar(attribReceived, "xX"))
                        throw new CMPException(MPModel.Enums.EErrorCode.TypeBUnexpectedResponseFromPICC);
                }

            }
        }
    }
}
