/*
 * Script command that sends one command APDU through the ISO 7816 interface of a coupler and
 * checks the response against expected values. The APDU lives in a single CCApdu; its header
 * bytes, data, Ne and the Lc and Le flags are exposed as hex-string or numeric properties for XML
 * storage and for the APDU library view model that GetProperties builds. Expected response data
 * and status word are stored as hex text. ExecuteNative sends a copy of the frame and writes the
 * response to Result. It then throws a CMPException when the status word or any expected data
 * fails the CStringTools.EqualsWithChar comparison.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using MPModel;
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;
using MPModel.Tools;
using LanraRa.BusinessObjects;
using LanraRa.Libraries.ApduLibrary;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard.P7816_4;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816
{
    /// <summary>
    /// Contains the necessary information to send an APDU.
    /// </summary>
    public class CR7816SendApdu : CRAbstractProtocolCommand, ICommonApdu
    {
        #region Attributes

        /// <summary>
        /// Expected response data as hex text. Null or empty text sets SizeDataOut to 0, which
        /// skips the data check.
        /// </summary>
        private String _hexDataOut;
        /// <summary>
        /// Byte count of the expected data. The HexDataOut setter keeps it at half the text length,
        /// and ExecuteNative compares data only when it is nonzero.
        /// </summary>
        private Int32 _sizeDataOut;
        /// <summary>
        /// Expected status word. Null or whitespace skips the status check in ExecuteNative.
        /// </summary>
        private String _sw;
        private readonly String[] _arborescence = { "ISO7816", "Send", "APDU" };
        /// <summary>
        /// Empty until ApduLibrary is first read. That read fills it from the persisted context, or
        /// from the default library file name when no name is persisted.
        /// </summary>
        private String _apduLibrary = string.Empty;
        /// <summary>
        /// Single store for the APDU. Every header, data, length and flag property below reads and
        /// writes this object.
        /// </summary>
        private CCApdu _cApdu = new CCApdu();

        #endregion

        #region Properties

        #region Public properties

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactCommand; }
        }

        [XmlIgnore]
        public override Boolean Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Not serialized itself; the Frame element and the flag elements carry its contents.
        /// Replacing the object raises no description change.
        /// </summary>
        [XmlIgnore]
        public CCApdu Apdu
        {
            get
            {
                return this._cApdu;
            }
            set
            {
                _cApdu = value;
            }
        }

        [XmlElement()]
        public String Cla
        {
            get
            {
                return CHexTools.ByteToHex(_cApdu.Cla);
            }
            set
            {
                // Text that is not exactly two characters is ignored and the previous byte stays.
                // For example, "A" or "0A1" leave Cla unchanged. Ins, P1 and P2 follow the same
                // rule.
                if (value.Length == 2)
                {
                    _cApdu.Cla = CHexTools.HexToByte(value);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public String Ins
        {
            get
            {
                return CHexTools.ByteToHex(_cApdu.Ins);
            }
            set
            {
                if (value.Length == 2)
                {
                    _cApdu.Ins = CHexTools.HexToByte(value);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public String P1
        {
            get
            {
                return CHexTools.ByteToHex(_cApdu.P1);
            }
            set
            {
                if (value.Length == 2)
                {
                    _cApdu.P1 = CHexTools.HexToByte(value);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public String P2
        {
            get
            {
                return CHexTools.ByteToHex(_cApdu.P2);
            }
            set
            {
                if (value.Length == 2)
                {
                    _cApdu.P2 = CHexTools.HexToByte(value);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public Int32 Lc
        {
            // The value is read from _cApdu. The empty setter lets XmlSerializer write the
            // element, while any value read back from XML is discarded.
            get
            {
                return _cApdu.Lc;
            }
            set { }
        }

        [XmlElement()]
        public String HexDataIn
        {
            get
            {
                // An APDU without data gives an empty string instead of the hex of an empty array.
                if (_cApdu.Lc == 0)
                {
                    return string.Empty;
                }
                return CHexTools.ConvertBytesToHexString(_cApdu.Command);
            }
            set
            {
                // Only even-length text is accepted, and spaces are removed after the length test.
                // So "0A 0B" (5 characters) is rejected, while "0A0B" and "0A  0B" are accepted.
                if (value != null && value.Length % 2 == 0)
                {
                    _cApdu.Command = CHexTools.ConvertHexStringToBytes(value.Replace(" ", ""));
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public Int32 Le
        {
            get
            {
                return _cApdu.Ne;
            }
            // Le is stored as CCApdu.Ne. Every assignment raises a change, even when the value is
            // the same.
            set
            {
                _cApdu.Ne = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement()]
        public Int32 SizeDataOut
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

        [XmlElement()]
        public String HexDataOut
        {
            get
            {
                return _hexDataOut;
            }
            set
            {
                // Example: "9000AB" sets SizeDataOut to 3, and null sets it to 0.
                _hexDataOut = value;
                if (_hexDataOut != null)
                {
                    _sizeDataOut = _hexDataOut.Length / 2;
                }
                else
                {
                    _sizeDataOut = 0;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement()]
        public String SW
        {
            get
            {
                return _sw;
            }
            set
            {
                // The change event fires only when the expected status word text changes.
                if (_sw != value)
                {
                    _sw = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public String Frame
        {
            get
            {
                // The whole frame round-trips as one hex string, and CloneWithSameArgs copies the
                // APDU through this property.
                return CHexTools.ConvertBytesToHexString(_cApdu.Frame);
            }
            set
            {
                // Null or odd-length text is ignored. Text whose conversion throws a CMPException
                // leaves the frame unchanged, but the change event is still raised.
                if (value != null && value.Length % 2 == 0)
                {
                    try
                    {
                        _cApdu.Frame = CHexTools.ConvertHexStringToBytes(value);
                    }
                    catch (CMPException)
                    {
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement()]
        public Boolean ForceExtended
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
        public String ApduLibrary
        {
            get
            {
                // The name is resolved on first read. If the lookup throws a CMPException, the
                // getter returns an empty string and leaves the field empty, so the next read
                // tries again.
                if (string.IsNullOrEmpty(_apduLibrary))
                {
                    try
                    {
                        _apduLibrary = !String.IsNullOrEmpty(CPersistentContext.ApduLibraryName) ? CPersistentContext.ApduLibraryName : CApduLibrary.GetDefaultApduLibraryFilename();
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
                _apduLibrary = value;
                // The setter also stores the name in CPersistentContext.ApduLibraryName, which the
                // getter of any command with an empty name reads.
                CPersistentContext.ApduLibraryName = _apduLibrary;
            }
        }

        [XmlElement()]
        public Boolean NoLe
        {
            get
            {
                return _cApdu.NoLe;
            }
            set
            {
                _cApdu.NoLe = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement()]
        public Boolean NoLc
        {
            get
            {
                return _cApdu.NoLc;
            }
            set
            {
                _cApdu.NoLc = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Overrides abstracts properties

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "ISO7816".Trim() + ":" + "Send APDU"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var strb = new StringBuilder();
                // When _protocolName is set, it prefixes the displayed APDU.
                if (!string.IsNullOrEmpty(_protocolName))
                {
                    strb.Append(_protocolName + " : ");
                }
                strb.Append(CHexTools.ByteToHex(_cApdu.Cla));
                strb.Append(CHexTools.ByteToHex(_cApdu.Ins));
                strb.Append(CHexTools.ByteToHex(_cApdu.P1));
                strb.Append(CHexTools.ByteToHex(_cApdu.P2));

                // Data and its Lc are shown only when Lc is nonzero, and NoLc hides the Lc value
                // but keeps the data. When Le is shown, Ne 0 is written as "- 00" and any other
                // value through LeString.
                if (_cApdu.Lc != 0)
                {
                    if (!_cApdu.NoLc) strb.Append("-" + _cApdu.LcString);
                    strb.Append("-" + CHexTools.ConvertBytesToHexString(_cApdu.Command));
                }
                if (!_cApdu.NoLe)
                {
                    if (_cApdu.Ne == 0)
                        strb.Append("- 00");
                    else
                        strb.Append("-" + _cApdu.LeString);
                }

                return strb.ToString();
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var strb = new StringBuilder();
                // A dash follows the expected data only when SizeDataOut is nonzero. For example,
                // data "AABB" with SW "9000" shows "AABB-9000", and SW alone shows "9000".
                if (_sizeDataOut != 0)
                {
                    strb.Append(_hexDataOut + "-");
                }

                if (_sw != null)
                {
                    strb.Append(_sw);
                }

                return strb.ToString();
            }
        }

        #endregion

        #endregion

        #region Constructor

        #endregion

        #region Overrides CAbstractCommand

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // This checks the R7816 interface, not R7816Ll as the configure commands do, because
            // R7816 is the interface ExecuteNative casts to.
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
            return p1 != null;
        }

        public override String ToolTipText
        {
            get { return "Send an C-APDU and receive a R-APDU."; }
        }

        public override String DescriptionText
        {
            get { return "Send an Application Protocol Data Unit command and wait for the response of the card. This command can manage T=0 and T=1 protocol."; }
        }

        public override String[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        private IParameterViewModel BuildInterface()
        {
            // A new view model bound to this command is created on every GetProperties call.
            return new APDULibraryViewModel(this);
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var field = new List<PropertyField> { new CustomPropertyField(BuildInterface(), this) };
            return field;
        }

        /// <summary>
        /// Make a complete clone of a command. Sometimes used before an execution if the command need some context datas.
        /// </summary>
        /// <returns>The clone with all the arguments copy.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // SizeDataOut is not set directly. The HexDataOut setter works out SizeDataOut again.
            var cloneCommand = new CR7816SendApdu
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

            // The APDU is carried over through the Frame hex string, and the three flags are set
            // on it afterwards. The clone owns a separate CCApdu and does not share this one.
            return cloneCommand;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The direct cast needs the IR7816 interface that Exists checks.
            var interfaceR7816 = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);

            CHexTools.ConvertHexStringToBytes(HexDataIn);
            // The APDU is rebuilt from the frame bytes and given the three flags, so the APDU that
            // is sent is a separate object from the one the properties edit.
            var rApdu = interfaceR7816.SendFrame(new CCApdu(_cApdu.Frame)
            {
                NoLc = _cApdu.NoLc,
                NoLe = _cApdu.NoLe,
                ForceExtended = _cApdu.ForceExtended
            });
            
            if (rApdu.DataOut != null && rApdu.DataOut.Length > 0)
            {
                // Response data, when present, is written to Result as dash-separated hex on its
                // own line, before the status word line.
                Result.AppendLine(CHexTools.ConvertBytesToHexString(rApdu.DataOut, 0, rApdu.DataOut.Length, "-"));
            }
            // The status line shows the SW with the description that CStatusWordTools gives for
            // it.
            Result.AppendLine(String.Format("SW : {0} ({1})", rApdu.SW, CStatusWordTools.GetDescription(rApdu.SW)));

            // Compares reality with user's hope
            if (!String.IsNullOrWhiteSpace(_sw) && !CStringTools.EqualsWithChar(SW, rApdu.SW, "xX", true))
            {
                // The throw comes after Result has been filled, so the response is still recorded
                // when the status word check fails.
                throw new CMPException(EErrorCode.SwDoesNotMatchError);
            }

            // Data is compared only when expected data exists and the status word check has
            // already passed.
            if (_sizeDataOut != 0)
            {
                String rapduData = CHexTools.ConvertBytesToHexString(rApdu.DataOut);
                // Expected and received data are compared as hex text by
                // CStringTools.EqualsWithChar, with the same "xX" and true arguments used for the
                // status word.
                if (!CStringTools.EqualsWithChar(HexDataOut, rapduData, "xX", true))
                {
                    throw new CMPException(EErrorCode.ValueOutDoesNotMatchError);
                }
            }
        }

        #endregion
    }
}
