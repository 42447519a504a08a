/*
 * Reverts an insertion by removing the command at the recorded index and returning a
 * RemoveCommandMemento that holds the removed instance for redo.
 */
using System.Collections.ObjectModel;
using MPModel.Tools.UndoRedo.Memento;

namespace LanraRa.ViewModels.Mementos
{
    public class InsertCommandMemento : CommandMemento
    {
        private int _index;

        public InsertCommandMemento( int index)
        {
            _index = index;
        }

        public override IMemento<ObservableCollection<ScriptCommandViewModel>> Restore(ObservableCollection<ScriptCommandViewModel> target)
        {
            if (_index >= target.Count)
                _index = target.Count > 0 ? target.Count - 1 : -1;

            ScriptCommandViewModel command = target[_index];
            IMemento<ObservableCollection<ScriptCommandViewModel>> memento = new RemoveCommandMemento(_index, command);
            target.RemoveAt(_index);
            return memento;
        }
    }
}
