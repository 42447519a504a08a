// Stand-in for the SDK's description of a contact the instrument can measure
// (MPSDK.Scope.CMeasurePin): the contact and the current ranges it offers.
using System.Collections.Generic;
using MPSDK.SmartCard;

namespace MPSDK.Scope
{
    public class CMeasurePin
    {
        public EPin Pin { get; set; }

        /// <summary>
        /// The current ranges of the contact, with their full scale in nA.
        /// </summary>
        public IDictionary<ECurrentRange, int> Ranges { get; set; }
    }
}
