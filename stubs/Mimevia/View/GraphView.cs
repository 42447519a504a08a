// Stand-in for the waveform viewer's graph (Mimevia.WaveformViewer.View.GraphView). The viewer is
// not rebuilt: the stand-in shows the name of the trace file it is given.
using System.Windows.Controls;

namespace Mimevia.WaveformViewer.View
{
    public class GraphView : UserControl
    {
    }
}
