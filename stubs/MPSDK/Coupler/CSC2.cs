// Stand-in for the SDK's CSC2 instrument (MPSDK.Coupler.CSC2): a contactless instrument stand-in
// that also reports its licences. It holds none until its creator adds them.
using System;
using System.Collections.Generic;
using MPSDK.Coupler.CouplerType;

namespace MPSDK.Coupler
{
    public class CSC2 : CouplerContactless
    {
        private readonly List<CLicense> _licenses = new List<CLicense>();

        public CSC2(string name, params Enum[] interfaces)
            : base(name, interfaces)
        {
        }

        /// <summary>
        /// The licences installed on the instrument.
        /// </summary>
        public List<CLicense> GetLicenses()
        {
            Record("GetLicenses");
            return _licenses;
        }
    }
}
