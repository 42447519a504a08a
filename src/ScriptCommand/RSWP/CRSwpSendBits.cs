/*
 * Sends a raw SWP frame of a chosen bit count, so the last byte can be partial. The hex text and
 * the bit count are two linked settings, and each setter checks them against each other with
 * CheckBitsConsistency. Each setter stores any mismatch in DetectedError and pushes it to the
 * editor field once GetProperties has built that field. Size holds the byte count taken from the
 * hex text. At execution an odd-length hex string is padded with one '0' nibble, and the bytes go
 * to IRSwp.SendBits together with the bit count.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPModel.Conversions;

namespace LanraRa.ScriptCommand.RSWP
{
    /// <summary>
    /// Send frame bit by bit, allowing to send frame with uncomplete byte
    /// </summary>
    public class CRSwpSendBits : CAbstractCommand, IScriptCommand
    {
        #region Fields

        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Send", "Raw frame" };

        /// <summary>
        /// Frame as hex characters, two per byte. It may have an odd length until ExecuteNative
        /// pads it.
        /// </summary>
        private string _hexFrame;
        /// <summary>
        /// Byte count derived from _hexFrame by integer division. For example, "ABC" gives 1 until
        /// padding raises it to 2.
        /// </summary>
        private int _size;
        private int _nbBits = 1; //Default
        #endregion

        #region Properties
        /// <summary>
        /// Editor fields are kept so that the property setters can update their Error text after
        /// GetProperties has run. They stay null before then.
        /// </summary>
        private NumericUpDownField _sizeField;
        private StringTextBoxPropertyField _hexField;

        [XmlElement]
        public string HexFrame
        {
            get
            {
                return _hexFrame;
            }
            set
            {
                // Validates the new text against the current bit count before storing it. Because
                // each setter checks against the other's current value, the error that remains
                // reflects whichever of the two was set last.
                string error = CheckBitsConsistency(BitsNumber, value);
                if(!String.IsNullOrWhiteSpace(error))
                {
                    DetectedError = error;
                    if (_hexField != null)
                        _hexField.Error = DetectedError;
                }
                else
                {
                    DetectedError = "";
                    if (_hexField != null)
                        _hexField.Error = "";
                }
                // Integer division drops an odd trailing nibble from the count, and a null frame
                // gives a size of 0.
                if (value != null)
                    _size = value.Length / 2;
                else
                    _size = 0;
                
                _hexFrame = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Last consistency message; empty when the frame and bit count agree.
        /// </summary>
        private string DetectedError { get; set; }

        [XmlElement]
        public int Size
        {
            get
            {
                return _size;
            }
            // Plain assignment with no validation and no UI event. The HexFrame setter overwrites
            // this value whenever the frame changes.
            set
            {
                _size = value;
                
            }
        }

        [XmlElement]
        public int BitsNumber
        {
            get
            {
                return _nbBits;
            }
            set
            {
                // The value is stored before the check, so an inconsistent bit count is kept and
                // only flagged.
                _nbBits = value;
                string error = CheckBitsConsistency(value, HexFrame);
                if (!String.IsNullOrWhiteSpace(error))
                {
                    DetectedError = error;
                    if (_hexField != null)
                        _hexField.Error = DetectedError;
                }
                else
                {
                    DetectedError = "";
                    if (_hexField != null)
                        _hexField.Error = "";
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "Send bits");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (_hexFrame != null)
                {
                    var trame = new CFrame();

                    // An odd-length string gets a '0' nibble and one extra byte for display only;
                    // the stored frame is left unchanged. For example, "ABC" with _size 1 becomes
                    // AB C0 with a count of 2.
                    if (_hexFrame.Length%2 == 1)
                        trame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame + "0"), Convert.ToInt32(_size+1));
                    else 
                        trame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), Convert.ToInt32(_size));

                    // Appends the bit count in parentheses after the frame bytes rendered with a
                    // '-' separator.
                    return trame.ToString("-") + " (" + _nbBits + " bits)";
                }

                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region IScriptCommand Members

        #region Exists
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.SWP) as IRSwp;
            return protocol != null;
        }

        #endregion

        #region ToolTipText

        public override string ToolTipText
        {
            get
            {
                return "Send a SWP frame bit by bit";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Send a SWP frame bit by bit.";
            }
        }
        #endregion

        #region Arborescence

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        #region property builders
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Bit-count editor limited to 1 to 512, bound to BitsNumber.
            _sizeField = new NumericUpDownField("Number of bits", 
													"Number of bits of the frame that will be sent (starting from the MSB).",
													PropertyHelper<CRSwpSendBits>.GetProperty(t => t.BitsNumber), 
													FieldType.NumericUpDown, 1, 512, this);

            // The hex editor starts with any error already detected, such as one raised while
            // properties were set before the field existed.
            _hexField = new StringTextBoxPropertyField("Frame",
													    "Frame to send. SOF, EOF and stuff bits will NOT be added.",
    													PropertyHelper<CRSwpSendBits>.GetProperty(t => t.HexFrame),
				                                        FieldType.HexaStringTextBox, 128, 0, this)
                                                        {
                                                            Error = DetectedError
                                                        };

            return new List<PropertyField>
                   {
                       _sizeField,
                       _hexField
                   };
        }
        #endregion

        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // Assigns the backing fields directly, so the setters' validation and UI events are
            // bypassed and the copied error is carried over as it is.
            var clone = new CRSwpSendBits
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                _hexFrame = _hexFrame,
                _size = _size,
                _nbBits = _nbBits,
                DetectedError = DetectedError
            };

            return clone;
        }
        #endregion

        #region Execution

        /// <summary>
        /// Returns null when the lengths agree and otherwise returns the message. A null frame or a
        /// bit count of 0 is always reported as inconsistent.
        /// </summary>
        private string CheckBitsConsistency(int numBits, String frame)
        {
            if(frame != null && numBits != 0)
            {
                // With whole bytes the hex length must be exactly numBits/4. For example, 16 bits
                // needs 4 characters.
                if(numBits%8 == 0)
                {
                    if(frame.Length != numBits/4)
                        return "Frame inconsistent with bits number";

                    return null;
                }

                // With a partial byte, the integer quotient plus one or plus two characters is
                // accepted. For example, 10 bits gives 10/4 = 2, so lengths 3 or 4 pass.
                if (frame.Length == numBits / 4 + 1 ||
                    frame.Length == numBits / 4 + 2)
                    return null;
            }
            return "Frame inconsistent with bits number";
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Nothing is sent when no frame has been set.
            if (_hexFrame != null)
            {
                // Pads the stored frame and size themselves, not copies. Once the length is even,
                // later runs do not pad again.
                if (_hexFrame.Length % 2 == 1)
                {
                    _size++;
                    _hexFrame = _hexFrame.PadRight(_hexFrame.Length + 1, '0');
                }
                IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);

                // Converts the now even-length hex text into bytes and writes _size of them into a
                // new CFrame.
                byte[] data = CHexTools.ConvertHexStringToBytes(_hexFrame);
                var frame = new CFrame();
                frame.WriteData(0, data, _size);

                // The bit count tells the interface how many leading bits of the frame to send.
                swp.SendBits(frame, _nbBits);
                
            }
        }


        #endregion

        #endregion
    }
}
