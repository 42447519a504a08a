using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a comment command: the comment text.
    /// </summary>
    public partial class CommentProperty : UserControl
    {
        public CommentProperty()
        {
            InitializeComponent();
        }
    }
}
