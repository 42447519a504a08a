// Stand-in for the control library's log view (WPFControls.logs.Views.VirtualizedLogView): a
// virtualized list of the view model's lines, each shown by its text.
using System.Windows.Controls;
using System.Windows.Data;

namespace WPFControls.logs.Views
{
    public class VirtualizedLogView : ListBox
    {
        public VirtualizedLogView()
        {
            VirtualizingPanel.SetIsVirtualizing(this, true);
            SetBinding(ItemsSourceProperty, new Binding("VirtualLogsCollection"));
            DisplayMemberPath = "Text";
        }
    }
}
