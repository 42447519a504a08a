// Part of the instrument stand-in: its Single Wire Protocol layer (MPSDK.Protocol.CRSwp). Every
// setting and call is written to the journal; the card sends back each frame it is sent, in order.
using System.Collections.Generic;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol.R7816Ll;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRSwp : IRSwp
    {
        private readonly CCoupler _coupler;
        private readonly Queue<CFrame> _echoes = new Queue<CFrame>();

        public CRSwp(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// The duration the stop watch measured, in ns.
        /// </summary>
        public int MeasuredDuration { get; set; }

        public int BlockingMode { set { _coupler.Record("BlockingMode", value); } }
        public int ResumeP2 { set { _coupler.Record("ResumeP2", value); } }
        public int ResumeP3 { set { _coupler.Record("ResumeP3", value); } }
        public int Timeout { set { _coupler.Record("Timeout", value); } }
        public int TransferMode { set { _coupler.Record("TransferMode", value); } }

        public void Activate()
        {
            _coupler.Record("Activate");
        }

        public void Deactivate()
        {
            _coupler.Record("Deactivate");
        }

        public void IoActivate()
        {
            _coupler.Record("IoActivate");
        }

        public void IoDeactivate()
        {
            _coupler.Record("IoDeactivate");
        }

        public void Flush(ESwpFlushFlag flag)
        {
            _coupler.Record("Flush", flag);
            _echoes.Clear();
        }

        public void SendFrame(CFrame frame)
        {
            _coupler.Record("SendFrame", frame);
            _echoes.Enqueue(frame);
        }

        public void SendBits(CFrame frame, int nbBits)
        {
            _coupler.Record("SendBits", frame, nbBits);
        }

        public void SendFrameCRC(CFrame frame, string crc)
        {
            _coupler.Record("SendFrameCRC", frame, crc);
        }

        public CFrame ReceiveFrame()
        {
            _coupler.Record("ReceiveFrame");
            return _echoes.Count > 0 ? _echoes.Dequeue() : null;
        }

        public void Lock(EChannelIdentifier channel, ELockStatus status, int delay, EUnit unit)
        {
            _coupler.Record("Lock", channel, status, delay, unit);
        }

        public void AntiTearing(uint nanoseconds)
        {
            _coupler.Record("AntiTearing", nanoseconds);
        }

        public int StopWatch(EStopWatch action)
        {
            _coupler.Record("StopWatch", action);
            return action == EStopWatch.SW_TIME ? MeasuredDuration : 0;
        }

        public void SetActivationTime(int time, EUnit unit)
        {
            _coupler.Record("SetActivationTime", time, unit);
        }
    }
}
