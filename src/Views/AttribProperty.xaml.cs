using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a Type B ATTRIB command: the frame and each of its fields.
    /// </summary>
    public partial class AttribProperty : UserControl
    {
        public AttribProperty()
        {
            InitializeComponent();
        }
    }
}
