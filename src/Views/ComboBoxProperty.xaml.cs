using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a parameter chosen from a list: its name and the list.
    /// </summary>
    public partial class ComboBoxProperty : UserControl
    {
        public ComboBoxProperty()
        {
            InitializeComponent();
        }
    }
}
