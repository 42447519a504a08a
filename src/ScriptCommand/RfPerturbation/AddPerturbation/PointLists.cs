/*
 * Holds the X values and two matching Y series of a perturbation graph; Clear sets all three to
 * null.
 */
using System.Collections.Generic;

namespace LanraRa.ScriptCommand.RfPerturbation.AddPerturbation
{
    public class PointLists
    {
        public IEnumerable<double> XPoints { get; set; }

        public IEnumerable<double> YPoints1 { get; set; }

        public IEnumerable<double> YPoints2 { get; set; }

        public void Clear()
        {
            XPoints = null;
            YPoints1 = null;
            YPoints2 = null;
        }
    }
}
