using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// The properties of the current script's selected command: its parameter editors, expected
    /// return code and timeout.
    /// </summary>
    public partial class PropertiesView : UserControl
    {
        public PropertiesView()
        {
            InitializeComponent();
        }
    }
}
