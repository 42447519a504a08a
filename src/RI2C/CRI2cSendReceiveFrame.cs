/*
 * Describes an I²C write-then-read step. It sends a frame given as hex to a slave address, asks
 * for a set number of reply bytes in the same coupler call, and writes the reply to Result. When
 * an expected reply is set, the two are compared and a mismatch throws a data-read error. The
 * transmit and expected frames each keep a hex string plus a byte count that their setters derive
 * from the text length; the display properties, the property editor and ExecuteNative all rebuild
 * frames from that pair. ExecuteNative pads an odd transmit string in place, and reading
 * OutParameter can lower the receive count.
 */
using System;
using System.Collections.Generic;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.Tools;

namespace LanraRa.RI2C
{
    public class CRI2cSendReceiveFrame : CAbstractCommand, IScriptCommand
    {
        private readonly string[] m_arborescence = { "I²C", "Send and Receive" };
        private int m_address = 0x01;
        /// <summary>
        /// Reply length requested from the slave; it also bounds how many bytes of the expected
        /// reply are built for the comparison.
        /// </summary>
        private int m_sizeRx = 0x01;
        private string m_hexFrameRx;
        private string m_hexFrameTx;
        /// <summary>
        /// Number of bytes to transmit; SizeTx cannot raise it above the byte count of
        /// m_hexFrameTx.
        /// </summary>
        private int m_sizeTx;


        #region Parameters

        [System.Xml.Serialization.XmlElement]
        public string HexFrameTx
        {
            get
            {
                return m_hexFrameTx;
            }
            set
            {
                m_hexFrameTx = value;
                // Two hex characters per byte, with a lone trailing digit ignored, so "0102F"
                // gives 2.
                m_sizeTx = m_hexFrameTx != null ? m_hexFrameTx.Length / 2 : 0;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlElement]
        public string HexFrameRx
        {
            get
            {
                return m_hexFrameRx;
            }
            set
            {
                m_hexFrameRx = value;
                // Setting an expected reply also sets the requested reply length, so "AABBCC"
                // requests 3 bytes. Set SizeRx afterwards to ask for a different count.
                m_sizeRx = m_hexFrameRx != null ? m_hexFrameRx.Length / 2 : 0;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlElement]
        public int SizeTx
        {
            get { return m_sizeTx; }
            // The value is clamped to the current transmit hex: with "0102" a request for 5 stores
            // 2, and with no hex it stores 0. HexFrameTx therefore has to be set before SizeTx.
            set { m_sizeTx = Math.Min(value, m_hexFrameTx != null ? m_hexFrameTx.Length / 2 : 0); }
        }

        [System.Xml.Serialization.XmlElement]
        public int SizeRx
        {
            get { return m_sizeRx; }
            set { m_sizeRx = value; }
        }


        [System.Xml.Serialization.XmlElement]
        public int Address
        {
            get { return m_address; }
            set
            {
                m_address = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }


        #endregion


        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> allProperties = new List<PropertyField>();

            // Here the reply length may be 0, while the receive-only command's field starts at 1;
            // the upper bound is 0x1FF in both.
            allProperties.Add(new NumericUpDownField
                                  ("Address", "I²C Slave Address",
                                   PropertyHelper<CRI2cSendReceiveFrame>.GetProperty(t => t.Address),
                                   FieldType.NumericUpDown,
                                   0x00, 0x3FF, this));

            allProperties.Add(new StringTextBoxPropertyField
                                  ("Frame to send", "Frame to send",
                                   PropertyHelper<CRI2cSendReceiveFrame>.GetProperty(t => t.HexFrameTx),
                                   FieldType.HexaStringTextBox, this));

            allProperties.Add(new NumericUpDownField
                                  ("Bytes to Read", "Number of bytes to be read",
                                   PropertyHelper<CRI2cSendReceiveFrame>.GetProperty(t => t.SizeRx),
                                   FieldType.NumericUpDown,
                                   0x00, 0x1FF, this));

            allProperties.Add(new StringTextBoxPropertyField
                                  ("Expected Frame", "Frame to read",
                                   PropertyHelper<CRI2cSendReceiveFrame>.GetProperty(t => t.HexFrameRx),
                                   FieldType.HexaStringTextBox, this));

            return allProperties;
        }



        #region IScriptCommand Members

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "I²C".Trim() + ":Send and Receive"; }
        }

