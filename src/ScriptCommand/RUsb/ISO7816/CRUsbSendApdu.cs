/*
 * Script command that sends one command APDU through a coupler's IRUsb interface and checks the
 * response against an expected status word and expected data. The editable state lives in a CCApdu
 * object kept in step with hex text fields. Setting a header byte, HexDataIn or Le updates the
 * object and rebuilds the Frame text. Setting Frame parses the whole frame back into the object
 * and refreshes the header and data texts. ExecuteNative builds a fresh CCApdu from that object,
 * logs the response to Result, then throws CMPException when an expected status word or expected
 * data is set and does not match.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using MPModel.Conversions;
using MPModel.Exceptions;
using MPModel.Enums;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard.P7816_4;
using MPSDK.Tools;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Bases ;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.ScriptCommand.RUsb.ISO7816
{
  
    /// <summary>
    /// CApdu USB implementation.
    /// </summary>
    public class CRUsbSendApdu : CRAbstractProtocolCommand, ICommonApdu
    {
        /// <summary>
        /// Path node in the command tree view.
        /// </summary>
        private readonly string[] _arborescence = new string[ ] { "USB", "ISO7816-12", "APDU" };


        /// <summary>
        /// Header byte text as last accepted; a one-character value is kept here without reaching
        /// _apdu until a second character arrives.
        /// </summary>
        private string _cla;

        private string _command;

        /// <summary>
        /// Hex text of the whole frame, rebuilt from _apdu by the header, data and Le setters, and
        /// the value CloneWithSameArgs copies.
        /// </summary>
        private string _frame;

        private string _hexDataOut;

        private string _ins;

        private int _lc;

        private string _p1;

        private string _p2;

        private int _sizeDataOut;

        private string _sw;

        /// <summary>
        /// Structured APDU holding the values that InParameter shows and ExecuteNative sends; a
        /// fresh instance replaces it when Frame text fails to parse.
        /// </summary>
        private CCApdu _apdu = new CCApdu();
        /// <summary>
        /// Apdu library file.
        /// </summary>
        private string _apduLibrary = string.Empty;


        [XmlElement]
        public string Cla
        {
            get
            {
                return _cla;
            }
            set
            {
                // Text of up to two characters is stored, but only a complete pair such as "A4"
                // goes through HexToByte into _apdu.Cla and refreshes the frame; a single
                // character stays pending and longer text is ignored.
                if (value.Length <= 2)
                {
                    _cla = value;
                }

                if (value.Length == 2)
                {
                    _apdu.Cla = CHexTools.HexToByte(value);
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Frame);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Ins
        {
            get
            {
                return _ins;
            }
            set
            {
                // Same two-stage rule as Cla: partial text is kept, and a full pair updates
                // _apdu.Ins and the frame.
                if (value.Length <= 2)
                {
                    _ins = value;
                }

                if (value.Length == 2)
                {
                    _apdu.Ins = CHexTools.HexToByte(value);
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Frame);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string P1
        {
            get
            {
                return _p1;
            }
            set
            {
                // Same rule as Cla, applied to P1; P2 below follows it as well.
                if (value.Length <= 2)
                {
                    _p1 = value;
                }

                if (value.Length == 2)
                {
                    _apdu.P1 = CHexTools.HexToByte(value);
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Frame);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string P2
        {
            get
            {
                return _p2;
            }
            set
            {
                if (value.Length <= 2)
                {
                    _p2 = value;
                }

                if (value.Length == 2)
                {
                    _apdu.P2 = CHexTools.HexToByte(value);
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Frame);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int Lc
        {
            get
            {
                // Reports _apdu.Lc rather than _lc; assigning only stores into _lc and leaves
                // _apdu unchanged.
                return _apdu.Lc;
            }
            set
            {
                _lc = value;
            }
        }

        [XmlElement]
        public string HexDataIn
        {
            get
            {
                // Read back from _apdu, so it shows the last even-length value applied, not a
                // pending odd-length entry.
                return CHexTools.ConvertBytesToHexString(_apdu.Command);
            }
            set
            {
                _command = value;

                // Only non-null, even-length text is converted, e.g. "0A1" stays pending while
                // "0A1B" becomes two data bytes and rebuilds the frame.
                if (value != null && value.Length % 2 == 0)
                {
                    _apdu.Command = CHexTools.ConvertHexStringToBytes(value);
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Frame);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int Le
        {
            get
            {
                return _apdu.Ne;
            }
            set
            {
                // Le maps onto _apdu.Ne; the frame text is rebuilt so it carries the new expected
                // length.
                _apdu.Ne = value;
                _frame = CHexTools.ConvertBytesToHexString(_apdu.Frame);
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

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
                // The expected data length is half the hex length, e.g. "AABBCC" gives 3, and null
                // gives 0, which turns off the data check in ExecuteNative.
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

        [XmlElement]
        public string SW
        {
            get
            {
                return _sw;
            }
            set
            {
                // Notifies only on an actual change.
                if (_sw != value)
                {
                    _sw = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Frame
        {
            get
            {
                return _frame;
            }
            set
            {
                _frame = value;
                // Odd-length or null text is kept as typed but not parsed, leaving _apdu and the
                // field texts as they were.
                if (value != null && value.Length % 2 == 0)
                {
                    try
                    {
                        _apdu.Frame = CHexTools.ConvertHexStringToBytes(value);
                    }
                    catch (CMPException)
                    {
                        // A CMPException from parsing resets the APDU to a new empty one instead
                        // of propagating; the text fields below are then refreshed from that empty
                        // object.
                        _apdu = new CCApdu();
                    }

                    // Refreshes the header and data texts from _apdu so they match the parsed
                    // frame; the data text is empty when Lc is 0.
                    _cla = CHexTools.ByteToHex(_apdu.Cla);
                    _ins = CHexTools.ByteToHex(_apdu.Ins);
                    _p1 = CHexTools.ByteToHex(_apdu.P1);
                    _p2 = CHexTools.ByteToHex(_apdu.P2);
                    _lc = _apdu.Lc;
                    _command = _lc != 0 ? CHexTools.ConvertBytesToHexString(_apdu.Command) : string.Empty;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }

            }
        }

        [XmlIgnore]
        public string ApduLibrary
        {
            get
            {
                // Resolved lazily: an empty value falls back to the shared CPersistentContext
                // name, or to the default library file when that name is also empty.
                if (_apduLibrary == string.Empty)
                {
                    _apduLibrary = CPersistentContext.ApduLibraryName != string.Empty ? CPersistentContext.ApduLibraryName : LanraRa.Libraries.ApduLibrary.CApduLibrary.GetDefaultApduLibraryFilename();
                }

                return _apduLibrary;
            }
            set
            {
                _apduLibrary = value;
                // Writes through to the shared context, so any later instance with no value of its
                // own resolves to this library; this includes the assignment made by
                // CloneWithSameArgs.
                CPersistentContext.ApduLibraryName = _apduLibrary;
            }
        }

        [XmlElement]
        public bool NoLe
        {
            get
            {
                return _apdu.NoLe;
            }
            set
            {
                _apdu.NoLe = value;   
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public bool NoLc
        {
            get
            {
                return _apdu.NoLc;
            }
            set
            {
                _apdu.NoLc = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public CCApdu Apdu
        {
            get
            {
                return _apdu;
            }
            set
            {
                // Replaces the object directly; unlike the other setters it rebuilds neither
                // _frame nor the header texts and raises no notification.
                _apdu = value;
            }
        }

        #region IConcreteCommand Members

        [XmlIgnore]
        public override string DefaultName
        {
                get
            {
                return "USB".Trim() + ":Send APDU";
            }
        }

        [XmlIgnore()]
        public override string InParameter
        {
            get
            {
                StringBuilder lSbuf = new StringBuilder();

                // Layout: optional protocol name prefix, the four header bytes in hex, then
                // "-Lc-data" when there is data (the Lc part is omitted under NoLc), then the Le
                // part unless NoLe is set; e.g. with data and NoLc set the text is the header, a
                // dash and the data only.
                if (!string.IsNullOrEmpty(_protocolName))
                {
                    lSbuf.Append(_protocolName + " : ");
                }

                lSbuf.Append(CHexTools.ByteToHex(_apdu.Cla));
                lSbuf.Append(CHexTools.ByteToHex(_apdu.Ins));
                lSbuf.Append(CHexTools.ByteToHex(_apdu.P1));
                lSbuf.Append(CHexTools.ByteToHex(_apdu.P2));
                if (_apdu.Lc != 0)
                {
                    if (!_apdu.NoLc)
                    {
                        lSbuf.Append("-" + _apdu.LcString);
                    }

                    lSbuf.Append("-" + CHexTools.ConvertBytesToHexString(_apdu.Command));
                }

                if (!_apdu.NoLe)
                {
                    if (_apdu.Ne == 0) // specific case, append '00'.
                    {
                        lSbuf.Append("- 00");
                    }
                    else
                    {
                        lSbuf.Append("-" + _apdu.LeString);
                    }
                }
                
                return lSbuf.ToString();
            }
        }

        [XmlIgnore()]
        public override string OutParameter
        {
            get
            {
                StringBuilder lSbuf = new StringBuilder();

                // Expected data, when any, comes before the expected status word, e.g. HexDataOut
                // "AABB" with SW "9000" gives "AABB-9000"; with no expected data only the SW is
                // shown.
                if (_sizeDataOut != 0)
                {
                    lSbuf.Append(_hexDataOut + "-");
                }

                if (_sw != null)
                {
                    lSbuf.Append(_sw);
                }
            
                return lSbuf.ToString();
            }
        }

        #endregion

        #region IDescribable Members

        public override string ToolTipText
        {
            get
            {
                return "Send an C-APDU and receive a R-APDU.";
            }
        }

        public override string DescriptionText
        {
            get 
            {
                return "Send an Application Protocol Data Unit command and wait for the response of the card. This command can manage T=0 and T=1 protocol.";
            }
        }

        #endregion

        #region IObservableItem Members

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The single property is a custom field wrapping the APDULibraryViewModel built for
            // this command.
            List<PropertyField> lProperties = new List<PropertyField>
                                                  {
                                                      new CustomPropertyField(BuildInterface(), this)
                                                  };
            return lProperties;
        }

        private IParameterViewModel BuildInterface()
        {
            return new APDULibraryViewModel(this);
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Frame goes through its setter, which reparses it and rebuilds the clone's header and
            // data texts; HexDataOut recomputes the expected size, and ApduLibrary's setter also
            // writes the shared context.
            CRUsbSendApdu lCommand = new CRUsbSendApdu
                                         {
                                             Name = Name,
                                             ExpectedReturnCode = ExpectedReturnCode,
                                             Frame = _frame,
                                             HexDataOut = _hexDataOut,
                                             SW = _sw,
                                             ApduLibrary = _apduLibrary,
                                             ProtocolName = _protocolName
                                         };
            return lCommand;
        }

        /// <summary>
        /// False for a null coupler; otherwise true only when the USB protocol interface is an
        /// IRUsb, since the as cast gives null for any other type.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRUsb lUsbProtocol = coupler.GetProtocolInterface(EProtocolInterface.Usb) as IRUsb;
            if (lUsbProtocol != null)
            {
                return true;
            }
            return false;
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Relies on Exists having returned true, so the as cast yields a usable IRUsb.
            IRUsb lUsbProtocol = coupler.GetProtocolInterface(EProtocolInterface.Usb) as IRUsb;

            // Data bytes come from HexDataIn, which reads _apdu.Command, so pending odd-length
            // text is not sent.
            byte[] data = CHexTools.ConvertHexStringToBytes((HexDataIn));

            // A new CCApdu is assembled from the current header, data, Ne and the NoLe and NoLc
            // flags, rather than sending _apdu itself.
            CRApdu lRapdu = lUsbProtocol.SendFrame(new CCApdu(_apdu.Cla, _apdu.Ins, _apdu.P1, _apdu.P2, data, _apdu.Ne, _apdu.NoLe, _apdu.NoLc));

            // Response data and the status word with its description are logged before any check,
            // so Result holds the actual response even when a mismatch throws below.
            if (lRapdu.DataOut != null && lRapdu.DataOut.Length > 0)
            {
                Result.AppendLine(CHexTools.ConvertBytesToHexString(lRapdu.DataOut, 0, lRapdu.DataOut.Length, "-"));
            }

            Result.AppendLine(string.Format("SW : {0} ({1})", lRapdu.SW, CStatusWordTools.GetDescription(lRapdu.SW)));

            // The status word is checked first, and only when an expected SW is set; the
            // comparison goes through CStringTools.EqualsWithChar with "xX" as its character
            // argument.
            if (!string.IsNullOrWhiteSpace(_sw) && !CStringTools.EqualsWithChar(SW, lRapdu.SW, "xX", true))
            {
                throw new CMPException(EErrorCode.WrongStatusWord, string.Empty, string.Empty, null);
            }

            // Data is compared only when an expected length was derived from HexDataOut, so an
            // empty or null HexDataOut skips this check.
            if (_sizeDataOut != 0)
            {
                string responseHexString = CHexTools.ConvertBytesToHexString(lRapdu.DataOut);
                if (!CStringTools.EqualsWithChar(HexDataOut, responseHexString, "xX", true))
                {
                    throw new CMPException(EErrorCode.WrongData, string.Empty, string.Empty, null);
                }
            }
        }




    }
}
