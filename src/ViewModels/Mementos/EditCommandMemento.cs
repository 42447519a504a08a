/*
 * Reverts an in-place replacement of one command at a fixed index. Restore puts back the old
 * command and returns a memento with old and new swapped.
 */
using System;
using System.Collections.ObjectModel;
using MPModel.Tools.UndoRedo.Memento;

namespace LanraRa.ViewModels.Mementos
{
    public class EditCommandMemento : CommandMemento
    {
        private readonly int _index;
        private readonly ScriptCommandViewModel _oldCommand;
        private readonly ScriptCommandViewModel _newCommand;

        public EditCommandMemento(int index, ScriptCommandViewModel oldCommand, ScriptCommandViewModel newCommand)
        {
            if (oldCommand == null)
                throw new ArgumentNullException("oldCommand");
            if (newCommand == null)
                throw new ArgumentNullException("newCommand");

            _index = index;
            // Both commands are cloned, so later edits to the live objects do not alter the
            // snapshot.
            _oldCommand = (ScriptCommandViewModel) oldCommand.Clone();
            _newCommand = (ScriptCommandViewModel)newCommand.Clone();
        }

        public override IMemento<ObservableCollection<ScriptCommandViewModel>> Restore(ObservableCollection<ScriptCommandViewModel> target)
        {     
            IMemento<ObservableCollection<ScriptCommandViewModel>> memento = new EditCommandMemento(_index, _newCommand, _oldCommand);

            if (_index > -1 && _index < target.Count)
                target[_index] = (ScriptCommandViewModel)_oldCommand.Clone();

            return memento;
        }
    }
}
