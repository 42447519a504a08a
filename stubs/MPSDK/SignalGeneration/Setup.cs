// Stand-in for the SDK's modulation waveform setup (MPSDK.SignalGeneration.Setup): a named, recorded
// field envelope (Points) for a card type and data rate, with the shape the instrument generates
// from it (WaveshapeReturnConfiguration).
using System.Collections.Generic;
using System.Linq;
using MPModel.Tools.MpatFormat;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.SignalGeneration
{
    public class Setup
    {
        public Setup()
        {
            Points = new List<Point>();
            WaveshapeReturnConfiguration = new WaveshapeReturnConfiguration();
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public EClCardType CardType { get; set; }

        public EClDataRateRx DataRate { get; set; }

        public List<Point> Points { get; set; }

        public WaveshapeReturnConfiguration WaveshapeReturnConfiguration { get; set; }

        /// <summary>
        /// A copy whose points and edges are lists of their own.
        /// </summary>
        public Setup ToClone()
        {
            return new Setup
            {
                Name = Name,
                Description = Description,
                CardType = CardType,
                DataRate = DataRate,
                Points = Points.Select(p => new Point { X = p.X, Y = p.Y }).ToList(),
                WaveshapeReturnConfiguration = new WaveshapeReturnConfiguration
                {
                    PauseTime = WaveshapeReturnConfiguration.PauseTime,
                    FallingEdge = WaveshapeReturnConfiguration.FallingEdge.ToList(),
                    RisingEdge = WaveshapeReturnConfiguration.RisingEdge.ToList()
                }
            };
        }
    }
}
