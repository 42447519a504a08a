// Stand-in for the SDK's description of a pin the burst measurement measures
// (MPSDK.Scope.CMeasurePin).
using System.Collections.Generic;
using MPSDK.SmartCard;

namespace MPSDK.Scope
{
    public class CMeasurePin
    {
        public EPin Pin { get; set; }

        /// <summary>
        /// The ranges of the pin, with their full scale.
        /// </summary>
        public IDictionary<ECurrentRange, double> Ranges { get; set; }
    }
}
