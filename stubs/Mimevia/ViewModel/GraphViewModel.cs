// Stand-in for the waveform viewer's graph model (Mimevia.WaveformViewer.ViewModel.GraphViewModel).
// The viewer is not rebuilt: the stand-in shows the name of the trace file it is given.
using Mimevia.WaveformViewer.View;

namespace Mimevia.WaveformViewer.ViewModel
{
    public class GraphViewModel
    {
        private readonly GraphView _view;

        public GraphViewModel(GraphView view)
        {
            _view = view;
        }

        public void ClearGraph()
        {
            _view.Content = null;
        }

        /// <summary>
        /// Loads an analog trace (.mpat) into the graph.
        /// </summary>
        public void LoadFile(string mpatPath)
        {
            _view.Content = mpatPath;
        }
    }
}
