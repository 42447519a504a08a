using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Preview of an RF perturbation: the field envelope of its DataSeries.
    /// </summary>
    public partial class PerturbatorChartProperty : UserControl
    {
        public PerturbatorChartProperty()
        {
            InitializeComponent();
        }
    }
}
