// Stand-in for the instrument (MPSDK.Coupler.CCoupler). No device is driven: the stand-in offers
// the protocol layers it is created with, writes every call it receives into its journal, and
// answers from what it was sent. The licence it grants is none until its creator says otherwise.
using System.Collections.Generic;
using System.Linq;
using MPSDK.Config;
using MPSDK.Protocol;

namespace MPSDK.Coupler
{
    public class CCoupler : ICoupler, IConfigInterface
    {
        private readonly Dictionary<EProtocolInterface, object> _layers = new Dictionary<EProtocolInterface, object>();
        private readonly Dictionary<EPhysicalParameter, CPhysicalParameter> _parameters = new Dictionary<EPhysicalParameter, CPhysicalParameter>();
        private readonly List<CCouplerCall> _journal = new List<CCouplerCall>();

        /// <summary>
        /// An instrument of this name that offers these protocol layers.
        /// </summary>
        public CCoupler(string name, params EProtocolInterface[] protocols)
        {
            Name = name;
            foreach (var protocol in protocols.Distinct())
                _layers[protocol] = CreateLayer(protocol);
        }

        public string Name { get; private set; }

        public bool IsVirtual { get; set; }

        /// <summary>
        /// Every call received, oldest first.
        /// </summary>
        public IList<CCouplerCall> Journal
        {
            get { lock (_journal) return _journal.ToList(); }
        }

        public int Timeout
        {
            set { Record("Timeout", value); }
        }

        public object GetProtocolInterface(EProtocolInterface protocolInterface)
        {
            object layer;
            return _layers.TryGetValue(protocolInterface, out layer) ? layer : null;
        }

        public IConfigInterface GetConfigInterface(EConfigInterface configInterface)
        {
            return this;
        }

        public CPhysicalParameter GetPhysicalParameter(EPhysicalParameter parameter)
        {
            CPhysicalParameter value;
            if (!_parameters.TryGetValue(parameter, out value))
                _parameters[parameter] = value = new CPhysicalParameter();
            return value;
        }

        public void Abort()
        {
            Record("Abort");
        }

        public void ResetCommunication()
        {
            Record("ResetCommunication");
        }

        internal void Record(string member, params object[] arguments)
        {
            lock (_journal)
                _journal.Add(new CCouplerCall(member, arguments));
        }

        private object CreateLayer(EProtocolInterface protocol)
        {
            switch (protocol)
            {
                case EProtocolInterface.R14443_TypeA:
                    return new CR14443_TypeA(this);
                case EProtocolInterface.MISC:
                    return new CRMisc(this);
                default:
                    return null;
            }
        }
    }
}
