// Stand-in for the host's sample of a recorded signal (MPModel.Tools.MpatFormat.Point): X is the
// time in seconds, Y the amplitude in volts.
namespace MPModel.Tools.MpatFormat
{
    public class Point
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
