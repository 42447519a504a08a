/*
 * Defines the sequencer command that sets the TTL1 output, keeping its state in the inherited
 * _signal as a CSignalTTL1. The constructor creates that signal and subscribes to its changes. The
 * display properties read its D1 value. CloneWithSameArgs copies it into a fresh command, and
 * ExecuteNative passes it to the coupler, marking the result failed when that call returns false.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqSignalTTL1 : CSeqSignal
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Signal)", "TTL1" };

        /// <summary>
        /// The coupler-bound signal constructor is used only when CScriptPlugin.Coupler is set at
        /// construction time. The subscription routes later edits of the signal to
        /// parameter_PropertyChanged.
        /// </summary>
        public CSeqSignalTTL1()
        {
            _signal = CScriptPlugin.Coupler != null ? new CSignalTTL1(CScriptPlugin.Coupler) : new CSignalTTL1();
            _signal.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("        TTL1");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return ("Signal TTL1: " + _signal.D1);
            }
        }

        public override string ToolTipText
        {
            get
            {
                return ("TTL1 signal");
            }
        }

        public override string DescriptionText
        {
            get
            {
                return ("Forces the auxiliary output to state low or high.");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CSeqSignalTTL1();
            copy.Signal.Copy((CSignalTTL1)Signal);
            return (copy);
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.CON_SIGNAL_TTL1);
        }

        /// <summary>
        /// The cast needs _signal to still hold a CSignalTTL1, and any other type throws
        /// InvalidCastException here. Base.ExecuteNative runs before the signal is sent.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Execute the command via the coupler
            if (!ExecuteNativeCommand((CSignalTTL1)_signal, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
