using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a parameter chosen from a list of named values.
    /// </summary>
    public partial class CheckBoxWithComboProperty : UserControl
    {
        public CheckBoxWithComboProperty()
        {
            InitializeComponent();
        }
    }
}
