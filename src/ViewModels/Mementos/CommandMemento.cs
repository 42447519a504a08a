/*
 * Defines undo/redo steps for the list of script command view models. Restore reverts one change
 * on the collection and returns the memento that reapplies it, so undo and redo can alternate.
 */
using System.Collections.ObjectModel;
using MPModel.Tools.UndoRedo.Memento;

namespace LanraRa.ViewModels.Mementos
{
    public abstract class CommandMemento : IMemento<ObservableCollection<ScriptCommandViewModel>>
    {
        public abstract IMemento<ObservableCollection<ScriptCommandViewModel>> Restore(ObservableCollection<ScriptCommandViewModel> target);
    }

    public class AddCommandMemento : CommandMemento
    {
        public override IMemento<ObservableCollection<ScriptCommandViewModel>> Restore(ObservableCollection<ScriptCommandViewModel> target)
        {
            // With 5 commands the index is 4; the memento is built from target[4] before removal
            // so that redo reinserts that same instance there.
            int oldIndex = target.Count > 0 ? target.Count - 1 : target.Count;
            IMemento<ObservableCollection<ScriptCommandViewModel>> memento = new RemoveCommandMemento(oldIndex, target[oldIndex]);

            if (oldIndex > -1 && oldIndex < target.Count)
                target.RemoveAt(oldIndex);

            return memento;
        }
    }
}
