// Stand-in for the host's undo/redo history (MPModel.Tools.UndoRedo.Memento.UndoRedoHistory<T>): two
// stacks of mementos on one target, at most Capacity steps kept; a compound step groups the steps
// done between BeginCompoundDo and EndCompoundDo into one undo.
using System.Collections.Generic;
using System.Linq;

namespace MPModel.Tools.UndoRedo.Memento
{
    public class UndoRedoHistory<T>
    {
        private readonly T _target;
        private readonly int _capacity;
        private readonly List<IMemento<T>> _undoStack = new List<IMemento<T>>();
        private readonly List<IMemento<T>> _redoStack = new List<IMemento<T>>();
        private CompoundMemento _compound;
        private int _compoundDepth;

        public UndoRedoHistory(T target, int capacity)
        {
            _target = target;
            _capacity = capacity;
        }

        public bool CanUndo
        {
            get { return _undoStack.Count > 0; }
        }

        public bool CanRedo
        {
            get { return _redoStack.Count > 0; }
        }

        /// <summary>
        /// Records a step already done on the target; it clears the redo stack.
        /// </summary>
        public void Do(IMemento<T> memento)
        {
            if (_compound != null)
            {
                _compound.Steps.Add(memento);
                return;
            }
            Push(_undoStack, memento);
            _redoStack.Clear();
        }

        public void BeginCompoundDo()
        {
            if (_compoundDepth++ == 0)
                _compound = new CompoundMemento();
        }

        public void EndCompoundDo()
        {
            if (_compoundDepth == 0 || --_compoundDepth > 0)
                return;
            var compound = _compound;
            _compound = null;
            if (compound.Steps.Count > 0)
                Do(compound);
        }

        public void Undo()
        {
            var memento = Pop(_undoStack);
            Push(_redoStack, memento.Restore(_target));
        }

        public void Redo()
        {
            var memento = Pop(_redoStack);
            Push(_undoStack, memento.Restore(_target));
        }

        private void Push(List<IMemento<T>> stack, IMemento<T> memento)
        {
            stack.Add(memento);
            if (stack.Count > _capacity)
                stack.RemoveAt(0);
        }

        private static IMemento<T> Pop(List<IMemento<T>> stack)
        {
            var memento = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            return memento;
        }

        /// <summary>
        /// Steps done together: restored from the last to the first, the reverse steps kept in
        /// the opposite order.
        /// </summary>
        private class CompoundMemento : IMemento<T>
        {
            public readonly List<IMemento<T>> Steps = new List<IMemento<T>>();

            public IMemento<T> Restore(T target)
            {
                var reverse = new CompoundMemento();
                foreach (var step in Enumerable.Reverse(Steps))
                    reverse.Steps.Add(step.Restore(target));
                return reverse;
            }
        }
    }
}
