using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Button that runs the action of its parameter.
    /// </summary>
    public partial class ButtonProperty : UserControl
    {
        public ButtonProperty()
        {
            InitializeComponent();
        }
    }
}
