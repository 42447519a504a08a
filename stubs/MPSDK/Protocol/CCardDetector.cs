// Part of the instrument stand-in: its card presence detector (MPSDK.Protocol.CCardDetector).
using MPSDK.Coupler;

namespace MPSDK.Protocol
{
    public class CCardDetector : IRCardDetect
    {
        private readonly CCoupler _coupler;
        private ECardStatus _status;

        public CCardDetector(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// Whether a card is in the reader; its creator puts it in or takes it out.
        /// </summary>
        public ECardStatus Status
        {
            get
            {
                _coupler.Record("Status");
                return _status;
            }
            set { _status = value; }
        }
    }
}
