// Stand-in for the SDK's base of sequencer actions (MPSDK.Protocol.Sequencer.CSeqActionBase).
using System;

namespace MPSDK.Protocol.Sequencer
{
    public abstract class CSeqActionBase : ISequenceAction
    {
        public abstract string Command { get; }

        /// <summary>
        /// Raised when a setting of the action changes.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Takes the settings of another action of the same kind.
        /// </summary>
        public abstract void Copy(CSeqActionBase action);

        /// <summary>
        /// Whether the instrument can play the action; the stand-in plays every action its
        /// sequencer lists.
        /// </summary>
        public virtual CCompatibility IsCompatible(ICoupler coupler)
        {
            return new CCompatibility { IsCompatible = true };
        }

        protected void OnPropertyChanged()
        {
            EventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
