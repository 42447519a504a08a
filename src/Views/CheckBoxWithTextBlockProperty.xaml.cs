using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Check box of a parameter whose checked and unchecked states are named values.
    /// </summary>
    public partial class CheckBoxWithTextBlockProperty : UserControl
    {
        public CheckBoxWithTextBlockProperty()
        {
            InitializeComponent();
        }
    }
}
