/*
 * Sends a hex-string frame over the coupler's SPI interface without reading or checking any reply.
 * Setting the hex string sets the byte count to half its length. Both InParameter and
 * ExecuteNative pad an odd-length string with a trailing zero nibble so the last half byte is
 * still sent. InParameter only previews the padded frame, while ExecuteNative writes the padding
 * back into the fields, so after the first run the command holds the even-length string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.RSpi
{
    public class SpiSendFrame : CAbstractCommand,IScriptCommand
    {
        private readonly string[] _arborescence = new[] { "SPI","Send Frame" };

        private string _hexFrame;
        
        [XmlElement]
        public string HexFrame {
            get { return _hexFrame; }
            set
            {
                _hexFrame = value;
                // Assigns the field directly, so no property logic runs; integer division gives
                // "ABC" a size of 1.
                if (_hexFrame != null)
                    _size = _hexFrame.Length / 2;
                else
                    _size = 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        private int _size;
        [XmlElement]
        public int Size
        {
            get { return _size; }
            set {               
                _size = value;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Only the hex string can be edited, and its field type shows the byte count; Size has
            // no field of its own.
            IEnumerable<PropertyField> propertyFields = new List<PropertyField>
                {
                    new StringTextBoxPropertyField(
                        "Frame to send",
                        "Frame to send",
                        PropertyHelper<SpiSendFrame>.GetProperty(
                            t => t.HexFrame),
                        FieldType.HexaStringTextBoxWithByteCount, this)
                };

            return propertyFields;
        }

        /* UI */

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "SPI".Trim() + ":Send Frame"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (_hexFrame != null)
                {
                    var frameToSend = new CFrame();
                    // For "ABC" with _size 1, the preview converts "ABC0" and writes 2 bytes; the
                    // fields themselves stay unchanged.
                    if (_hexFrame.Length%2==1) //sinon le paramètre et présent en bytes et le nombre de nibble est différent --> erreur 
                        frameToSend.WriteData(0,
                            CHexTools.ConvertHexStringToBytes(_hexFrame + "0"),
                            Convert.ToInt32(_size + 1));
                    else
                        frameToSend.WriteData(0,
                            CHexTools.ConvertHexStringToBytes(_hexFrame),
                            Convert.ToInt32(_size));
                    return "Frame : " + frameToSend.ToString("-");
                }
                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
               // No reply is read, so there is nothing to display or compare.
               return string.Empty;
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
            get { return "Send SPI frame"; }
        }

        public override string DescriptionText
        {
            get { return "Send a SPI frame"; }
        }

        public override string[] Arborescence
        {
            get {return _arborescence;}
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Private fields are copied directly, bypassing the HexFrame setter, so the copied
            // size is kept and no description-changed event is raised.
            var copy = new SpiSendFrame()
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,
                _hexFrame = this._hexFrame,
                _size = this._size
            };
            return copy;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A null frame sends nothing and leaves the command's state as it was.
            if (_hexFrame != null)
            {
                // The padding is stored back: "ABC" with _size 1 becomes "ABC0" with _size 2.
                // Because the string is then even, later runs send it unchanged. The change
                // bypasses the setter, so no description-changed event follows.
                if (_hexFrame.Length % 2 == 1)
                {
                    _size++;
                    _hexFrame = _hexFrame.PadRight(_hexFrame.Length + 1, '0');
                }
                var rspi = coupler.GetProtocolInterface(EProtocolInterface.CouplerCVCom_RSPI) as IRSpi;

                var stream = CHexTools.ConvertHexStringToBytes(_hexFrame);
                var frameToSend = new CFrame();
                frameToSend.WriteData(0, stream, _size);
                
                rspi.SendFrame(frameToSend);
                
            }
        }
    }
}
