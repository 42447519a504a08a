/*
 * A script command that, with the coupler as an active NFC target, waits for a frame from the
 * initiator, logs it and then sends the configured frame. WaitingTime and Timeout are coupled:
 * each setter keeps Timeout at least DefaultDiff (5000 ms) above the waiting time, so editing one
 * can raise the other. ExecuteNative applies Timeout to the coupler and waits only when the stored
 * NFC configuration is active target. It sends the frame in either case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_WaitAndSendFrame : CSendCommand
    {
        #region Properties

        /// <summary>
        /// With the default waiting time of 5000 ms, the two defaults are exactly DefaultDiff
        /// apart.
        /// </summary>
        protected const int DefaultTimeout = 10000;
        protected const int DefaultDiff = 5000;
        /// <summary>
        /// Bounds of the waiting-time editor below, in milliseconds.
        /// </summary>
        protected const int WaitingTimeMinValue = 100;
        protected const int WaitingTimeMaxValue = 10000;

        private int _timeoutwait = DefaultTimeout;
        private int _waitingTime = 5000;
        [XmlElement]
        public int WaitingTime
        {
            get
            {
                // Reading turns a stored 0 into 100 and keeps it, so the getter can change state.
                // Other values, even outside 100 to 10000, are returned unchanged.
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

                    //Update time out if waiting Time > timeout
                    if (Timeout - _waitingTime < DefaultDiff)
                    {
                        Timeout = _waitingTime + DefaultDiff;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the command type
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType => EScriptCommandType.ScriptContactLessCommand;

        [XmlElement]
        public override int Timeout
        {
            get { return _timeoutwait; }
            set
            {
                if (_timeoutwait != value)
                {
                    _timeoutwait = value;

                    // Lower values are raised to the minimum. For example, with WaitingTime 5000,
                    // setting 7000 stores 10000, and the description event still fires. Reading
                    // WaitingTime here may turn a stored 0 into 100.
                    if (_timeoutwait < WaitingTime + DefaultDiff)
                    {
                        _timeoutwait = WaitingTime + DefaultDiff;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region IScriptCommand Members

        [XmlIgnore]
        public override string DefaultName => "NFC".Trim() + ":Wait Frame and Send Frame";

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var ret = string.Empty;

                // Uses the backing field, so a 0 prints as "0" unless the getter has already run.
                // "N0" with the invariant culture gives, for example, 5000 as "5,000".
                ret += "Frame Waiting Time: " + _waitingTime.ToString("N0", CultureInfo.InvariantCulture) +
                       CMeasureUnitValues.Millisecond +
                       ", ";

                ret += "Bytes Nb: " + Size +
                       " -Send Frame: " + HexFrame.ToUpper();
                return ret;
            }
        }

        [XmlIgnore]
        public override string OutParameter => string.Empty;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The waiting-time editor is limited to 100 through 10000 ms; the frame itself is
            // edited through the custom field.
            var ret = new List<PropertyField>
                {
                    new NumericUpDownField(
                        "Frame Waiting Time",
                        "Number of ms for the FWT",
                        PropertyHelper<CRNFC_WaitAndSendFrame>.GetProperty(t => t.WaitingTime),
                        FieldType.NumericUpDown,
                        WaitingTimeMinValue,
                        WaitingTimeMaxValue,
                        this) { Unit = " ms" },
                    new CustomPropertyField(BuildInterface(), this)
                };
            return ret;
        }

        internal virtual SendFrameAsFramePropertyViewModel BuildInterface()
        {
            return new SendFrameAsFramePropertyViewModel(this);
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // active is needed for type A simulation configuration, but feature is not only relevant for type A
            var card = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            if (card == null || !card.CardEmulationAvailable || !card.ActiveModeAvailable)
            {
                return false;
            }

            return true;
        }

        public override string ToolTipText => "Wait Frame from Initiator and Send Frame as Target ";

        public override string DescriptionText =>
            "Provided that the NFC target Active Mode is selected, this API allows to wait and get a frame coming from an initiator in active mode and, " +
            "to send a frame to an initiator in active mode. " +
            "The frame waiting time is expressed in milliseconds.";

        readonly string[] _arborescence = { "NFC", "Active Target", "Wait Frame and Send Frame" };
        public override string[] Arborescence => _arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // base.Timeout calls the inherited implementation directly, not the override above. On
            // the new instance Timeout is set before WaitingTime, so it is first clamped against
            // the default 5000 and can be raised again by the WaitingTime setter.
            var el = new CRNFC_WaitAndSendFrame
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Timeout = base.Timeout,
                WaitingTime = WaitingTime,
                HexFrame = HexFrame.ToUpper(),
                Size = Size,
                CurrentCRC = CurrentCRC,
                ScriptCommandType = ScriptCommandType,
            };
            return el;
        }

        #endregion

        #region INativeScriptCommand Members

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args,
                                           INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Set before any protocol call, so the coupler's timeout is in place for the wait and
            // the send.
            coupler.Timeout = Timeout;

            var rnfcprotocol = (IRNfc)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.EInterfaceRNfc);

            // Reads static state in CPersistentContext: the wait happens only when the stored mode
            // is active and the stored type is target.
            if (CPersistentContext.NativeNfcConfigureMode == EClNfcComMode.eACTIVE_MODE &&
               CPersistentContext.NativeNfcConfigureType == EClNfcComType.eTARGET)
            {
                // Passes the backing field, so the waiting time goes out as stored, without the
                // getter's 0-to-100 step.
                var frame = rnfcprotocol.WaitAndGetFrameAsTarget(_waitingTime);
                Result.AppendLine(string.Format(
            " Received frame: {0}", frame.ToString("-")));

            }
            else
            {
                // Only records an error; execution continues to the send below.
                Result.AppendLineError("Simulator must be configured as Active Target.");
            }

            // Runs in both branches, after the received frame is logged or after the error line.
            rnfcprotocol.SendFrameAsTarget(Size, HexFrame.ToUpper());

        }

        #endregion

    }
}
