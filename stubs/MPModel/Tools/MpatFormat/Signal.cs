// Stand-in for the host's recorded signal (MPModel.Tools.MpatFormat.Signal): its samples and the
// characteristics measured from them.
using System.Collections.Generic;

namespace MPModel.Tools.MpatFormat
{
    public class Signal
    {
        public List<Point> Points { get; set; }

        public SignalCharacteristics Characteristics { get; set; }

        /// <summary>
        /// The sampling rate (samples per second) from the time between the first and the last
        /// sample: 1001 samples over 10 µs give 100 MS/s; 0 for fewer than two samples.
        /// </summary>
        public static SignalCharacteristics CreateCharacteristics(Signal signal)
        {
            var points = signal.Points;
            double rate = 0;
            if (points != null && points.Count > 1 && points[points.Count - 1].X > points[0].X)
                rate = (points.Count - 1) / (points[points.Count - 1].X - points[0].X);
            return new SignalCharacteristics { SamplingRate = rate };
        }
    }
}
