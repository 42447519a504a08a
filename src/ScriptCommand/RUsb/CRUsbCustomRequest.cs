/*
 * Defines a script command that sends a USB control request, built from hex text fields, through
 * the low-level USB protocol interface. The request type, request, wValue, wIndex and wLength are
 * kept as hex strings that default to two or four zeros, while Data and ExpectedData hold hex
 * payloads; every setter raises the description-changed event. ExecuteNative parses the header
 * strings as base-16 integers, sends them together with Data, and writes the returned length and
 * data to Result. It then fails with UNEXPECTED_VALUE when ExpectedData is set and does not match
 * the returned data. Setting ExpectedData also derives ExpectedDataSize as a byte count.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using MPModel.Commun;

using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPModel.Exceptions;
using MPModel.Enums;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.RUsb
{
    public class CRUsbCustomRequest : CAbstractCommand
    {
        readonly string[] _arborescence = new[] { CLoadCommandList.USB_STR, "Send", "Custom request" };

        int _deviceIndex = 0;

        /// <summary>
        /// One-byte header fields held as two hex digits; the editor limits each to 2 characters.
        /// </summary>
        private string _requestType = "00";
        private string _requestValue = "00";

        /// <summary>
        /// Two-byte header fields held as four hex digits; the editor limits each to 4 characters.
        /// </summary>
        private string _wValue = "0000";
        private string _wIndex = "0000";
        private string _wLength = "0000";

        /// <summary>
        /// Hex payload sent with the request; it is null until set, and a null value adds nothing
        /// to InParameter.
        /// </summary>
        private string _data;
        /// <summary>
        /// Hex text compared with the returned data; while null, no comparison is made.
        /// </summary>
        private string _expectedData;
        /// <summary>
        /// Expected byte count, normally derived from the length of the ExpectedData text.
        /// </summary>
        private int _expecteddataSize;

        #region XmlParameter

        [XmlElement]
        public int DeviceIndex
        {
            get { return _deviceIndex; }
            set
            {
                _deviceIndex = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string RequestType
        {
            get { return _requestType; }
            set
            {
                _requestType = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string RequestValue
        {
            get { return _requestValue; }
            set
            {
                _requestValue = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string wValue
        {
            get { return _wValue; }
            set
            {
                _wValue = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string wIndex
        {
            get { return _wIndex; }
            set
            {
                _wIndex = value;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string wLength
        {
            get { return _wLength; }
            set
            {
                _wLength = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string Data
        {
            get { return _data; }
            set
            {
                _data = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public string ExpectedData
        {
            get { return _expectedData; }
            set
            {
                _expectedData = value;
                if (_expectedData != null)
                {
                    // Two hex digits make one byte, so "A1B2C3" gives 3; integer division drops an
                    // odd trailing digit, so "ABC" gives 1.
                    _expecteddataSize = _expectedData.Length / 2;
                }
                else
                {
                    _expecteddataSize = 0;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int ExpectedDataSize
        {
            get { return _expecteddataSize; }
            set
            {
                // Replaces the size derived from ExpectedData until ExpectedData is set again.
                _expecteddataSize = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion XmlParameter

        [XmlIgnore]
        public override string DefaultName
        {
            get { return CLoadCommandList.USB_STR.Trim() + ":Send Custom request"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                // Concatenates the header fields in request order, so the defaults with Data unset
                // give "0000000000000000" (2+2+4+4+4 digits), because a null _data appends
                // nothing.
                string data = string.Empty;
                data += _requestType;
                data += _requestValue;
                data += _wValue;
                data += _wIndex;
                data += _wLength;
                

                return data + _data; 
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            // Null when no expected data has been set.
            get { return _expectedData; }
        }
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;     
            }

            // The as-cast yields null when the coupler has no low-level USB interface or the one
            // returned is not IRUsbLl, and the command is then unavailable.
            IRUsbLl UsbInterface = coupler.GetProtocolInterface(EProtocolInterface.RUSB_LL_PROTOCOL) as IRUsbLl;

            if (UsbInterface == null)
            {
                return false;
            }

            return true;
        }
        
        public override string ToolTipText
        {
            get
            {
                return "Custom request";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Send a request of any type to the peripheral using the control endpoint";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Field widths match the hex sizes: 2 characters for one-byte fields, 4 for two-byte
            // fields, and Int32.MaxValue for the two payloads.
            StringTextBoxPropertyField bmRequestType = new StringTextBoxPropertyField("bmRequestType",
                                                   "Request Type",
                                                   PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.RequestType),
                                                   FieldType.HexaStringTextBoxNoEye,
                                                   2,
                                                   0,
                                                   this);

            StringTextBoxPropertyField bmRequest = new StringTextBoxPropertyField("bmRequest",
                                                    "Request Value",
                                                    PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.RequestValue),
                                                    FieldType.HexaStringTextBoxNoEye,
                                                    2,
                                                    0,
                                                    this);

            StringTextBoxPropertyField wValue = new StringTextBoxPropertyField("wValue",
                                                "See USB Specification",
                                                PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.wValue),
                                                FieldType.HexaStringTextBoxNoEye,
                                                4,
                                                0,
                                                this);

            StringTextBoxPropertyField wIndex = new StringTextBoxPropertyField("wIndex",
                                                "See USB Specification",
                                                PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.wIndex),
                                                FieldType.HexaStringTextBoxNoEye,
                                                4,
                                                0,
                                                this);

            StringTextBoxPropertyField wLength = new StringTextBoxPropertyField("wLength",
                                                "See USB Specification",
                                                PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.wLength),
                                                FieldType.HexaStringTextBoxNoEye,
                                                4,
                                                0,
                                                this);

            StringTextBoxPropertyField Data = new StringTextBoxPropertyField("Data",
                                                "Data of the request",
                                                PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.Data),
                                                FieldType.HexaStringTextBoxWithByteCount,
                                                Int32.MaxValue,
                                                0,
                                                this);


            StringTextBoxPropertyField expectedData = new StringTextBoxPropertyField("Expected Data",
                                                "Expected response to the request.",
                                                PropertyHelper<CRUsbCustomRequest>.GetProperty(t => t.ExpectedData),
                                                FieldType.HexaStringTextBoxWithByteCount,
                                                Int32.MaxValue,
                                                0,
                                                this);

            List<PropertyField> p = new List<PropertyField>
            {
                bmRequestType,
                bmRequest,
                wValue,
                wIndex,
                wLength,
                Data,
                expectedData
            };

            return p;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The initializer runs in order, so ExpectedData first derives a size from its text
            // and ExpectedDataSize then overwrites it with the source's stored size, which keeps a
            // size that was set by hand; _deviceIndex is assigned directly and raises no event.
            CRUsbCustomRequest cmd = new CRUsbCustomRequest()
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                _deviceIndex = _deviceIndex,
                RequestType = RequestType,
                RequestValue = RequestValue,
                wValue = wValue,
                wIndex = wIndex,
                wLength = wLength,
                Data = Data,
                ExpectedData = ExpectedData,
                ExpectedDataSize = ExpectedDataSize
            };

            return cmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // An as-cast, so without an IRUsbLl interface UsbInterface is null and the call below
            // throws NullReferenceException; Exists reports that case as false.
            IRUsbLl UsbInterface = coupler.GetProtocolInterface(EProtocolInterface.RUSB_LL_PROTOCOL) as IRUsbLl;

            // Each header string is parsed as base 16, e.g. "80" becomes 128 and "0100" becomes
            // 256; text that is not valid hex makes Convert.ToInt32 throw FormatException before
            // anything is sent.
            string[] rsp = UsbInterface.CustomRequest( CPersistentContext.USB_INDEX_VAR_NATIVE, 
                                                      Convert.ToInt32(_requestType, 16),
                                                      Convert.ToInt32(_requestValue, 16),
                                                      Convert.ToInt32(_wValue, 16),
                                                      Convert.ToInt32(_wIndex, 16),
                                                      Convert.ToInt32(_wLength, 16),
                                                      _data);

            // The response array is read as element 0 for the data length and element 1 for the
            // data itself.
            Result.AppendLine(string.Format(" Data length: {0}", rsp[0]));
            Result.AppendLine(string.Format(" Data: {0}", rsp[1]));

            // With no expected data, any response passes; otherwise a mismatch raises
            // UNEXPECTED_VALUE after the response has already been written to Result, so the log
            // still shows what came back.
            if (ExpectedData != null)
            {
                if (!CStringTools.EqualsWithChar( ExpectedData, rsp[1], "xX", true))
                {
                    throw new CMPException(EErrorCode.UNEXPECTED_VALUE);
                }
            }
        }
    }
}
