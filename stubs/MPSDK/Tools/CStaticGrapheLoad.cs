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

        /// <summary>
        /// Keeps the series under its title, to be charted when the run ends.
        /// </summary>
        public static void OpenGraphe(string title, int[] values, string unit)
        {
            if (m_graphes == null)
                m_graphes = new Dictionary<string, CGraphe>();
            m_graphes[title] = new CGraphe { Unit = unit, Values = values };
        }
    }

    public class CGraphe
    {
        public string Unit { get; set; }

        public int[] Values { get; set; }
    }
}
