using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace LanraRa.Views
{
    public partial class WavesformProperty : UserControl
    {
           public WavesformProperty()
        {
               InitializeComponent();
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            List<int> points = StringToListOfPoint(tb.Text);
            if (points.Count > 1499)
            { 
                // Undoes the edit by cutting the text added by the first change off the end, which
                // assumes the typing happened at the end. Values over 1,499 count as too many, so
                // 1,500 stays the limit.
                tb.Text = tb.Text.Substring(0, tb.Text.Length - e.Changes.ElementAt(0).AddedLength);
            }
            // Caret goes back to the end after any edit.
            tb.Select(tb.Text.Length, 0);
        }
        private List<int> StringToListOfPoint(string points)
        {
            string[] s = points.Split(' ');
            List<int> p = new List<int>();
            int v;
            foreach (string item in s)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // Tokens that fail to parse still count as a value, added as 0.
                    int.TryParse(item, out v);
                    p.Add(v);
                }
            }
            return p;
        }
    }
    public partial class WriteFelica : UserControl
    {
        public WriteFelica()
        {
            InitializeComponent();
        }
    }
}
