// Stand-in for the host's event telling a plug-in that the instrument was connected or
// disconnected (MPModel.EventsArgs.CouplerEventArgs). It carries the SDK's ICoupler, so it is built
// with the SDK stand-in.
using System;
using MPSDK;

namespace MPModel.EventsArgs
{
    public class CouplerEventArgs : EventArgs
    {
        public CouplerEventArgs(ICoupler coupler)
        {
            Coupler = coupler;
        }

        /// <summary>
        /// The connected instrument; null when it was disconnected.
        /// </summary>
        public ICoupler Coupler { get; private set; }
    }
}
