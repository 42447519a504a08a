using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Display of a parameter held as one of a list of named values.
    /// </summary>
    public partial class CheckBoxWithTextBlockProperty : UserControl
    {
        public CheckBoxWithTextBlockProperty()
        {
            InitializeComponent();
        }
    }
}
