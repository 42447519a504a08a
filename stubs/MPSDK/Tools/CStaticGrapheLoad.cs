// Stand-in for the SDK's store of the measurement series to chart after a run
// (MPSDK.Tools.CStaticGrapheLoad and CGraphe).
using System.Collections.Generic;

namespace MPSDK.Tools
{
    public static class CStaticGrapheLoad
    {
        /// <summary>
        /// The series by title; null when none is waiting.
        /// </summary>
        public static Dictionary<string, CGraphe> m_graphes;
    }

    public class CGraphe
    {
        public string Unit { get; set; }

        public int[] Values { get; set; }
    }
}
