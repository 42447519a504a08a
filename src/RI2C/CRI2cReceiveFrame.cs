/*
 * Describes an I²C read step for a script. It keeps a slave address, a byte count and an optional
 * expected frame in hex, and shows them through the display properties and the property-editor
 * fields. At run time it reads that many bytes from the coupler's I²C interface and writes them to
 * Result as dash-separated text. When an expected frame is set and renders to non-empty text, the
 * reply is compared with it, and a mismatch or a missing reply throws a data-read error. Setting
 * HexFrame resets the byte count, so Size must be assigned after HexFrame to keep a different
 * value.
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
    public class CRI2cReceiveFrame : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Expected reply as hex text, two characters per byte; when null, no comparison is made
        /// and the step only reports what was read.
        /// </summary>
        private string m_hexFrame;
        private readonly string[] m_arborescence = { "I²C", "Receive frame" };
        private int m_address = 0x01;
        /// <summary>
        /// Number of bytes to read; it also bounds how many bytes of the expected frame are built
        /// for the comparison.
        /// </summary>
        private int m_size = 0x1FF;

        #region Parameters

        [System.Xml.Serialization.XmlElement]
        public string HexFrame
        {
            get
            {
                return m_hexFrame;
            }
            set
            {
                m_hexFrame = value;
                // Each byte takes two hex characters, so "0A1B2C" gives a size of 3; integer
                // division drops a lone trailing digit, so "0A1" gives 1.
                m_size = m_hexFrame != null ? m_hexFrame.Length / 2 : 0;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlElement]
        public int Size
        {
            get { return m_size; }
            set { m_size = value; }
        }


        [System.Xml.Serialization.XmlElement]
        public int Address
        {
            get { return m_address; }
            set { m_address = value; }
        }

        #endregion

        #region IScriptCommand Members

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "I²C".Trim() + ":Receive"; }
        }

        
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get { return "Address " + m_address + " (" + m_size + " bytes)"; }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string result = String.Empty;

                if (m_hexFrame != null)
                {
                    // Reading this property lowers m_size to the expected frame's byte count and
                    // stores it. For example, a size of 0x1FF with "0A0B" becomes 2, and Size
                    // returns that lowered value afterwards.
                    m_size = Math.Min(m_hexFrame.Length / 2, m_size);
                    CFrame frame = new CFrame();
                    // The clamped m_size is passed as the byte count, so the displayed text
                    // matches the expected frame that ExecuteNative builds.
                    frame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrame), m_size);

                    result += frame.ToString("-");
                }
                
                return result;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> allProperties = new List<PropertyField>();

            // The editor bounds the address to 1 through 0x200 and the read length to 1 through
            // 0x1FF; the property setters themselves apply no limits.
            allProperties.Add(new NumericUpDownField
                                  ("Address", "I²C Slave Address",
                                   PropertyHelper<CRI2cReceiveFrame>.GetProperty(t => t.Address),
                                   FieldType.NumericUpDown,
                                   1, 0x200, this));

            allProperties.Add(new NumericUpDownField
                                  ("Bytes to Read", "Number of bytes to be read",
                                   PropertyHelper<CRI2cReceiveFrame>.GetProperty(t => t.Size),
                                   FieldType.NumericUpDown,
                                   1, 0x1FF, this));

            allProperties.Add(new StringTextBoxPropertyField
                                  ("Expected Frame", "Frame to read",
                                   PropertyHelper<CRI2cReceiveFrame>.GetProperty(t => t.HexFrame),
                                   FieldType.HexaStringTextBox, this));

            return allProperties;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // The command is offered only for couplers whose I²C protocol interface can be cast to
            // IRI2c; the as-cast yields false here instead of an exception.
            IRI2c iri2c = coupler.GetProtocolInterface(EProtocolInterface.I2C) as IRI2c;

            return !(iri2c == null);
        }

        public override string ToolTipText
        {
            get { return "Receive I²C frame"; }
        }

        public override string DescriptionText
        {
            get { return "receive an I²C frame"; }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }


        public override IScriptCommand CloneWithSameArgs()
        {
            // Object-initializer assignments run left to right, so HexFrame first resets the size
            // from its length and Size then restores the copied value.
            return new CRI2cReceiveFrame { Name = Name, ExpectedReturnCode = ExpectedReturnCode, HexFrame = m_hexFrame, Size = m_size, Address = m_address };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast is used here, unlike the as-cast in Exists, so a coupler without IRI2c
            // makes this line throw.
            IRI2c ri2c = (IRI2c)coupler.GetProtocolInterface(EProtocolInterface.I2C);

            CFrame rxFrame = ri2c.ReceiveFrame( m_address, Size );
            
            if (rxFrame != null)
            {
                Result.AppendLine(rxFrame.ToString("-"));
            }
            else
            {
                Result.AppendLine("No frame received");
            }

            // OutParameter is empty when no expected frame is set, and then the step only reports
            // the reply. Evaluating it here also applies its clamping of m_size before the
            // expected frame is built.
            if (OutParameter != string.Empty)
            {
                CFrame expectedFrame = new CFrame();
                if (m_hexFrame != null)
                {
                    // The expected frame is rebuilt from the hex using the already clamped m_size
                    // as its byte count.
                    expectedFrame.WriteData(0, MPModel.Conversions.CHexTools.ConvertHexStringToBytes(m_hexFrame), m_size);
                }

                // Characters 'x' or 'X' in the expected frame are passed to the comparison as a
                // special character, so those positions can be left unspecified. A null reply
                // raises the same error as a mismatch.
                if (rxFrame == null || !CStringTools.EqualsWithChar(expectedFrame.ToString(), rxFrame.ToString(), "xX", true))
                {
                    // The error carries an empty message; the received bytes, or "No frame
                    // received", are already in Result at this point.
                    throw new CMPException(EErrorCode.DataRead, "");
                }
            }
        }

        #endregion
    }
}
