using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a FeliCa read: the IDm, the service code list and the block list.
    /// </summary>
    public partial class ReadWriteFeliCa : UserControl
    {
        public ReadWriteFeliCa()
        {
            InitializeComponent();
        }
    }
}
