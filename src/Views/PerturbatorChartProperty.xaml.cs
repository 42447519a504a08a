using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Chart of the points of an RF perturbation.
    /// </summary>
    public partial class PerturbatorChartProperty : UserControl
    {
        public PerturbatorChartProperty()
        {
            InitializeComponent();
        }
    }
}
