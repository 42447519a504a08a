/*
 * Lets the user drag a command out of a TreeView or ListView, and scrolls the list while something
 * is dragged over it. A left-button press records the cursor and, through DoDragDropOn, finds the
 * item container under the click and wraps its view model in a DataObject. A later mouse move past
 * the system drag distance hands that pair to DragDrop.DoDragDrop, and a mouse-up clears it. The
 * fields _itemToDrag and _dataToDrag carry the candidate between these handlers, so a drag starts
 * only when the press found both.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using MPModel.Tools.ExtensionMethods;
using LanraRa.ViewModels;


namespace LanraRa.Behaviors
{
    /// <summary>
    /// Drag a command from a list of AvailableCommand or Command.
    /// </summary>
    public class CommandDragBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// CommandDropBehavior reads the dragged view model back under this same key.
        /// </summary>
        public const string DataFormat = "viewModel";

        /// <summary>
        /// The press position relative to the window root (GetPosition(null)), compared with later
        /// moves in ShouldStartDrag.
        /// </summary>
        Point _originalCursorPosition = new Point();
        private DataObject _dataToDrag;
        private FrameworkElement _itemToDrag;
        private bool _alreadyRetrieve;
        private VirtualizingStackPanel _virtualizingStackPanel;

        protected override void OnAttached()
        {
            AssociatedObject.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove += PreviewMouseMove;
            AssociatedObject.DragOver += OnAssociatedObjectDragOver;
            AssociatedObject.PreviewMouseUp += AssociatedObject_PreviewMouseUp;
        }

        /// <summary>Clear the object that was drag and drop</summary>
        void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _dataToDrag = null;
            _itemToDrag = null;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewMouseLeftButtonDown -= PreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove -= PreviewMouseMove;
            AssociatedObject.DragOver -= OnAssociatedObjectDragOver;
            AssociatedObject.PreviewMouseUp -= AssociatedObject_PreviewMouseUp;
        }

        /// <summary>Allow a drag&drop to scroll the list if necessary</summary>
        private void OnAssociatedObjectDragOver(object sender, DragEventArgs e)
        {
            // Search the VirtualizingStackPanel that allows the scroll.
            if(!_alreadyRetrieve || _virtualizingStackPanel == null)
            {
                // The search runs again on every DragOver while no panel has been found; once one
                // is found it is reused for later drags.
                _virtualizingStackPanel = VisualTreeHelpers.FindDescendant<VirtualizingStackPanel>(AssociatedObject);
                _alreadyRetrieve = true;
            }

            if(_virtualizingStackPanel == null)
                return;

            // Example: with a panel 300 high, Y below 10 scrolls up and Y above 290 scrolls down,
            // by 3 units per DragOver event; between those bounds nothing happens.
            double tolerance = 10;
            double verticalPos = e.GetPosition(_virtualizingStackPanel).Y; // mouse position relative to the panel
            double offset = 3; // The distance to move

            if(verticalPos < tolerance) // Top of visible list?
            {
                _virtualizingStackPanel.ScrollOwner.ScrollToVerticalOffset(_virtualizingStackPanel.ScrollOwner.VerticalOffset - offset); //Scroll up.
            }
            else if(verticalPos > _virtualizingStackPanel.ActualHeight - tolerance) //Bottom of visible list?
            {
                _virtualizingStackPanel.ScrollOwner.ScrollToVerticalOffset(_virtualizingStackPanel.ScrollOwner.VerticalOffset + offset); //Scroll down.        
            }
        }

        /// <summary>Save the object for a drag&drop</summary>
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _originalCursorPosition = e.GetPosition(null);
            
            // The sender is the associated element, so at most one overload can find an item. When
            // the element is not a TreeView, the first call sets _itemToDrag to null before the
            // ListView attempt.
            var treeView = DoDragDropOn(sender as TreeView, e);
            if(treeView != null)
                return;

            // ReSharper disable once UnusedVariable
            var listView = DoDragDropOn(sender as ListView, e);
        }

        private bool ShouldStartDrag(MouseEventArgs e)
        {
            if(_itemToDrag == null || _dataToDrag == null)
                return false;

            var position = e.GetPosition(null);
            // Each axis is checked against its own system threshold, so a slight jitter during a
            // click does not start a drag; exceeding either threshold is enough.
            return Math.Abs(position.Y - _originalCursorPosition.Y) > SystemParameters.MinimumVerticalDragDistance ||
                   Math.Abs(position.X - _originalCursorPosition.X) > SystemParameters.MinimumHorizontalDragDistance;
        }

        /// <summary>Start the drag&drop</summary>
        private void PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if(e.LeftButton != MouseButtonState.Pressed)
                return;

            if(!ShouldStartDrag(e))
                return;

            DoDragDrop();
            e.Handled = true;
        }

        /// <summary>Try to drag&drop a Command</summary>
        private ItemsControl DoDragDropOn(TreeView sender, MouseEventArgs e)
        {
            _itemToDrag = FindItem<TreeViewItem>(sender, e);
            if(_itemToDrag == null)
                return null;

            // A null result from GetData leaves _dataToDrag null, which ShouldStartDrag treats as
            // nothing to drag.
            _dataToDrag = GetData<AvailableCommandViewModel>();

            return sender;
        }

        /// <summary>Try to drag&drop a ScriptCommand</summary>
        private ItemsControl DoDragDropOn(ListView sender, MouseEventArgs e)
        {
            _itemToDrag = FindItem<ListViewItem>(sender, e);
            if(_itemToDrag == null)
                return null;

            _dataToDrag = GetData<ScriptCommandViewModel>();

            return sender;
        }

        private T FindItem<T>(object sender, MouseEventArgs e) where T : DependencyObject
        {
            // Walks up from the visual actually hit (OriginalSource) to the nearest container of
            // type T, so a press on text or an icon inside an item still finds that item.
            return sender != null ? VisualTreeHelpers.FindAncestor<T>(e.OriginalSource.Cast<DependencyObject>()) : null;
        }

        private DataObject GetData<T>()
        {
            if(_itemToDrag == null)
                return null;

            var dataContext = _itemToDrag.DataContext.Cast<T>();
            return dataContext == null ? null : new DataObject(DataFormat, dataContext);
        }

        /// <summary>Do the drag&drop</summary>
        private void DoDragDrop()
        {
            if(_dataToDrag == null || _itemToDrag == null)
                return;

            // Both Copy and Move are offered. DragDrop.DoDragDrop blocks until the drop ends, so
            // UpdateLayout runs after the drop handler has changed the list.
            DragDrop.DoDragDrop(_itemToDrag, _dataToDrag, DragDropEffects.Copy | DragDropEffects.Move);
            AssociatedObject.UpdateLayout();
        }
    }
}
