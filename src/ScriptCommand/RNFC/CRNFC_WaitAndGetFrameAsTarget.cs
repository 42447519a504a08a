using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.Protocol;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// Implenets the NFC_WaitAndGetFrameAsTarget command
    /// </summary>
    public class CRNFC_WaitAndGetFrameAsTarget : CAbstractCommand, IScriptCommand
    {
        #region private constant

        /// <summary>
        /// The default execution timeout
        /// </summary>
        protected const Int32 DefaultTimeout = 10000;

        /// <summary>
        /// defult diff of time between the waiting time and the timeout
        /// </summary>
        protected const Int32 DefaultDiff = 5000;

        /// <summary>
        /// range for the waiting time
        /// </summary>
        protected const Int32 WaitingTimeMinValue = 100; //100 msec

        /// <summary>
        /// Maximum waiting time: 10 seconds
        /// </summary>
        protected const Int32 WaitingTimeMaxValue = 1000 * 10; //10 seconds
        #endregion

        [XmlIgnore]
        readonly String[] m_arborescence = new String[] { "NFC", "Active Target", "Wait Frame from Initiator" };

        /// <summary>
        /// Starts at 10000. That is DefaultDiff (5000) above the initial waiting time of 5000.
        /// </summary>
        private int _timeout = DefaultTimeout;

        [XmlElement]
        public int WaitingTime
        {
            get
            {
                // A zero waiting time reads back as 100 ms, and that value is stored on first
                // read.
                if (_waitingTime == 0)
                {
                    _waitingTime = WaitingTimeMinValue;
                }
                return _waitingTime;
            }

            set
            {
                if (_waitingTime != value)
                {
                    _waitingTime = value;
                    // Raising the waiting time pushes Timeout up so it stays at least 5000 above.
                    // For example, setting 8000 with Timeout 10000 raises Timeout to 13000.
                    if (Timeout - _waitingTime < DefaultDiff)
                        Timeout = _waitingTime + DefaultDiff;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Initial frame waiting time of 5000 ms, inside the 100–10000 range offered in the GUI.
        /// </summary>
        private int _waitingTime = 5000;

        /// <summary>
        /// ScriptCommandType: EScriptCommandType.ScriptContactLessCommand
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Execution timeout, kept at least DefaultDiff above the waiting time.
        /// </summary>
        [XmlElement]
        public override int Timeout
        {
            get { return _timeout; }
            set
            {
                if (_timeout != value)
                {
                    _timeout = value;
                    // Timeout is clamped to at least WaitingTime + 5000. A smaller value, such as
                    // 6000 when WaitingTime is 5000, becomes 10000.
                    if (_timeout < (WaitingTime + DefaultDiff))
                        _timeout = (WaitingTime + DefaultDiff);

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Name of the command
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return SNfc + ":" + "Wait Frame from Initiator";
            }
        }

        /// <summary>
        /// In parameters used in the command
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                string parameters = string.Empty;
                // Reads the field directly, so a zero is shown as 0 rather than as the 100 the
                // getter would return.
                parameters += "Frame Waiting Time: " + _waitingTime.ToString("N0",
                       CultureInfo.InvariantCulture) + CMeasureUnitValues.Millisecond;
                return parameters;
            }
        }

        /// <summary>
        /// Out parameters used in the command
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Enumerates all available parameter to display them in the GUI
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The GUI spinner limits the FWT to 100–10000 ms. The property setter itself does not
            // enforce this range.
            var pList = new List<PropertyField>
                {
                    new NumericUpDownField(
                        "Frame Waiting Time",
                        "Number of ms for the FWT",
                        PropertyHelper<CRNFC_WaitAndGetFrameAsTarget>.GetProperty(t => t.WaitingTime),
                        FieldType.NumericUpDown,
                        WaitingTimeMinValue,
                        WaitingTimeMaxValue,
                        this) {Unit = " ms"}
                };
            return pList;
        }

        /// <summary>
        /// Provides the status of the command
        /// </summary>
        /// <returns> Returns the status of the command</returns>
        public override bool Exists(ICoupler coupler)
        {
            // The command needs a contactless coupler that supports both card emulation and active
            // mode. A null or other coupler gives false.
            CouplerContactless Coupler_type = coupler as CouplerContactless;

            if (Coupler_type == null || !Coupler_type.CardEmulationAvailable || !Coupler_type.ActiveModeAvailable)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The tooltip info dor GUI display
        /// </summary>
        public override string ToolTipText
        {
            get { return "Wait Frame from Initiator"; }
        }

        /// <summary>
        /// The description of the command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return
                    "Provided that the NFC target Active Mode is selected, this API allows to wait and get a frame coming from an initiator in active mode." +
                    " The frame waiting time is expressed in milliseconds .";
            }

        }
		
		public override String[] Arborescence
        {
            get { return m_arborescence; }
        }		

        /// <summary>
        /// Makes a clone of the IScriptCommand
        /// </summary>
        /// <returns>Returns a copy of the IScriptCommand</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Initializer order matters: Timeout is assigned before WaitingTime, and the
            // WaitingTime setter may raise Timeout again to keep the 5000 ms gap.
            var sc = new CRNFC_WaitAndGetFrameAsTarget()
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Timeout = base.Timeout,
                WaitingTime = WaitingTime
            };
            return sc;
        }

        /// <summary>
        /// Executes the script command
        /// </summary>
        /// <param name="coupler">Coupler to execute the command on</param>
        /// <param name="args">Arguments needed to execute the command</param>
        /// <param name="parent">Parent of the native command is return is executed the another thread</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            coupler.Timeout = Timeout;

            var nfc = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NFC);
            // The frame is read only when the persisted NFC configuration matches this mode/type
            // pair. Any other configuration logs an error instead.
            if (CPersistentContext.NativeNfcConfigureMode == EClNfcComMode.NfcActiveInitiator
                 && CPersistentContext.NativeNfcConfigureType == EClNfcComType.NfcTypeF)
            {
                // The field is passed, not the getter, so a stored 0 is sent as 0 rather than as
                // 100.
                CFrame frame = nfc.WaitAndGetFrameAsTarget(_waitingTime);
                // The received bytes are joined with "-" for the result log.
                Result.AppendLine(string.Format(" Received frame: {0}", frame.ToString("-")));
            }
            else
            {
                Result.AppendLineError("Simulator must be configured as Active Target.");
            }
        }
    }
}
