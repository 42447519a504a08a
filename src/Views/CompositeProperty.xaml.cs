using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor made of the editors of several parameters, one under the other.
    /// </summary>
    public partial class CompositeProperty : UserControl
    {
        public CompositeProperty()
        {
            InitializeComponent();
        }
    }
}
