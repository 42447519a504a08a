using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using LanraRa.ViewModels;

namespace LanraRa.Behaviors
{
    public class CommandDropBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Drop += Drop;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Drop -= Drop;
        }

        /// <summary>
        /// Drop a command in the associated object. If this object is an empty list the command is added at the end of the list.
        /// Otherwise, the command is add in the middle of the list.
        /// </summary>
        private void Drop(object sender, DragEventArgs e)
        {
            if(Application.Current == null)
                return;

            // Only data placed by CommandDragBehavior is accepted; any other drag is ignored.
            if(!e.Data.GetDataPresent(CommandDragBehavior.DataFormat))
                return;

            var itemsControl = (ItemsControl)sender;
            var p = e.GetPosition(itemsControl);
            // Main comes from the "ScriptLocator" application resource. Without it, or without a
            // current script, the drop does nothing.
            var viewModelLocator = (ViewModelLocator)Application.Current.TryFindResource("ScriptLocator");
            var viewModel = e.Data.GetData(CommandDragBehavior.DataFormat);

            if(viewModelLocator == null || viewModelLocator.Main.CurrentScriptViewModel == null)
                return;

            var nextTo = false;

            var uiElement = GetUIElementAtPoint(itemsControl, p);
            if(uiElement != null)
            {
                //Managing move on Move to next if necessary
                var moveToNext = false;
                // Only for drops on the ListView: moveToNext is true when the selected item has a
                // greater Line than the target. For example, selected Line 7 dropped on Line 3
                // gives true.
                var lv = sender as ListView;
                if(lv != null)
                {
                    var ssvm = lv.SelectedItem as ScriptCommandViewModel;
                    if(ssvm != null)
                    {
                        var svm = uiElement.Content as ScriptCommandViewModel;
                        if(svm != null && ssvm.Line > svm.Line)
                            moveToNext = true;
                    }
                }

                var pointRelativeToElement = e.GetPosition(uiElement);

                // A drop on the right half of the item sets nextTo; for example, width 200 and X
                // 120 gives true. Only adds use nextTo; moves use moveToNext.
                if(pointRelativeToElement.X > uiElement.ActualWidth / 2)
                    nextTo = true;

                var commandvm = (ScriptCommandViewModel)GetDataFromContinaer(itemsControl, uiElement);
                var availableCommand = viewModel as AvailableCommandViewModel;
                if(availableCommand != null)
                    viewModelLocator.Main.AddCommandNextTo(availableCommand, commandvm, nextTo); 
                else
                   viewModelLocator.Main.CurrentScriptViewModel.MoveCommandNextTo((ScriptCommandViewModel)viewModel, commandvm, moveToNext); 
            }
            else 
            {
                //Add Command to a list that doesn't contain data
                var availableCommand = viewModel as AvailableCommandViewModel;
                // Reached when no container is under the point, either in an empty list or in
                // blank space below the items. New commands go through AddCommandInScript; moves
                // get a null target.
                if(availableCommand != null)
                    viewModelLocator.Main.AddCommandInScript(availableCommand);

                else
                    viewModelLocator.Main.CurrentScriptViewModel.MoveCommandNextTo((ScriptCommandViewModel)viewModel,null,false); 
                    
            }

        }

        /// <summary>
        /// Return the element of the control selectet by the click. 
        /// Use 2 method, because in the first one the "margin" is not considered as an inner object, but in the second one, it is the container/uiElement that is retrieven.
        /// </summary>
        /// <param name="control">The control selected</param>
        /// <param name="p">the position realtive to the control</param>
        /// <returns>the container/element of the control that has been selected.</returns>
        public static ListViewItem GetUIElementAtPoint(ItemsControl control, Point p)
        {
            var element = GetContainerAtPoint<ListViewItem>(control, p);
            return element;
        }

        /// <summary>
        /// Return the real object associated with a ListViewItem
        /// </summary>
        /// <param name="control">The main control that contain this object.</param>
        /// <param name="element">The div associated with an object</param>
        /// <returns>The object associated with an element.</returns>
        public static object GetDataFromContinaer(ItemsControl control, ListViewItem element)
        {
            return control.ItemContainerGenerator.ItemFromContainer(element);
        }

        /// <summary>
        /// Get an object of a specific class link to the click point.
        /// </summary>
        /// <typeparam name="ItemContainer">The class of the wanted object.</typeparam>the element retrieved
        /// <param name="control">The owner of the wanted object;</param>
        /// <param name="p">The current position of the click</param>
        /// <param name="firstTry">Allow the first try to retrieve the object, or not.</param>
        /// <returns>The object of the type in the structure.</returns>
        public static ItemContainer GetContainerAtPoint<ItemContainer>(ItemsControl control,Point p,bool firstTry = true) where ItemContainer : DependencyObject
        {
            // p must be in the control's coordinates.
            HitTestResult result = VisualTreeHelper.HitTest(control, p);

            DependencyObject element = result != null ? result.VisualHit : null;
            // Walks up to the first ItemContainer or to the visual root. If it reaches the root
            // without a match, the cast below yields null.
            while(element != null && VisualTreeHelper.GetParent(element)!= null && !(element is ItemContainer))
                element = VisualTreeHelper.GetParent(element);

            var test = element as ItemContainer;
            // One retry 2 units higher catches points that fall on the gap between containers.
            // Passing false stops the recursion after that single retry.
            if ( test == null && firstTry)
            {
                var point = new Point(){Y = p.Y-2,X= p.X};
                test = GetContainerAtPoint<ItemContainer>(control,point, false);
            }

            return (test as ItemContainer);
        }
    }
}
