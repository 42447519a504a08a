/*
 * Two WPF user controls: one limits how many space-separated values a text box may hold, reverting
 * any edit that exceeds the limit, and the other only loads its markup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace LanraRa.Views
{
    public partial class WavesformProperty : UserControl
    {
        /// <summary>
        /// Holds, for each text box, the latest text whose value count passed the check; a rejected
        /// edit reverts to it.
        /// </summary>
        private readonly Dictionary<TextBox, string> lastAcceptedText = new Dictionary<TextBox, string>();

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

            // Only the number of values is checked, so a token that fails to parse still counts
            // toward the limit.
            List<int> points = StringToListOfPoint(tb.Text);
            if (points.Count > 1499)
            { 
                // Undoes the edit by restoring the last accepted text, or by removing the text added
                // by the first change where it was inserted. Values over 1,499 count as too many, so
                // 1,500 stays the limit.
                string previous;
                if (lastAcceptedText.TryGetValue(tb, out previous))
                {
                    tb.Text = previous;
                }
                else
                {
                    TextChange change = e.Changes.ElementAt(0);
                    // With no accepted text yet, this cuts the first change's inserted span:
                    // offset 3 and added length 5 remove characters 3 through 7.
                    tb.Text = tb.Text.Remove(change.Offset, change.AddedLength);
                }
            }
            else
            {
                lastAcceptedText[tb] = tb.Text;
            }
            // Moves the caret to the end after every edit, accepted or reverted.
            tb.Select(tb.Text.Length, 0);
        }
        private List<int> StringToListOfPoint(string points)
        {
            // Repeated spaces produce empty entries, which the loop skips.
            string[] s = points.Split(' ');
            List<int> p = new List<int>();
            int v;
            foreach (string item in s)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // A failed parse leaves v at 0, so "a 5" yields [0, 5].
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
