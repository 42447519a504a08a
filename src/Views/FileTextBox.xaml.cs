/*
 * Lets a button click drive a file-dialog text box: the click finds the first
 * TextBoxWithFileDialog among this control's visual descendants, copies SaveFile into its
 * IsSaveFile, then runs its OpenFileCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFControls;

namespace LanraRa.Views
{
    /// <summary>
    ///     Interaction logic for FileTextBox.xaml
    /// </summary>
    public partial class FileTextBox : UserControl
    {
        public FileTextBox()
        {
            SaveFile = false;
            InitializeComponent();
        }

        public bool SaveFile { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            TextBoxWithFileDialog textBox = null;
            textBox = GetTextBox(this);
            // No match means the click does nothing.
            if (textBox != null)
            {
                textBox.IsSaveFile = SaveFile;
                textBox.OpenFileCommand.Execute(null);
            }
        }

        /// <summary>
        /// Depth-first: a non-matching child's subtree is searched before its next sibling, so the
        /// first match in that order wins; null if none.
        /// </summary>
        private TextBoxWithFileDialog GetTextBox(DependencyObject dpo)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(dpo); i++)
            {
                var child = VisualTreeHelper.GetChild(dpo, i);
                var textBox = child as TextBoxWithFileDialog;
                if (textBox == null) textBox = GetTextBox(child);
                if (textBox != null) return textBox;
            }
            return null;
        }
    }
}
