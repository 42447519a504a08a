using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a parameter shown as a check box.
    /// </summary>
    public partial class CheckboxProperty : UserControl
    {
        public CheckboxProperty()
        {
            InitializeComponent();
        }
    }
}
