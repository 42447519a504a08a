/*
 * The MDR signal command, which forces the auxiliary output low or high through the D1 state
 * inherited from CSeqSignal. Its constructor fills the inherited _signal with a CSignalMDR,
 * coupler-bound when CScriptPlugin.Coupler is set, and subscribes it to parameter_PropertyChanged.
 * The other members supply the MDR texts and action and cast the stored signal back to CSignalMDR
 * when cloning or executing.
 */
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    /// <summary>
    /// This class describes the MDR signal command and the way to execute it in native mode. The D1 argument indicates the state of the auxiliary output of the card.
    /// </summary>
    public class CSeqSignalMDR : CSeqSignal
    {
        readonly string[] _arborescence = { "Sequencer", "Add (Signal)", "MDR" };

        public CSeqSignalMDR()
        {
            // This is the only place _signal is assigned, which is what the casts in
            // CloneWithSameArgs and ExecuteNative depend on.
            _signal = CScriptPlugin.Coupler != null
                     ? new CSignalMDR(CScriptPlugin.Coupler)
                     : new CSignalMDR();
            _signal.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "        MDR"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Replaces the base "Signal: " text, so a D1 of the low state reads as "Signal
                // MDR: " followed by that state's name.
                return string.Concat("Signal MDR: ", _signal.D1);
            }
        }

        public override string ToolTipText
        {
            get { return "MDR signal"; }
        }

        public override string DescriptionText
        {
            get { return "Forces the auxiliary output to state low or high."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CSeqSignalMDR();
            // The cast relies on Signal still returning the CSignalMDR built here; any other type
            // would throw InvalidCastException.
            cloned.Signal.Copy((CSignalMDR)Signal);
            return cloned;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Availability depends on the coupler supporting the MDR signal action.
            return Exists(coupler, ESeqAction.CSeqActionSignalMDR);
        }
        
        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
         
            // A false return sets Result.Failed after the base step has already run.
            if (!ExecuteNativeCommand((CSignalMDR)_signal, coupler, args, parent))
            {
                 Result.Failed = true;   
            }
        }
    }
}
