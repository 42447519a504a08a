/*
 * Reverts a move by moving the item from the new index back to the old one.
 */
using System.Collections.ObjectModel;
using MPModel.Tools.UndoRedo.Memento;

namespace LanraRa.ViewModels.Mementos
{
    public class MoveCommandMemento : CommandMemento
    {
        private readonly int _oldIndex;
        private readonly int _newIndex;

        public MoveCommandMemento(int oldIndex, int newIndex)
        {
            _oldIndex = oldIndex;
            _newIndex = newIndex;
        }

        public override IMemento<ObservableCollection<ScriptCommandViewModel>> Restore(ObservableCollection<ScriptCommandViewModel> target)
        {
            // The returned memento swaps the indices: a recorded move from 2 to 5 restores as 5 to
            // 2, and its memento moves 2 to 5 again.
            IMemento<ObservableCollection<ScriptCommandViewModel>> memento = new MoveCommandMemento(_newIndex, _oldIndex);
            target.Move(_newIndex, _oldIndex);
            return memento;
        }
    }
}
