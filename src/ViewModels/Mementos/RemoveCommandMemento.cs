/*
 * Reverts a removal by inserting the kept command instance back at its old index, then returns an
 * InsertCommandMemento for that index so redo removes it again.
 */
using System.Collections.ObjectModel;
using MPModel.Tools.UndoRedo.Memento;

namespace LanraRa.ViewModels.Mementos
{
    public class RemoveCommandMemento : CommandMemento
    {
        private readonly ScriptCommandViewModel _removedCommand;
        private readonly int _index;

        public RemoveCommandMemento(int index, ScriptCommandViewModel removedRemovedCommand)
        {
            _index = index;
            _removedCommand = removedRemovedCommand;
        }

        public override IMemento<ObservableCollection<ScriptCommandViewModel>> Restore(ObservableCollection<ScriptCommandViewModel> target)
        {
            IMemento<ObservableCollection<ScriptCommandViewModel>> memento = new InsertCommandMemento(_index);
            // Insert accepts an index equal to Count, so a command removed from the end is
            // appended.
            target.Insert(_index, _removedCommand);
            return memento;
        }
    }
}
