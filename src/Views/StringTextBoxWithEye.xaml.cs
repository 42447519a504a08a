using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a text parameter, shown with its value.
    /// </summary>
    public partial class StringTextBoxWithEye : UserControl
    {
        public StringTextBoxWithEye()
        {
            InitializeComponent();
        }
    }
}
