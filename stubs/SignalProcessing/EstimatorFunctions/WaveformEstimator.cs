// Stand-in for the signal processing library's estimator
// (SignalProcessing.EstimatorFunctions.WaveformEstimator): measures one modulation pause of a
// recorded field envelope (X in s, Y in V). The unmodulated level H is the first sample, the low
// level the median of the samples below the middle of the step. A deep pause (low under H/2) is
// Type A (t1 = 90 % falling to 5 % rising, t2 = time under 5 %, t3 and t4 = rise from 5 % to 90 % and
// to 60 % of H; above 106 kbit/s t5 and t6 are the fall from 90 % to 5 % and the rise from 5 % to 90 %,
// these three in ms),
// or ISO/IEC 15693 for an ASK tag; a shallow one is Type B (tf, tr from 90 % to 10 % of the step and
// back, modulation index (H - low) / (H + low)). Shoots are in percent of the step.
using System;
using System.Collections.Generic;
using System.Linq;
using MPModel.Tools.MpatFormat;
using SignalProcessing.EstimatorFunctions.ObjectModel;
using SignalProcessing.ObjectModel;
using SignalProcessing.ObjectModel.SpectralAnalysis;

namespace SignalProcessing.EstimatorFunctions
{
    public static class WaveformEstimator
    {
        /// <summary>
        /// The figures of the first pause of the signal, or null for a phase or frequency keyed
        /// card; throws when the signal holds no pause.
        /// </summary>
        public static IModulation AnalyzeSignal(List<Point> points, SignalAnalyzerTransformation transformation)
        {
            if (points == null || points.Count < 3)
                throw new ArgumentException("A signal of at least three samples is needed", "points");
            if (transformation.CardType == EModulationType.Psk || transformation.CardType == EModulationType.Fsk)
                return null;

            double high = points[0].Y;
            int iMin = 0;
            for (int i = 1; i < points.Count; i++)
                if (points[i].Y < points[iMin].Y) iMin = i;
            double middle = (high + points[iMin].Y) / 2;
            int fallMid = points.FindIndex(p => p.Y < middle);
            if (fallMid < 0 || high <= points[iMin].Y)
                throw new InvalidOperationException("The signal holds no modulation pause");
            int riseMid = points.FindIndex(fallMid, p => p.Y >= middle);
            if (riseMid < 0) riseMid = points.Count;
            var pause = points.Skip(fallMid).Take(riseMid - fallMid).Select(p => p.Y).OrderBy(y => y).ToList();
            double low = pause[pause.Count / 2];
            double step = high - low;

            // The shoots: beyond the low level after the fall and its rebound in the first half of
            // the pause, beyond H after the rise and the dip that follows.
            double overFall = (low - points[iMin].Y) / step * 100;
            double underFall = Math.Max(0, (points.Skip(iMin).Take((riseMid - iMin) / 2 + 1).Max(p => p.Y) - low) / step * 100);
            int iPeak = riseMid < points.Count ? riseMid : points.Count - 1;
            for (int i = iPeak; i < points.Count; i++)
                if (points[i].Y > points[iPeak].Y) iPeak = i;
            double overRise = Math.Max(0, (points[iPeak].Y - high) / step * 100);
            double underRise = Math.Max(0, (high - points.Skip(iPeak).Min(p => p.Y)) / step * 100);

            bool deep = low < high / 2;
            var type = transformation.CardType;
            if (type == EModulationType.Ask)
                type = EModulationType.V;
            else if (type != EModulationType.A && type != EModulationType.B && type != EModulationType.V && type != EModulationType.Type0)
                type = !deep ? EModulationType.B
                     : transformation.DataRate == EDataRate.dr106kbps || transformation.DataRate == EDataRate.drNone ? EModulationType.A
                     : EModulationType.Type0;

            switch (type)
            {
                case EModulationType.B:
                    return new BModulation
                    {
                        V1 = high,
                        Tf = Fall(points, low + 0.1 * step) - Fall(points, low + 0.9 * step),
                        Tr = Rise(points, iMin, low + 0.9 * step) - Rise(points, iMin, low + 0.1 * step),
                        Modulation = step / (high + low),
                        OvershootAfterFallingEdge = overFall,
                        UndershootAfterFallingEdge = underFall,
                        OvershootAfterRisingEdge = overRise,
                        UndershootAfterRisingEdge = underRise
                    };
                case EModulationType.Type0:
                    return new AHighDataRateModulation
                    {
                        T1 = (Rise(points, iMin, 0.05 * high) - Fall(points, 0.9 * high)) * 1e3,
                        T5 = (Fall(points, 0.05 * high) - Fall(points, 0.9 * high)) * 1e3,
                        T6 = (Rise(points, iMin, 0.9 * high) - Rise(points, iMin, 0.05 * high)) * 1e3,
                        OvershootAfterFallingEdge = overFall,
                        OvershootAfterRisingEdge = overRise,
                        UndershootAfterRisingEdge = underRise
                    };
                case EModulationType.V:
                    return new VicinityModulation
                    {
                        V1 = high,
                        T1 = Rise(points, iMin, 0.05 * high) - Fall(points, 0.9 * high),
                        T2 = Rise(points, iMin, 0.05 * high) - Fall(points, 0.05 * high),
                        T3 = Rise(points, iMin, 0.9 * high) - Rise(points, iMin, 0.05 * high),
                        T4 = Rise(points, iMin, 0.6 * high) - Rise(points, iMin, 0.05 * high),
                        OvershootAfterFallingEdge = overFall,
                        OvershootAfterRisingEdge = overRise,
                        UndershootAfterRisingEdge = underRise
                    };
                default:
                    return new AModulation
                    {
                        V1 = high,
                        T1 = Rise(points, iMin, 0.05 * high) - Fall(points, 0.9 * high),
                        T2 = Rise(points, iMin, 0.05 * high) - Fall(points, 0.05 * high),
                        T3 = Rise(points, iMin, 0.9 * high) - Rise(points, iMin, 0.05 * high),
                        T4 = Rise(points, iMin, 0.6 * high) - Rise(points, iMin, 0.05 * high),
                        RingingLevel = underRise,
                        OvershootAfterFallingEdge = overFall,
                        OvershootAfterRisingEdge = overRise,
                        UndershootAfterRisingEdge = underRise
                    };
            }
        }

        /// <summary>
        /// The time the envelope first falls under the level, between the two samples around it;
        /// NaN when it never does.
        /// </summary>
        private static double Fall(List<Point> points, double level)
        {
            for (int i = 1; i < points.Count; i++)
                if (points[i - 1].Y >= level && points[i].Y < level)
                    return Cross(points[i - 1], points[i], level);
            return double.NaN;
        }

        /// <summary>
        /// The time the envelope first climbs back to the level after the sample from.
        /// </summary>
        private static double Rise(List<Point> points, int from, double level)
        {
            for (int i = Math.Max(from, 1); i < points.Count; i++)
                if (points[i - 1].Y < level && points[i].Y >= level)
                    return Cross(points[i - 1], points[i], level);
            return double.NaN;
        }

        private static double Cross(Point a, Point b, double level)
        {
            return a.X + (level - a.Y) / (b.Y - a.Y) * (b.X - a.X);
        }
    }
}
