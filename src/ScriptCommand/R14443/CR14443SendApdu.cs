/*
 * Builds one ISO 7816-4 command APDU, sends it to a contactless Type A card through the coupler,
 * and checks the card's reply against expected values. The command bytes live in the single CCApdu
 * held in _cApdu; the hex-string and flag properties read and write that object and raise the
 * description-changed event so the displayed text is rebuilt. The expected response is kept
 * separately in _hexDataOut, _sizeDataOut and _sw. ExecuteNative compares the card's answer
 * against these. InParameter and OutParameter turn that state into the text shown for the command.
 * GetProperties hands the whole command to an APDU library view model for editing.
 */
namespace LanraRa.ScriptCommand.R14443
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using LanraRa.BusinessObjects;
    using LanraRa.Libraries.ApduLibrary;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using LanraRa.ViewModels;
    using LanraRa.ViewModels.Interfaces;
    using MPModel.Conversions;
    using MPModel.Enums;
    using MPModel.Exceptions;
    using MPSDK;
    using MPSDK.Protocol;
    using MPSDK.SmartCard.P7816_4;
    using MPSDK.Tools;

    /// <summary>
    /// Build and send an APDU according to the ISO 7816-4 describes it
    /// </summary>
	[Serializable]
	public class CR14443SendApdu : CRAbstractProtocolCommand, ICommonApdu
    {
        /// <summary>
        /// Path of the command in the command tree, returned as is by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = {"Contactless Common", "APDU"};
        private string _apduLibrary = String.Empty;
        /// <summary>
        /// Holds every command byte and flag; replacing it through the Apdu setter makes all
        /// properties below read and write the new object.
        /// </summary>
        private CCApdu _cApdu = new CCApdu();
        private string _hexDataOut;
        /// <summary>
        /// Count of expected response bytes; a nonzero value turns on both the data comparison in
        /// ExecuteNative and the data part of OutParameter.
        /// </summary>
        private int _sizeDataOut;
        /// <summary>
        /// Expected status word; null or whitespace disables the status word check in
        /// ExecuteNative.
        /// </summary>
        private string _sw;
        #region Properties
        /// <summary>
        /// Returns a value indicating the script command type, wich is one of the values defined in the enumerartion
        /// </summary>
        /// <seealso cref="EScriptCommandType">Enumerator of script command type</seealso>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }
        /// <summary>
        /// Check whether this command is visibale on treeview
        /// </summary>
        [XmlIgnore]
        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the APDU.
        /// </summary>
        /// <value>The APDU.</value>
        [XmlIgnore]
        public CCApdu Apdu
        {
            get
            {
                return _cApdu;
            }
            set
            {
                _cApdu = value;
            }

        }

        /// <summary>
        /// Command CLA
        /// </summary>
        [XmlElement]
        public string Cla
        {
            get
            {
                return _cApdu.Cla.ByteToHex();
            }
            set
            {
                // Only a two-character string is accepted; any other length, for example "A" or
                // "0A4", leaves the byte unchanged and raises no event. Ins, P1 and P2 follow the
                // same rule.
                if (value.Length == 2)
                {
                    _cApdu.Cla = value.HexToByte();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Command INS
        /// </summary>
        [XmlElement]
        public string Ins
        {
            get
            {
                return _cApdu.Ins.ByteToHex();
            }
            set
            {
                if (value.Length == 2)
                {
                    _cApdu.Ins = value.HexToByte();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Command P1
        /// </summary>
        [XmlElement]
        public string P1
        {
            get
            {
                return _cApdu.P1.ByteToHex();
            }
            set
            {
                if (value.Length == 2)
                {
                    _cApdu.P1 = value.HexToByte();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Command P2
        /// </summary>
        [XmlElement]
        public string P2
        {
            get
            {
                return _cApdu.P2.ByteToHex();
            }
            set
            {
                if (value.Length == 2)
                {
                    _cApdu.P2 = value.HexToByte();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the Lc.
        /// </summary>
        /// <value>The Lc.</value>
        [XmlElement]
        public int Lc
        {
            get
            {
                return _cApdu.Lc;
            }
            set
            {
            }
        }
        /// <summary>
        /// Command DataIn
        /// </summary>
        /// <value>The data in.</value>
        [XmlElement]
        public string HexDataIn
        {
            get
            {
                // Lc of zero means the APDU carries no command data, so an empty string is
                // returned instead of converting Command.
                if (_cApdu.Lc == 0)
                {
                    return string.Empty;
                }

                return CHexTools.ConvertBytesToHexString(_cApdu.Command);
            }
            set
            {
                if (value != null)
                {
                    // The even-length test runs on the raw string and spaces are removed only
                    // afterwards, so "0102" yields two bytes while "01 02", with five characters,
                    // is ignored.
                    if (value.Length % 2 == 0)
                    {
                        _cApdu.Command = value.Replace(" ", "").ConvertHexStringToBytes();
                        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Command LE
        /// </summary>
        [XmlElement]
        public int Le
        {
            get
            {
                return _cApdu.Ne;
            }
            set
            {
                // Ne is stored directly with no range check. A value of 0 is shown as "- 00" by
                // InParameter when NoLe is false.
                _cApdu.Ne = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Get and set SizeDataOut
        /// </summary>
        [XmlElement]
        public int SizeDataOut
        {
            get
            {
                return _sizeDataOut;
            }
            set
            {
                _sizeDataOut = value;
            }
        }
        /// <summary>
        /// Command dataout from Card
        /// </summary>
        [XmlElement]
        public string HexDataOut
        {
            get
            {
                return _hexDataOut;
            }
            set
            {
                _hexDataOut = value;
                if (_hexDataOut != null)
                {
                    // The size is the character count halved with integer division, so "9000AB"
                    // gives 3 and an odd "ABC" gives 1.
                    _sizeDataOut = _hexDataOut.Length/2;
                }
                else
                {
                    // Clearing the expected data resets the size to zero, which switches off the
                    // response data comparison.
                    _sizeDataOut = 0;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get and set SW
        /// </summary>
        [XmlElement]
        public string SW
        {
            get
            {
                return _sw;
            }
            set
            {
                // The event is raised only on a real change, so assigning the same status word
                // again does not refresh the description.
                if (_sw != value)
                {
                    _sw = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Frame is the whole command as one hex string; it is what CloneWithSameArgs copies to
        /// rebuild CLA, INS, P1, P2, data and Le together.
        /// </summary>
        [XmlElement]
        public string Frame
        {
            get
            {
                return _cApdu.Frame.ConvertBytesToHexString();
            }
            set
            {
                if (value != null)
                {
                    // When the conversion or the frame assignment throws CMPException, the
                    // exception is dropped and the event still fires; the frame is assigned only
                    // when conversion succeeds.
                    if (value.Length % 2 == 0)
                    {
                        try
                        {
                            _cApdu.Frame = value.ConvertHexStringToBytes();
                        }
                        catch (CMPException)
                        {
                        }
                        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// ForceExtended is copied into the APDU that ExecuteNative builds for each send.
        /// </summary>
        [XmlElement]
        public bool ForceExtended
        {
            get
            {
                return _cApdu.ForceExtended;
            }
            set
            {
                if (_cApdu.ForceExtended != value)
                {
                    _cApdu.ForceExtended = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        [XmlIgnore]
        public string ApduLibrary
        {
            get
            {
                // The library name is resolved lazily: the name stored in CPersistentContext wins,
                // otherwise the default library file is used. After a CMPException an empty string
                // is returned and the field stays empty, so the next read tries again.
                if (String.IsNullOrEmpty(_apduLibrary))
                {
                    try
                    {
                        _apduLibrary = !String.IsNullOrEmpty(CPersistentContext.ApduLibraryName)
                                           ? CPersistentContext.ApduLibraryName
                                           : CApduLibrary.GetDefaultApduLibraryFilename();
                    }
                    catch (CMPException)
                    {
                        return string.Empty;
                    }
                }
                return _apduLibrary;
            }
            set
            {
                // The setter also writes the shared persistent context, so other readers of
                // ApduLibraryName see the new value. Setting an empty value makes the next get
                // resolve the name again.
                _apduLibrary = value;
                CPersistentContext.ApduLibraryName = _apduLibrary;
            }
        }

        /// <summary>
        /// Check Apdu has Le or not
        /// </summary>
        [XmlElement]
        public bool NoLe
        {
            get
            {
                return _cApdu.NoLe;
            }
            set
            {
                // NoLe is read both by InParameter and by the APDU built in ExecuteNative.
                _cApdu.NoLe = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Check APdu has Lc or not
        /// </summary>
        [XmlElement]
        public bool NoLc
        {
            get
            {
                return _cApdu.NoLc;
            }
            set
            {
                // NoLc hides the Lc field in InParameter and is passed to the APDU sent in
                // ExecuteNative; the command data itself is still shown and sent.
                _cApdu.NoLc = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion
        #region ICScriptCommand Members

        /// <summary>
        /// Name for each Button
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Contactless Common".Trim() + ":Send APDU";
            }
        }

        /// <summary>
        /// Returns the IN parameter of the script command
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var sbIn = new StringBuilder();

                // _protocolName comes from the base protocol command and, when set, prefixes the
                // text, for example "name : 00A40400".
                if (!String.IsNullOrEmpty(_protocolName))
                {
                    sbIn.Append(_protocolName + " : ");
                }
                sbIn.Append(_cApdu.Cla.ByteToHex());
                sbIn.Append(_cApdu.Ins.ByteToHex());
                sbIn.Append(_cApdu.P1.ByteToHex());
                sbIn.Append(_cApdu.P2.ByteToHex());
                // The four header bytes are written back to back, then Lc and data follow only
                // when Lc is nonzero. The prefix before LcString depends on size: none below 256,
                // "00" from 256 to 65535, and "0000" above that, so an Lc of 300 is written as
                // "-00" followed by LcString.
                if (_cApdu.Lc != 0)
                {
                    if (!_cApdu.NoLc)
                    {
                        if (_cApdu.Lc < 256)
                        {
                            sbIn.Append("-" + _cApdu.LcString);
                        }
                        else if (_cApdu.Lc < 65536)
                        {
                            sbIn.Append("-00" + _cApdu.LcString);
                        }
                        else
                        {
                            sbIn.Append("-0000" + _cApdu.LcString);
                        }
                    }
                    // The data is appended whenever Lc is nonzero, even when NoLc suppressed the
                    // Lc field just above.
                    sbIn.Append("-" + _cApdu.Command.ConvertBytesToHexString());
                }

                if (!_cApdu.NoLe)
                {
                    // With NoLe false, an Ne of zero is displayed as "- 00", with a space, instead
                    // of using LeString.
                    if (_cApdu.Ne == 0)
                    {
                        sbIn.Append("- 00");
                    }
                    else
                    {
                        sbIn.Append("-" + _cApdu.LeString);
                    }
                }
                return sbIn.ToString();
            }
        }
        /// <summary>
        /// Returns the OUT parameter of the script command
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var sbOut = new StringBuilder();
                // The expected data and a trailing dash appear only when a size is set, then the
                // status word if it is non-null. For example, data "AB12" with SW "9000" gives
                // "AB12-9000", and SW alone gives "9000".
                if (_sizeDataOut != 0)
                {
                    sbOut.Append(_hexDataOut + "-");
                }

                if (_sw != null)
                {
                    sbOut.Append(_sw);
                }
                return sbOut.ToString();
            }
        }
        /// <summary>
        /// Get the properties of a ApduCommand
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The property grid gets a single custom field that hosts the APDU library editor
            // instead of one field per property.
            return new List<PropertyField> { new CustomPropertyField(BuildInterface(), this) };
        }
        private IParameterViewModel BuildInterface()
        {
            // The view model receives this command as ICommonApdu, so its edits go through the
            // property setters above and raise their events.
            return new APDULibraryViewModel((ICommonApdu)this);
        }

        /// <summary>
        /// Return the ToolTipText of this command
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Send APDU";
            }
        }

        /// <summary>
        /// Return the text description of this command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return
                    "This function allows exchanging APDU according to the half-duplex block transmission protocol.\r\nThe APDU can be saved in libraries in order to be reused.\nThis command will use the card type of the previous executed command.";
            }
        }

        /// <summary>
        /// Return the arborescence of this command
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Check whether protocol exists for selection.
        /// </summary>
        /// <param name="coupler">Reference,especially to link to MP500 </param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            // A missing coupler means the command cannot run, so it is reported as unavailable.
            if (coupler == null)
            {
                return false;
            }

            // The "as" cast yields null both when the interface is absent and when it is of
            // another type, and either case returns false.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RF_TYPE_A) as IR14443_TypeA;

            if (protocol == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clone this instance exactly the same
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Frame is copied as one value, which carries CLA, INS, P1, P2, data and Le together.
            var cloneCommand = new CR14443SendApdu
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Frame = Frame,
                HexDataOut = _hexDataOut,
                SW = _sw,
                ApduLibrary = _apduLibrary,
                NoLc = NoLc,
                NoLe = NoLe,
                ForceExtended = ForceExtended,
                ProtocolName = _protocolName
            };

            return cloneCommand;
        }

        /// <summary>
        /// Execute the native function.
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs first so its common execution work happens before the card
            // exchange.
            base.ExecuteNative(coupler, args, parent);

            var useNe = true;

            if (_cApdu.Ne == 0)
            {
                useNe = false;
            }

            // A direct cast is used here, so this path depends on the coupler providing an
            // IR14443_TypeA interface, as checked by Exists.
            var rfatypeA = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RF_TYPE_A);

            HexDataIn.ConvertHexStringToBytes();

            // A new APDU is built from the frame for each send, so the stored _cApdu is not
            // changed by the exchange. Le is left out only when the user asked for it (NoLe).
            CRApdu rApdu = rfatypeA.SendAPDU(new CCApdu(_cApdu.Frame) { NoLc = _cApdu.NoLc, NoLe = _cApdu.NoLe, ForceExtended = _cApdu.ForceExtended });

            // Response data is logged as dash-separated hex only when the card returned at least
            // one byte.
            if (rApdu.DataOut != null)
            {
                if (rApdu.DataOut.Length > 0)
                {
                    Result.AppendLine(rApdu.DataOut.ConvertBytesToHexString(0, rApdu.DataOut.Length, "-"));
                }
            }

            // The status word and its description are always logged before any check, so Result
            // still shows the card's answer when a check below throws.
            Result.AppendLine(String.Format("SW : {0} ({1})", rApdu.SW, CStatusWordTools.GetDescription(rApdu.SW)));

            // The status word is compared only when an expected value is set; a mismatch, tested
            // with EqualsWithChar and the characters "xX", throws WrongStatusWord.
            if (!String.IsNullOrWhiteSpace(_sw))
            {
                if (!SW.EqualsWithChar(rApdu.SW, "xX", true))
                {
                    throw new CMPException(EErrorCode.WrongStatusWord);
                }
            }

            // The data is compared only when an expected size is set; a mismatch with HexDataOut
            // throws WrongApduResponse after the status word has already passed.
            if (_sizeDataOut != 0)
            {
                string hexResult = rApdu.DataOut.ConvertBytesToHexString();
                if (!HexDataOut.EqualsWithChar(hexResult, "xX", true))
                {
                    throw new CMPException(EErrorCode.WrongApduResponse);
                }
            }
        }
        #endregion
    }
}
