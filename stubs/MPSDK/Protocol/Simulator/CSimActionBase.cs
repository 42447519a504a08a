// Stand-in for the SDK's base of card-emulation actions: the change notice and value copy that
// every simulator action offers.
using System;

namespace MPSDK.Protocol.Simulator
{
    public abstract class CSimActionBase : ISimulatorAction
    {
        /// <summary>
        /// Raised when a setting of the action changes.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Takes the settings of another action of the same kind.
        /// </summary>
        public void Copy(ISimulatorAction action)
        {
            CActionText.CopyValues(action, this);
            EventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return CActionText.Describe(this);
        }
    }
}
