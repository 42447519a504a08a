// Stand-in for the host's undo/redo step (MPModel.Tools.UndoRedo.Memento.IMemento<T>).
namespace MPModel.Tools.UndoRedo.Memento
{
    public interface IMemento<T>
    {
        /// <summary>
        /// Applies the step to the target and returns the step that reverts it.
        /// </summary>
        IMemento<T> Restore(T target);
    }
}
