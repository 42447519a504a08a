/*
 * Sends one USB packet through the layer-1 USB interface to an endpoint of the device whose
 * handler index is stored in CPersistentContext.USB_INDEX_VAR_NATIVE, the value that the Enumerate
 * command stores and the Reset command sets to 0. The PID decides which of the two hex-string
 * fields is in play: SETUP and OUT send InPacket, while IN sends no data and expects a reply
 * matching OutPacket. GetProperties builds the editor fields and keeps the two packet fields so
 * that UpdateControls can enable one, disable the other and clear the disabled packet each time
 * Pid changes. ExecuteNative turns InPacket into a frame, passes OutPacketSize as the expected
 * reply length, logs the reply and throws when it does not match OutPacket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.RUsb
{
    /// <summary>
    /// USB Asynchronous Send command
    /// Send a packet for specific endpoint
    /// </summary>    
    public class CRUsbLlSendPacket : CAbstractCommand, IScriptCommand
    {
        #region Attributes

        /// <summary>
        /// End point max value
        /// </summary>
        private const int MaxEndPoint = 255;

        /// <summary>
        /// Index for previous usb layer 1 task
        /// </summary>
        private int _deviceIndex;

        /// <summary>
        /// End point
        /// </summary>
        private int _endpoint;

        /// <summary>
        /// In packet
        /// </summary>
        private string _inPacket = "00";

        /// <summary>
        /// In packet length
        /// </summary>
        private int _inPacketSize = 1;

        /// <summary>
        /// Pid type
        /// </summary>
        private EUsbPid _pid = EUsbPid.SETUP;

        /// <summary>
        /// Out packet
        /// </summary>
        private string _outPacket;

        /// <summary>
        /// Out packet length
        /// </summary>
        private int _outPacketSize;

        /// <summary>
        /// Maps display names to the three PIDs offered in the combo box; InParameter looks up the
        /// key by value, so a Pid outside these three makes First throw InvalidOperationException.
        /// </summary>
        private readonly Dictionary<string, object> _pids = new Dictionary<string, object>
                                               {
                                                   {EnumTypeConverter.GetDisplayName(EUsbPid.IN), EUsbPid.IN},
                                                   {EnumTypeConverter.GetDisplayName(EUsbPid.OUT), EUsbPid.OUT},
                                                   {EnumTypeConverter.GetDisplayName(EUsbPid.SETUP), EUsbPid.SETUP}
                                               };
        
        /// <summary>
        /// In packet field
        /// </summary>
        private StringTextBoxPropertyField _inPacketField;

        /// <summary>
        /// Out packet field
        /// </summary>
        private StringTextBoxPropertyField _outPacketField;

        #endregion

        #region Properties
        /// <summary>
        /// EndPoint number in the Configuration Descriptor
        /// </summary>
        [XmlElement]
        public int Endpoint
        {
            get
            {
                return (_endpoint);
            }

            set
            {
                _endpoint = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// USB Specification Standard Definition: PID_SETUP (0x2D), PID_IN (0x69), PID_OUT (0xE1)
        /// </summary>
        [XmlElement]
        public EUsbPid Pid
        {
            get
            {
                return (_pid);
            }

            set
            {
                // Returning on an unchanged value keeps UpdateControls from clearing a packet
                // again and avoids a needless UI refresh.
                if (_pid == value)
                {
                    return;
                }

                _pid = value;
                // Runs before the change event so the refreshed description already shows the
                // packet cleared for the new PID.
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asynchronous packet
        /// </summary>
        [XmlElement]
        public String InPacket
        {
            get
            {
                return (_inPacket);
            }

            set
            {
                _inPacket = value;

                // Compute packet size in bytes
                if (_inPacket != null)
                {
                    // Two hex characters make one byte, so "2D00" gives 2; an odd length rounds
                    // down, so "123" gives 1.
                    _inPacketSize = _inPacket.Length / 2;
                }
                else
                {
                    _inPacketSize = 0;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// In Packet size
        /// </summary>
        [XmlElement]
        public int InPacketSize
        {
            get
            {
                return (_inPacketSize);
            }

            // Writing the size directly replaces the value the InPacket setter derived; the later
            // write wins, and ExecuteNative uses this count to decide whether a frame is sent and
            // how many bytes go into it.
            set
            {
                _inPacketSize = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asynchronous packet
        /// </summary>
        [XmlElement]
        public String OutPacket
        {
            get
            {
                return (_outPacket);
            }

            set
            {
                _outPacket = value;

                // Compute packet size in bytes
                if (_outPacket != null)
                {
                    // Same halving as for InPacket; this count becomes the expected reply length
                    // passed to SendPacket.
                    _outPacketSize = _outPacket.Length / 2;
                }
                else
                {
                    _outPacketSize = 0;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Out Packet size
        /// </summary>
        [XmlElement]
        public int OutPacketSize
        {
            get
            {
                return (_outPacketSize);
            }

            // Like InPacketSize, a direct write here overrides the size derived from OutPacket.
            set
            {
                _outPacketSize = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default Command Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("USB:Send Packet");
            }
        }

        /// <summary>
        /// Script parameter column
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var inPacket = new StringBuilder();
                // With endpoint 2 this yields "Ep 2: PID " and the display name of Pid; the packet
                // is appended after "-" only when its byte count is non-zero.
                inPacket.Append("Ep " + _endpoint + ": PID " + _pids.First(t => t.Value.Equals(Pid)).Key);
                if (_inPacketSize != 0)
                {
                    inPacket.Append("-" + _inPacket);
                }

                return (inPacket.ToString());
            }
        }

        /// <summary>
        /// Script result column
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                if (_outPacketSize != 0)
                {
                    // For a size of 2 and packet "0102" the column reads "2 bytes: 0102"; a zero
                    // size shows nothing.
                    return (Convert.ToString(_outPacketSize) + " bytes: " + _outPacket);
                }

                return (string.Empty);
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The spinner bounds the endpoint to 0 through MaxEndPoint.
            var endPointProperty = new NumericUpDownField("EndPoint", "EndPoint number in the Configuration Descriptor.", PropertyHelper<CRUsbLlSendPacket>.GetProperty(t => t.Endpoint), FieldType.NumericUpDown, 0, MaxEndPoint, this);
            var pidProperty = new ComboBoxPropertyField("PID", "USB Specification Standard Definition: PID_SETUP (0x2D), PID_IN (0x69), PID_OUT (0xE1)", PropertyHelper<CRUsbLlSendPacket>.GetProperty(t => t.Pid), this)
            {
                PossibleValues = _pids,
                DefaultValue = EnumTypeConverter.GetDisplayName(Pid)
            };

            // The field is stored so UpdateControls can later toggle it; its length limit is
            // int.MaxValue.
            _inPacketField = new StringTextBoxPropertyField("Packet", "Send a USB packet over a specific endpoint.", PropertyHelper<CRUsbLlSendPacket>.GetProperty(t => t.InPacket), FieldType.HexaStringTextBoxWithByteCount, int.MaxValue, 0, this);
            if (!_inPacketField.Enable)
            {
                // The field's initial Enable value is checked here; UpdateControls clears the
                // packet of a disabled field again once it updates Enable.
                InPacket = string.Empty;
            }

            // Kept like the packet field; this one holds the reply expected for an IN PID.
            _outPacketField = new StringTextBoxPropertyField("Expected Packet", "Send a USB packet over a specific endpoint.", PropertyHelper<CRUsbLlSendPacket>.GetProperty(t => t.OutPacket), FieldType.HexaStringTextBoxWithByteCount, int.MaxValue, 0, this);
            if (!_outPacketField.Enable)
            {
                OutPacket = string.Empty;
            }
            var result = new List<PropertyField> { endPointProperty, pidProperty, _inPacketField, _outPacketField };

            // Called last because UpdateControls does nothing until both packet fields exist, so
            // the enable state then matches the current Pid.
            UpdateControls();

            return (result);
        }

        private void UpdateControls()
        {
            // Pid can be set, for instance by XML loading, before GetProperties has created the
            // fields; the guard skips toggling in that case.
            if ((_inPacketField == null) || (_outPacketField == null))
            {
                return;
            }

            // Only IN disables the packet field: with Pid IN the packet field is off and the
            // expected field on; with SETUP or OUT it is the other way round.
            _inPacketField.Enable = !_pid.Equals(EUsbPid.IN);
            _outPacketField.Enable = _pid.Equals(EUsbPid.IN);
            // Clearing through the property setters also resets the byte count to 0, so a cleared
            // packet is neither sent nor shown.
            if (!_inPacketField.Enable)
            {
                InPacket = string.Empty;
            }
            if (!_outPacketField.Enable)
            {
                OutPacket = string.Empty;
            }
        }

        /// <summary>
        /// Check hardware
        /// </summary>
        /// <param name="coupler">Coupler</param>
        /// <returns>true if hardware interface exists otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Checks the same layer-1 interface that ExecuteNative casts to, so the command is
            // offered only on couplers that provide it.
            var usbLayerOne = coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl;
            return !(usbLayerOne == null);
        }

        /// <summary>
        /// Tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return ("Send a packet");
            }
        }

        /// <summary>
        /// Command description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return ("Send a USB packet over a specific endpoint.");
            }
        }

        private readonly string[] _arborescence = { "USB", "Send", "Packet" };
        /// <summary>
        /// Command arborescence in the treeview control
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return (_arborescence);
            }
        }

        /// <summary>
        /// New instance with same parameters as this one
        /// </summary>
        /// <returns>new instance</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Assigns the backing fields directly, bypassing the setters, so no UI event fires and
            // the sizes are copied as stored rather than recomputed from the strings.
            var result = new CRUsbLlSendPacket
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                _deviceIndex = _deviceIndex,
                _endpoint = _endpoint,
                _pid = _pid,
                _inPacket = _inPacket,
                _inPacketSize = _inPacketSize,
                _outPacket = _outPacket,
                _outPacketSize = _outPacketSize
            };

            return (result);
        }

        /// <summary>
        /// Execute method
        /// </summary>
        /// <param name="coupler">Coupler on which command will be executed</param>
        /// <param name="args">Contextual data</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Logs the handler index used for this send, which Enumerate or Reset last stored.
            Result.AppendLineResDecod(String.Format("index : {0}", CPersistentContext.USB_INDEX_VAR_NATIVE));

            // Get Usb L1 interface
            var usb = (IRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl);

            // begin input packet
            CFrame inputFrame = new CFrame();

            // Convert string data to bytes
            if (_inPacketSize != 0)
            {
                // Converts the whole hex string, but only the first _inPacketSize bytes are
                // written into the frame, starting at offset 0.
                var inPacketBytes = CHexTools.ConvertHexStringToBytes(_inPacket);
                inputFrame.WriteData(0, inPacketBytes, _inPacketSize);
            }
            else
            {
                // With a zero size, which is the case for an IN PID since UpdateControls clears
                // InPacket, a null frame is passed to SendPacket instead of an empty one.
                inputFrame = null;
            }

            // end input packet

            // Process usb command
            var packet = usb.SendPacket(CPersistentContext.USB_INDEX_VAR_NATIVE, _endpoint, _pid, inputFrame, _outPacketSize);

            // A null reply skips both the log line and the comparison, so no error is raised.
            if (packet != null)
            {
                // The reply bytes are logged with "-" between them, while the comparison below
                // uses its plain ToString form.
                Result.AppendLine(packet.ToString("-"));

                // The check runs whenever OutPacket is non-null, including the empty string the
                // setters leave after clearing.
                if (_outPacket != null)
                {
                    // Compared through CStringTools.EqualsWithChar with "xX" as its character
                    // argument, the same call the Activate command uses for its ATR check.
                    if (!CStringTools.EqualsWithChar(_outPacket, packet.ToString(), "xX", true))
                    {
                        // A mismatch aborts the command with the ReadPacket error code after the
                        // reply has already been logged.
                        throw new CMPException(EErrorCode.ReadPacket);
                    }
                }
            }
        }
        #endregion
    }
}
