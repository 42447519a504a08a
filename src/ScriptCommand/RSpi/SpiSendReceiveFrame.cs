/*
 * Sends a hex frame over the coupler's SPI interface and reads a reply of a set length in the same
 * exchange. When an expected reply is set, it compares the two and fails the command on a
 * mismatch. The send side follows the send command's rules: the size comes from the hex length,
 * and odd strings are padded with a zero nibble that execution stores back. The receive side
 * follows the receive command's rules: a numeric field tracks the read count, and reading
 * OutParameter lowers it to the expected frame's size. The send size follows HexFrameTx, while
 * SizeRx is chosen separately in the editor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Exceptions;
using MPModel.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.RSpi
{
    public class SpiSendReceiveFrame : CAbstractCommand,IScriptCommand
    {
        private readonly string[] _arborescence = new[] { "SPI", "Send and Receive" };

        private string _hexFrameRx;
        private string _hexFrameTx;
        
        [XmlElement]
        public string HexFrameTx {
            get { return _hexFrameTx; }
            set
            {
                _hexFrameTx = value;
                // Writes _sizeTx directly, skipping the SizeTx clamp, which is not needed because
                // the value is already the byte count; "0A0B0" gives 2.
                if (_hexFrameTx != null)
                    _sizeTx = _hexFrameTx.Length / 2;
                else
                    _sizeTx = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Frame attendue
        /// </summary>
        [XmlElement]
        public string HexFrameRx
        {
            get
            {
                return _hexFrameRx;
            }
            set
            {
                _hexFrameRx = value;
                // Goes through SizeRx so the numeric field, once created, shows the new count.
                if (_hexFrameRx != null)
                    SizeRx = _hexFrameRx.Length / 2;
                else
                    SizeRx = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /*SIZE TX*/
        private int _sizeTx;

        [XmlElement]
        public int SizeTx
        {
            get { return _sizeTx; }
            set {
                // Caps the requested count at the send string's byte count and forces 0 when there
                // is no send string. With HexFrameTx "0A0B", a value of 5 becomes 2.
                _sizeTx = _hexFrameTx != null ? Math.Min(value, _hexFrameTx.Length/2) : 0;
            }
        }

        /// <summary>
        /// A read count of one byte applies until HexFrameRx or the editor sets another.
        /// </summary>
        private int _sizeRx = 1;
        [XmlElement]
        public int SizeRx
        {
            get { return _sizeRx; }
            set {
                _sizeRx = value;
                // _sizeRxFiel stays null until GetProperties has run.
                if (_sizeRxFiel != null)
                    _sizeRxFiel.OnRaisePropertyChanged();
                }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Every call creates this field anew and keeps it for the SizeRx setter; the send size
            // has no editor field and follows HexFrameTx.
            _sizeRxFiel = new NumericUpDownField("Bytes to Read",
                                                 "Number of bytes to be read",
                                                 PropertyHelper<SpiSendReceiveFrame>.GetProperty(
                                                     t => t.SizeRx),
                                                 FieldType.NumericUpDown, 0,
                                                 256, this);

            IEnumerable<PropertyField> propertyFields = new List<PropertyField>
                {
                    new StringTextBoxPropertyField(
                        "Frame to send",
                        "Frame to send",
                        PropertyHelper<SpiSendReceiveFrame>.GetProperty(
                            t => t.HexFrameTx),
                        FieldType.HexaStringTextBox, this),
                    _sizeRxFiel,
                    new StringTextBoxPropertyField(
                        "Expected Frame",
                        "Frame to read",
                        PropertyHelper<SpiSendReceiveFrame>.GetProperty(
                            t => t.HexFrameRx),
                        FieldType.HexaStringTextBox, this)

                };

            return propertyFields;
        }

        private NumericUpDownField _sizeRxFiel;

        /* UI */

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "SPI".Trim() + ":Send and Receive"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var sInput = string.Empty;
                if (_hexFrameTx != null)
                {
                    var frameToSend = new CFrame();
                    // For "ABC" with _sizeTx 1, the preview converts "ABC0" and writes 2 bytes,
                    // leaving the fields unchanged.
                    if (_hexFrameTx.Length % 2 == 1) //sinon le paramètre et présent en bytes et le nombre de nibble est différent --> erreur 
                        frameToSend.WriteData(0,
                            CHexTools.ConvertHexStringToBytes(_hexFrameTx + "0"),
                            Convert.ToInt32(_sizeTx + 1));
                    else
                        frameToSend.WriteData(0,
                            CHexTools.ConvertHexStringToBytes(_hexFrameTx),
                            Convert.ToInt32(_sizeTx));
                    sInput = "Frame to send : " + frameToSend.ToString("-") + "\r\n";
                }
                
                // The read count is shown even when no send frame is set.
                sInput += "Read data size: " + _sizeRx;
                return sInput;
               
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var result = String.Empty;
                if (_hexFrameRx != null)
                {

                    // Reading this property lowers _sizeRx to the expected frame's byte count and
                    // does not notify the numeric field. HexFrameRx "0102" with SizeRx 4 leaves 2.
                    _sizeRx = Math.Min(_hexFrameRx.Length / 2, _sizeRx);

                    var expectedFrame = new CFrame();
                    expectedFrame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrameRx), _sizeRx);
                    result += expectedFrame.ToString("-");
                }

                return result;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler) return false;
            var rspi = coupler.GetProtocolInterface(EProtocolInterface.CouplerCVCom_RSPI) as IRSpi;
            return rspi != null;
        }

        public override string ToolTipText
        {
            get { return "Send and receive SPI frame"; }
        }

        public override string DescriptionText
        {
            get { return "Send and immediately receive an SPI frame"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Fields are copied directly, so neither setter recomputes a size or raises an event.
            var copy = new SpiSendReceiveFrame()
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,
                _hexFrameTx = this._hexFrameTx,
                _sizeTx = this._sizeTx,
                _hexFrameRx = this._hexFrameRx,
                _sizeRx = this._sizeRx
            };
            return copy;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
           
            // The frame starts empty rather than null. With no send string, no exchange happens
            // and "No frame received" is not printed. If an expected frame is set, it is compared
            // against this empty frame.
            var receivedFrame = new CFrame();
            if (_hexFrameTx != null)
            {
                // The padding is stored as in the send command: "ABC" becomes "ABC0" and _sizeTx
                // rises from 1 to 2 for this and every later run.
                if (_hexFrameTx.Length % 2 == 1)
                {
                    _sizeTx++;
                    _hexFrameTx = _hexFrameTx.PadRight(_hexFrameTx.Length + 1, '0');
                }
                var rspi = coupler.GetProtocolInterface(EProtocolInterface.CouplerCVCom_RSPI) as IRSpi;

                var stream = CHexTools.ConvertHexStringToBytes(_hexFrameTx);
                var frameToSend = new CFrame();
                frameToSend.WriteData(0, stream, _sizeTx);
                // The read length is SizeRx as configured; the clamp done by OutParameter comes
                // later and only shapes the expected frame.
                receivedFrame = rspi.SendAndReceiveFrame(frameToSend, SizeRx);
            }
            Result.AppendLine(receivedFrame != null ? receivedFrame.ToString("-") : "No frame received");

            // OutParameter is empty when HexFrameRx is null, which skips the comparison. Reading
            // it here also clamps _sizeRx before the expected frame is built.
            if (OutParameter != string.Empty)
            {
                var expectedFrame = new CFrame();
                if (_hexFrameRx != null)
                {
                    expectedFrame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrameRx), _sizeRx);
                }

                
                // Differences in the reply, or a missing reply, fail the command with
                // DataNotEqual.
                if (receivedFrame == null || !expectedFrame.ToString().EqualsWithChar(receivedFrame.ToString(), "xX", true))
                {
                    throw new CMPException(EErrorCode.DataNotEqual);
                }
            }
        }
    }
}
