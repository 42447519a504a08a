using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a text parameter.
    /// </summary>
    public partial class StringTextBox : UserControl
    {
        public StringTextBox()
        {
            InitializeComponent();
        }
    }
}
