// Part of the instrument stand-in: its Logical Link Control layer (MPSDK.Protocol.CRLlc). Every
// setting and call is written to the journal. The card sends back each frame it is sent, in order,
// and every frame is accepted with return code 00.
using System.Collections.Generic;
using MPSDK.Coupler;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRLlc : IRLlc
    {
        private readonly CCoupler _coupler;
        private readonly Queue<CFrame> _echoes = new Queue<CFrame>();

        public CRLlc(CCoupler coupler)
        {
            _coupler = coupler;
            SyncId = -1;
            ExtendedCapability = -1;
        }

        public int ActEnable { set { _coupler.Record("ActEnable", value); } }
        public int ActPowerMode { set { _coupler.Record("ActPowerMode", value); } }
        public int ActTS2ResTimeout { set { _coupler.Record("ActTS2ResTimeout", value); } }
        public int ActTS2FrpTimeout { set { _coupler.Record("ActTS2FrpTimeout", value); } }
        public int ActRetry { set { _coupler.Record("ActRetry", value); } }
        public int ShdlcRXTimeout { set { _coupler.Record("ShdlcRXTimeout", value); } }
        public int CltRXTimeout { set { _coupler.Record("CltRXTimeout", value); } }
        public int RawRXTimeout { set { _coupler.Record("RawRXTimeout", value); } }
        public int ShdlcTXTimeout { set { _coupler.Record("ShdlcTXTimeout", value); } }
        public int ShdlcAckTimeout { set { _coupler.Record("ShdlcAckTimeout", value); } }
        public int ShdlcNbTXRetry { set { _coupler.Record("ShdlcNbTXRetry", value); } }
        public int ShdlcConnectTimeout { set { _coupler.Record("ShdlcConnectTimeout", value); } }
        public int ShdlcEc { set { _coupler.Record("ShdlcEc", value); } }
        public int ShdlcWsi { set { _coupler.Record("ShdlcWsi", value); } }
        public int ShdlcNbConnectRetry { set { _coupler.Record("ShdlcNbConnectRetry", value); } }

        /// <summary>
        /// The sync id of the card in the reader; -1 (none) until set.
        /// </summary>
        public int SyncId { get; set; }

        /// <summary>
        /// The extended capability of the card in the reader; -1 (none) until set.
        /// </summary>
        public int ExtendedCapability { get; set; }

        public void Activate()
        {
            _coupler.Record("Activate");
        }

        public void Deactivate()
        {
            _coupler.Record("Deactivate");
        }

        public void Reset(ELlcProtocol protocol)
        {
            _coupler.Record("Reset", protocol);
        }

        public CFrame ReceiveFrame(ELlcProtocol protocol)
        {
            _coupler.Record("ReceiveFrame", protocol);
            return _echoes.Count > 0 ? _echoes.Dequeue() : null;
        }

        public string[] SendFrame(ELlcProtocol protocol, CFrame frame)
        {
            _coupler.Record("SendFrame", protocol, frame);
            _echoes.Enqueue(frame);
            return new[] { "00" };
        }

        public void SendFrames(ELlcProtocol protocol, CFrame[] frames)
        {
            _coupler.Record("SendFrames", protocol, string.Join(" ", (object[])frames));
            foreach (var frame in frames)
                _echoes.Enqueue(frame);
        }

        public void Lock(EChannelIdentifier channel, ELockStatus status, int delay, EUnit unit)
        {
            _coupler.Record("Lock", channel, status, delay, unit);
        }
    }
}
