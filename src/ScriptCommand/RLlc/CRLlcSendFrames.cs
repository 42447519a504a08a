/*
 * Sends up to ten user-entered hexadecimal frames to the coupler's LLC interface in one call,
 * using a protocol chosen by name. Each FrameN property writes its string into slot N-1 of
 * _hexFrame and keeps the matching byte count in _size, which is the value ExecuteNative actually
 * reads. At execution, the slots with a positive count are converted to bytes and packed, in slot
 * order and without gaps, into a CFrame array. The protocol string is then matched against the
 * ELlcProtocol names and the array is handed to SendFrames. GetProperties builds the editor
 * fields, and CloneWithSameArgs copies the strings and rebuilds the counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.RLlc
{
    public class CRLlcSendFrames : CAbstractCommand
    {
        #region Fields
        /// <summary>
        /// Menu path returned by Arborescence: LLC, then Send, then Send Several Frames.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "LLC", 
                                                                 "Send",
                                                                 "Send Several Frames" };

        /// <summary>
        /// Byte count for each slot, kept so that _size[i] is _hexFrame[i].Length / 2, or 0 when
        /// the slot is null. The reference is readonly, so a clone fills in its own array rather
        /// than sharing this one.
        /// </summary>
        private readonly int[] _size = new int[10];
        /// <summary>
        /// Not readonly because CloneWithSameArgs replaces the whole array in its object
        /// initializer. Index 0 backs Frame1 and index 9 backs Frame10.
        /// </summary>
        private string[] _hexFrame = new string[10];
        /// <summary>
        /// Stored as a name rather than an enum value; ExecuteNative converts it back by comparing
        /// it against each ELlcProtocol name.
        /// </summary>
        private string _protocol = ELlcProtocol.SHDLC.ToString();
        #endregion

        #region Properties
        /// <summary>
        /// Frame 1 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame1
        {
            get
            {
                return _hexFrame[0];
            }

            // Every FrameN setter follows this pattern on its own index: store the string,
            // recompute its byte count, then raise the description-changed notification.
            set
            {
                _hexFrame[0] = value;
                if (_hexFrame[0] != null)
                {
                    // Integer division gives the byte count: "0A1B2C" gives 3, and the odd-length
                    // "ABC" gives 1 because the remainder is dropped. An empty string gives 0, so
                    // ExecuteNative skips the slot.
                    _size[0] = _hexFrame[0].Length / 2;
                }
                else
                {
                    // A null frame must reset the count, otherwise a previously entered frame's
                    // size would keep the slot counted as non-empty in ExecuteNative.
                    _size[0] = 0;
                }
                // Raised only after both _hexFrame and _size are updated, so anything reacting to
                // the notification sees consistent values.
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 2 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame2
        {
            get
            {
                return _hexFrame[1];
            }

            set
            {
                // Same steps as Frame1, applied to index 1.
                _hexFrame[1] = value;
                if (_hexFrame[1] != null)
                {
                    _size[1] = _hexFrame[1].Length / 2;
                }
                else
                {
                    _size[1] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 3 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame3
        {
            get
            {
                return _hexFrame[2];
            }

            set
            {
                _hexFrame[2] = value;
                if (_hexFrame[2] != null)
                {
                    _size[2] = _hexFrame[2].Length / 2;
                }
                else
                {
                    _size[2] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Frame 4 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame4
        {
            get
            {
                return _hexFrame[3];
            }

            set
            {
                _hexFrame[3] = value;
                if (_hexFrame[3] != null)
                {
                    _size[3] = _hexFrame[3].Length / 2;
                }
                else
                {
                    _size[3] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 5 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame5
        {
            get
            {
                return _hexFrame[4];
            }

            set
            {
                _hexFrame[4] = value;
                if (_hexFrame[4] != null)
                {
                    _size[4] = _hexFrame[4].Length / 2;
                }
                else
                {
                    _size[4] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 6 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame6
        {
            get
            {
                return _hexFrame[5];
            }

            set
            {
                _hexFrame[5] = value;
                if (_hexFrame[5] != null)
                {
                    _size[5] = _hexFrame[5].Length / 2;
                }
                else
                {
                    _size[5] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 7 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame7
        {
            get
            {
                return _hexFrame[6];
            }

            set
            {
                // Same steps as Frame1, applied to index 6.
                _hexFrame[6] = value;
                if (_hexFrame[6] != null)
                {
                    _size[6] = _hexFrame[6].Length / 2;
                }
                else
                {
                    _size[6] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 8 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame8
        {
            get
            {
                return _hexFrame[7];
            }

            set
            {
                _hexFrame[7] = value;
                if (_hexFrame[7] != null)
                {
                    _size[7] = _hexFrame[7].Length / 2;
                }
                else
                {
                    _size[7] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 9 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame9
        {
            get
            {
                return _hexFrame[8];
            }

            set
            {
                _hexFrame[8] = value;
                if (_hexFrame[8] != null)
                {
                    _size[8] = _hexFrame[8].Length / 2;
                }
                else
                {
                    _size[8] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frame 10 in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame10
        {
            get
            {
                return _hexFrame[9];
            }

            set
            {
                // Last slot. The loops in InParameter, CloneWithSameArgs and ExecuteNative all
                // stop at index 9, so this is the highest slot they read.
                _hexFrame[9] = value;
                if (_hexFrame[9] != null)
                {
                    _size[9] = _hexFrame[9].Length / 2;
                }
                else
                {
                    _size[9] = 0;
                }
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Protocol : SHLDC to send IFrame, CLT to send CLT frame, RAW to send RAW SWP frame
        /// </summary>
        [XmlElement]
        public string Protocol
        {
            get
            {
                return _protocol;
            }

            set
            {
                // No check is made on the name. A value that matches no ELlcProtocol name is only
                // detected in ExecuteNative, where FirstOrDefault then yields the enum value 0.
                _protocol = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }
        #endregion

        #region Command properties

        /// <summary>
        /// Gets the default name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Produces "LLC:Send Several Frames".
                return "LLC" + ":" + "Send Several Frames";
            }
        }

        /// <summary>
        /// Gets the In parameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                StringBuilder Builder = new StringBuilder();

                // The protocol name always comes first, even when every frame slot is empty.
                Builder.Append(_protocol);
                for (int i = 0; i < 10; i++)
                {
                    // This test uses the string length, not _size. A one-character frame such as
                    // "A" is therefore listed here, yet has a count of 0 and is not sent.
                    if (_hexFrame[i] != null && _hexFrame[i].Length != 0)
                    {
                        // Labels keep the slot number rather than the send position. With SHDLC,
                        // Frame1 "0102" and Frame3 "AA", the result is "SHDLC - Frame 1:0102 -
                        // Frame 3:AA".
                        Builder.Append(" - Frame " + (i + 1) + ":" + _hexFrame[i]);
                    }
                }

                return Builder.ToString();
            }
        }

        /// <summary>
        /// Gets the output parameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                StringBuilder Builder = new StringBuilder();

                // Nothing is appended, so this always returns an empty string.
                return Builder.ToString();
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            // A null coupler reports the command as unavailable instead of throwing.
            if (coupler == null)
                return false;
            // The as cast turns a protocol interface of another type into null, so the result is
            // true only when an IRLlc implementation is returned.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RLlc) as IRLlc;
            return protocol != null;
        }

        /// <summary>
        /// Gets the tool tip text
        /// </summary>
        [XmlIgnore]
        public override string ToolTipText
        {
            get
            {
                return "Send several LLC frames.";
            }
        }

        /// <summary>
        /// Gets the description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Send several LLC frames with minimal timing between each of them." +
                    "The SHDLC driver is in charge of the data flow control management. " +
                    "The SWP driver is in charge of the data integrity.";
            }
        }

        /// <summary>
        /// Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion Command properties

        #region Command methods

        /// <summary>
        /// Return a list of properties that can be configured by user
        /// </summary>
        /// <returns>List of parameters</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Lists the names offered in the Protocol combo box.
            List<string> protocols = new List<string>();

            // Pass the protocol as parameter
            protocols.AddRange(from object iteration in System.Enum.GetValues(typeof(ELlcProtocol)).Cast<object>()
                               where iteration.ToString().Equals(ELlcProtocol.SWP.ToString()) || iteration.ToString().Equals(ELlcProtocol.SHDLC.ToString())
                               select iteration.ToString());

            // One combo box for the protocol followed by ten hexadecimal text boxes, each bound
            // through a PropertyDescriptor to its FrameN property so that edits go through the
            // setters and keep _size in step.
            return new List<PropertyField>()
                   {
                           new ComboBoxPropertyField(
                                "Protocol", 
                                "Select the LLC protocol : SHLDC to send/receive IFrame, CLT to send/receive CLT frame, RAW to send/receive RAW SWP frame.", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Protocol), 
                                this)
                           {
                               // The key and the value are both the enum name, so the Protocol
                               // property receives exactly the string that ExecuteNative later
                               // matches.
                               PossibleValues = protocols.ToDictionary(t => t, t => (object)t)
                           }
                       ,
                           new StringTextBoxPropertyField(
                                "Frame 1", 
                                "Frame 1", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame1), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 2", 
                                "Frame 2", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame2), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 3", 
                                "Frame 3", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame3), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 4", 
                                "Frame 4", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame4), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 5", 
                                "Frame 5", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame5), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 6", 
                                "Frame 6", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame6), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 7", 
                                "Frame 7", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame7), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 8", 
                                "Frame 8", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame8), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                           new StringTextBoxPropertyField(
                                "Frame 9", 
                                "Frame 9", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame9), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this),
                            new StringTextBoxPropertyField(
                                "Frame 10", 
                                "Frame 10", 
                                new PropertyDescriptor<CRLlcSendFrames, string>(t => t.Frame10), 
                                FieldType.HexaStringTextBoxWithByteCount, 
                                58, 
                                0, 
                                this)
                      };
        }

        /// <summary>
        /// Clone the command exactly
        /// </summary>
        /// <returns>The builded clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Protocol goes through its setter, but _hexFrame is assigned directly to the new
            // instance's private field. That skips the FrameN setters, so the new instance's _size
            // is still all zeros at this point.
            var nCommand = new CRLlcSendFrames()
                           {
                               Name = Name,
                               ExpectedReturnCode = ExpectedReturnCode,
                               Protocol = _protocol,
                               _hexFrame = (string[])_hexFrame.Clone()
                           };

            // Rebuilds the clone's byte counts from the copied strings, with the same Length / 2
            // rule as the setters. Without this loop the clone would send nothing. Null slots keep
            // the 0 they already have.
            for (int i = 0; i < 10; i++)
            {
                if (nCommand._hexFrame[i] != null)
                {
                    nCommand._size[i] = nCommand._hexFrame[i].Length / 2;
                }
            }

            return nCommand;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="coupler">The MPCom coupler</param>
        /// <param name="args">In and Out parameter of the script</param>
        /// <param name="parent">Parent interface</param>
        /// <exception cref="CHexaFormatException">Occurs when to bytes are wrong (ex: hexa = 1FF)</exception>
        /// <exception cref="CTransportException">Occurs when an MPCom error occurs</exception>
        /// <exception cref="CFunctionFailedException">Occurs when a MPCom or MP driver error occurs</exception>
        /// <exception cref="CHcpCorruptedFrameException">Occurs when the Hcp bytes are not correctly formated</exception>
        /// <exception cref="CStatusException">Occurs when the Status bytes of the response frame are different of 0x90 0x00</exception>
        /// <exception cref="CInvalidParameterException">Occurs when the class is badly configured or any received parameters are incorrects</exception>
        /// <exception cref="CMemoryErrorException">Occurs when the returned byte array length is too small</exception>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base class step runs before any frame is built.
            base.ExecuteNative(coupler, args, parent);

            int idx = 0;
            int count = 0;

            // First pass: counts the slots with a positive byte count so the frames array can be
            // sized exactly, with no null entries.
            for (int i = 0; i < 10; i++)
            {
                if (_size[i] > 0)
                {
                    count++;
                }
            }

            // The direct cast requires the same IRLlc interface that Exists tests for. Here a
            // mismatch throws instead of returning false.
            var rLlc = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.RLlc);
            var frames = new CFrame[count];

            // Second pass: packs the selected slots contiguously. With only Frame1 and Frame4
            // filled, count is 2, frames[0] comes from slot 0 and frames[1] from slot 3.
            for (int i = 0; i < 10; i++)
            {
                if (_size[i] > 0)
                {
                    // Converts the whole stored string. The method's documentation lists
                    // CHexaFormatException for malformed hexadecimal.
                    var myBytes = CHexTools.ConvertHexStringToBytes(_hexFrame[i]);
                    var myIFrame = new CFrame();
                    // Writes _size[i] bytes at offset 0 of a new CFrame, using the count kept by
                    // the setter or by the clone loop.
                    myIFrame.WriteData(0, myBytes, _size[i]);
                    frames[idx] = myIFrame;
                    idx++;
                }
            }

            var types = System.Enum.GetValues(typeof(ELlcProtocol));
            // Picks the enum member whose name equals _protocol. When nothing matches,
            // FirstOrDefault returns value 0 rather than throwing.
            var protocol = (from ELlcProtocol d in types.OfType<ELlcProtocol>().ToList() where ((object)d).ToString().Equals(_protocol) select d).FirstOrDefault();

            // All frames go out in a single call. If every slot is empty, an array of length zero
            // is still passed.
            rLlc.SendFrames(protocol, frames);
        }
        #endregion Command methods
    }
}