       [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (m_hexFrameTx != null)
                {
                    CFrame frame = new CFrame();

                    // This padding is for display only. "ABC" with size 1 is shown as the two
                    // bytes of "ABC0", and the fields stay untouched.
                    if ((m_hexFrameTx.Length % 2) == 1)
                    {
                        frame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrameTx + "0"), Convert.ToInt32(m_sizeTx + 1));
                    }
                    else
                    {
                        frame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrameTx), Convert.ToInt32(m_sizeTx));
                    }

                    // The length shown is the current m_sizeRx, which an earlier read of
                    // OutParameter may already have lowered.
                    return "Address " + m_address + ": " + frame.ToString("-") + " (Expected " + SizeRx + " bytes)";
                }

                return string.Empty;
            }
        }

       [System.Xml.Serialization.XmlIgnore]
       public override string OutParameter
        {
            get
            {
                string result = String.Empty;

                if (m_hexFrameRx != null)
                {
                    // Reading this property stores a lower m_sizeRx when the expected hex is
                    // shorter. For example, 0x1FF with "AABB" becomes 2, which also changes the
                    // length SizeRx reports and ExecuteNative requests.
                    m_sizeRx = Math.Min(m_hexFrameRx.Length / 2, m_sizeRx);
                    CFrame frame = new CFrame();
                    frame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrameRx), m_sizeRx);

                    result += frame.ToString("-");
                }
                
                return result;
            }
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
            get { return "Send and receive I²C frame"; }
        }

        public override string DescriptionText
        {
            get { return "Send and immediately receive an I²C frame"; }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }


        public override IScriptCommand CloneWithSameArgs()
        {
            // Fields are set directly, bypassing the setters, so the copy keeps both byte counts
            // as they are instead of recomputing or clamping them from the hex strings.
            return new CRI2cSendReceiveFrame
                       {
                           Name = Name,
                           ExpectedReturnCode = ExpectedReturnCode,
                           m_hexFrameTx = m_hexFrameTx,
                           m_sizeTx = m_sizeTx,
                           m_hexFrameRx = m_hexFrameRx,
                           m_sizeRx = m_sizeRx,
                           m_address = Address
                       };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Starts as an empty frame rather than null. With no transmit hex, nothing is sent,
            // the empty frame's text is logged instead of "No frame received", and any expected
            // reply is compared against that empty frame.
            CFrame rxFrame = new CFrame();;

            if (m_hexFrameTx != null)
            {
                if ((m_hexFrameTx.Length % 2) == 1)
                {
                    // This padding persists: "ABC" with size 1 becomes "ABC0" with size 2. The
                    // even length keeps later runs from incrementing again.
                    m_sizeTx++;
                    m_hexFrameTx = m_hexFrameTx.PadRight(m_hexFrameTx.Length + 1, '0');
                }

                IRI2c ri2c = (IRI2c)coupler.GetProtocolInterface(EProtocolInterface.I2C);

                byte[] bytes = MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrameTx);
                CFrame txFrame = new CFrame();
                txFrame.WriteData(0, bytes, m_sizeTx);

                // The frame is written and SizeRx reply bytes are requested in one interface call;
                // a null return is handled below.
                rxFrame = ri2c.SendAndReceiveFrame(m_address, txFrame, SizeRx);
            }
            
            if (rxFrame != null)
            {
                Result.AppendLine(rxFrame.ToString("-"));
            }
            else
            {
                Result.AppendLine("No frame received");
            }

            // The check runs only when OutParameter renders a non-empty expected frame. Evaluating
            // it first also clamps m_sizeRx to the expected hex, so the expected frame built next
            // uses that count.
            if (OutParameter != string.Empty)
            {
                CFrame expectedFrame = new CFrame();
                if (m_hexFrameRx != null)
                {
                    expectedFrame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrameRx), m_sizeRx);
                }

                // 'x' or 'X' in the expected frame are handed to the comparison as special
                // characters. A null reply fails the check.
                if (rxFrame == null || !CStringTools.EqualsWithChar(expectedFrame.ToString(), rxFrame.ToString(), "xX", true))
                {
                    // A missing reply and differing bytes lead to the same error; the received
                    // text is already in Result.
                    throw new CMPException(EErrorCode.DataRead, "");
                }
            }
        }
        #endregion
    }
}
