/*
 * Describes an I²C write step. It holds a slave address and the bytes to send as hex text, and
 * shows them in the script's input column and in the property editor. At run time it converts the
 * hex to bytes and sends them through the coupler's I²C interface. An odd number of hex digits is
 * completed with a trailing zero: only for display in InParameter, but permanently in
 * ExecuteNative. Nothing is read back, so OutParameter is always empty.
 */
using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;

namespace LanraRa.RI2C
{
    public class CRI2cSendFrame: CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = { "I²C", "Send" };

        private string _hexFrame;
        /// <summary>
        /// Byte count of the frame to send, derived from the hex text's length whenever HexFrame is
        /// set.
        /// </summary>
        private int _size;

        private int _address = 0x01;

        #region Parameters

        [System.Xml.Serialization.XmlElement]
        public string HexFrame
        {
            get
            {
                return _hexFrame;
            }
            set
            {
                _hexFrame = value;
                // Integer division drops a lone trailing digit, so "A1B2C" sets the size to 2;
                // InParameter and ExecuteNative add that last byte back.
                _size = _hexFrame != null ? _hexFrame.Length / 2 : 0;
                
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlElement]
        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        [System.Xml.Serialization.XmlElement]
        public int Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                // Changing the address raises the description-changed event because the address
                // appears in the InParameter text; the Size setter raises none.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> allProperties = new List<PropertyField>();

            // The address field here accepts 0 through 0x3FF. There is no separate size field; the
            // byte count follows the hex text box.
            allProperties.Add(new NumericUpDownField
                                  ("Address", "I²C Slave Address",
                                   PropertyHelper<CRI2cSendFrame>.GetProperty(t => t.Address),
                                   FieldType.NumericUpDown,
                                   0x00, 0x3FF, this));

            allProperties.Add(new StringTextBoxPropertyField
                                  ("Frame to send", "Frame to send",
                                   PropertyHelper<CRI2cSendFrame>.GetProperty(t => t.HexFrame),
                                   FieldType.HexaStringTextBoxWithByteCount, this));
            

            return allProperties;
        }

        #region IScriptCommand Members
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "I²C".Trim() + ":Send"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (_hexFrame != null)
                {
                    CFrame frame = new CFrame();

                    // This padding is for display only. "A1B2C" is converted as "A1B2C0" with
                    // _size + 1 = 3 bytes, while the stored fields stay unchanged.
                    if ((_hexFrame.Length % 2) == 1)
                    {
                        frame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(_hexFrame + "0"), Convert.ToInt32(_size + 1)); 
                    }
                    else
                    {
                        frame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(_hexFrame), Convert.ToInt32(_size ));
                    }

                    return "Address " + _address + ": " + frame.ToString("-");
                }

                return string.Empty;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRI2c iri2c = coupler.GetProtocolInterface(EProtocolInterface.I2C) as IRI2c;

            return !(iri2c == null);
        }

        public override string ToolTipText
        {
            get { return "Send I²C frame"; }
        }

        public override string DescriptionText
        {
            get { return "Send an I²C frame"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
       {
            // Fields are copied directly rather than through the setters, so the copy's size is
            // not recomputed from the hex and no description-changed event is raised.
            CRI2cSendFrame cmd = new CRI2cSendFrame {Name = Name, ExpectedReturnCode = ExpectedReturnCode, _hexFrame = _hexFrame, _size = _size, _address = Address };
          return cmd;
       }
        
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // With no hex frame set, nothing is sent and the step adds nothing to Result.
            if (_hexFrame != null)
            {
                // This padding changes stored state: "A1B2C" with size 2 becomes "A1B2C0" with
                // size 3. Because the text is then even in length, a later run does not increment
                // the size again.
                if ((_hexFrame.Length % 2) == 1)
                {
                    _size++;
                    _hexFrame = _hexFrame.PadRight(_hexFrame.Length + 1, '0'); 
                }

                // The interface is fetched only once there is a frame to send, so a null HexFrame
                // never touches the coupler.
                IRI2c ri2c = (IRI2c)coupler.GetProtocolInterface(EProtocolInterface.I2C);
                
                byte[] bytes = MPModel.Conversions.CHexTools.ConvertHexStringToBytes(_hexFrame);
                CFrame frame = new CFrame();
                frame.WriteData(0, bytes, _size);

                ri2c.SendFrame( _address, frame );

            }
        }

        #endregion 
    }
}
