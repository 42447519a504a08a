/*
 * Reads a frame over the coupler's SPI interface. When an expected hex frame is set, it compares
 * the reply with that frame and fails the command on a mismatch. The hex string and the byte count
 * are linked: setting the hex string resets the count to half its length, and the count refreshes
 * the numeric field that GetProperties last created. Reading OutParameter also lowers the count to
 * the expected frame's byte count. ExecuteNative reads OutParameter only after the receive, so the
 * receive uses the count as set while the comparison uses the lowered one.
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
    public class SpiReceiveFrame:CAbstractCommand,IScriptCommand
    {
        private string _hexFrame;
        /// <summary>
        /// Frame attendue
        /// </summary>
        [XmlElement]
        public string HexFrame
        {
            get
            {
                return _hexFrame;
            }
            set
            {
                _hexFrame = value;
                // Integer division drops a trailing odd nibble, so "0A0B0" gives a size of 2.
                // Assigning through the Size property rather than the field keeps the numeric
                // field in step.
                if (_hexFrame != null)
                    Size = _hexFrame.Length / 2;
                else
                    Size = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int Size
        {
            get { return _size; }
            set { 
                _size = value;
                // _sizeRxFiel stays null until GetProperties has run, so commands never shown in
                // the property editor skip the refresh.
                if (_sizeRxFiel != null)
                    _sizeRxFiel.OnRaisePropertyChanged();
                }
        }

        private readonly string[] _arborescence = new[] { "SPI","Receive frame" };
        /// <summary>
        /// Byte count used while no expected frame has been set; any HexFrame assignment replaces
        /// it.
        /// </summary>
        private int _size = 2;
        private NumericUpDownField _sizeRxFiel;

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "SPI".Trim() + ":Receive"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Read data size: " + _size; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var result = String.Empty;
                if (_hexFrame != null)
                {

                    // Reading this property lowers _size to the expected frame's byte count and
                    // does not notify the numeric field. With HexFrame "0A0B0C" and Size 5, _size
                    // becomes 3.
                    _size = Math.Min(_hexFrame.Length / 2, _size);

                    var expectedFrame = new CFrame();
                    expectedFrame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), _size);
                    result += expectedFrame.ToString("-");
                }

                return result;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Every call builds a new field and keeps it so the Size setter can push later changes
            // to it; the editor accepts 0 to 256 bytes.
            _sizeRxFiel = new NumericUpDownField("Bytes to Read",
                                                 "Number of bytes to be read",
                                                 PropertyHelper<SpiReceiveFrame>.GetProperty(
                                                     t => t.Size),
                                                 FieldType.NumericUpDown, 0,
                                                 256, this);

            IEnumerable<PropertyField> propertyFields = new List<PropertyField>
            {
                _sizeRxFiel,
                new StringTextBoxPropertyField(
                "Expected Frame",
                "Frame to read",
                PropertyHelper<SpiReceiveFrame>.GetProperty(
                    t => t.HexFrame),
                FieldType.HexaStringTextBox, this)

                };
            return propertyFields;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler) return false;
            var rspi = coupler.GetProtocolInterface(EProtocolInterface.CouplerCVCom_RSPI) as IRSpi;
            return rspi != null;
        }

        public override string ToolTipText
        {
            get { return "Receive SPI frame"; }
        }

        public override string DescriptionText
        {
            get { return "receive a SPI frame"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        
        public override IScriptCommand CloneWithSameArgs()
        {
            // HexFrame is assigned before Size because its setter recomputes the size; the Size
            // assignment that follows then restores the copied count.
            var copy = new SpiReceiveFrame()
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,
                HexFrame = this._hexFrame,
                Size = this._size
            };

            return copy;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
           
            var rspi = coupler.GetProtocolInterface(EProtocolInterface.CouplerCVCom_RSPI) as IRSpi;
            // The receive length is Size as configured, before OutParameter below does any
            // clamping.
            var receivedFrame = rspi.ReceiveFrame(Size);
            Result.AppendLine(receivedFrame != null ? receivedFrame.ToString("-") : "No frame received");

            // OutParameter is empty when HexFrame is null, so a plain read never fails on content.
            // Reading it here also clamps _size before the expected frame is built.
            if (OutParameter != string.Empty)
            {
                var expectedFrame = new CFrame();
                if (_hexFrame != null)
                {
                    expectedFrame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), _size);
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
