/*
 * Defines the sequencer command that pulses the trigout output, holding its one parameter as the
 * string D1 of a CSignalTrigout. The PullUp property converts that string to and from a long.
 * GetProperties binds an editor to PullUp that is limited to the range 0 to MaxPullUp in
 * nanoseconds. The serialized SignalTrigout element only copies D1 into the existing signal.
 * ExecuteNative sends the signal through the coupler and flags the result as failed on a false
 * return.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqSignalTrigout : CSeqCommandBase
    {
        private readonly CSignalTrigout _signalTrigout;
        private readonly string[] _arborescence = { "Sequencer", "Add (Signal)", "Trigout" };
        /// <summary>
        /// This bound is larger than Int32.MaxValue, so it and PullUp must be long and the editor
        /// must be LongNumericUpDownField.
        /// </summary>
        private const long MaxPullUp = 20000000000L;

        public CSeqSignalTrigout()
        {
            _signalTrigout = CScriptPlugin.Coupler != null ? new CSignalTrigout(CScriptPlugin.Coupler) : new CSignalTrigout();
            _signalTrigout.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CSignalTrigout SignalTrigout
        {
            get
            {
                return _signalTrigout;
            }
            // The setter copies D1 into the signal created in the constructor instead of replacing
            // it, so the PropertyChanged subscription stays attached. A null value is ignored.
            set
            {
                if (_signalTrigout != null && value != null)
                {
                    _signalTrigout.D1 = value.D1;
                }
            }
        }

        /// <summary>
        /// The getter returns 0 when D1 is not a valid integer, for example when it is empty. The
        /// setter writes with InvariantCulture, so 1500 is stored as "1500" whatever the current
        /// culture, which keeps it readable by long.TryParse.
        /// </summary>
        [XmlIgnore]
        public long PullUp
        {
            get
            {
                long pullUp;
                return long.TryParse(SignalTrigout.D1, out pullUp) ? pullUp : 0;
            }
            set
            {
                _signalTrigout.D1 = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("        Trigout");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return ("Signal trigout: " + _signalTrigout.D1);
            }
        }

        /// <summary>
        /// This command itself is passed as the owner and as the target object, because PullUp
        /// lives on the command rather than on the signal.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var pullupFiled = new LongNumericUpDownField("Pull Up", DescriptionText, PropertyHelper<CSeqSignalTrigout>.GetProperty(t => t.PullUp), FieldType.LongNumericUpDown, 0, MaxPullUp, this, this) { Unit = CMeasureUnitValues.Nanosecond };

            return (new List<PropertyField> { pullupFiled });
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.CON_SIGNAL_TRIGOUT);
        }

        public override string ToolTipText
        {
            get
            {
                return ("Trigout signal");
            }
        }

        public override string DescriptionText
        {
            get
            {
                return ("Provokes a low-high-low pulse on the trigout output. The signal will remain on the high state during 100ns, except if \"Duration\" parameter, expressed in ns, is provided");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// The clone builds its own signal and subscription in the constructor and then takes the
        /// values through Copy, so the two commands share no signal object.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CSeqSignalTrigout();
            copy.SignalTrigout.Copy(SignalTrigout);
            return (copy);
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Execute the command via the coupler
            if (!ExecuteNativeCommand(_signalTrigout, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
