/*
 * Tree node contract: display name, parent name, tooltip, an expansion flag and an observable
 * collection of child nodes.
 */
using System.Collections.ObjectModel;

namespace LanraRa.ViewModels.Interfaces
{
    public interface ICommandItemViewModel
    {
        string Name { get; }
        string ParentName { get; }
        bool IsNodeExpanded { get; set; }
        ObservableCollection<ICommandItemViewModel> Children { get; }
        string ToolTip { get; }
    }
}
