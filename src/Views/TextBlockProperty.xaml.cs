using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Read-only display of a parameter.
    /// </summary>
    public partial class TextBlockProperty : UserControl
    {
        public TextBlockProperty()
        {
            InitializeComponent();
        }
    }
}
