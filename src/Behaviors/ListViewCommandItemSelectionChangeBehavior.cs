/*
 * Mirrors the ListView's selection into the SelectedItems collection of its ScriptViewModel data
 * context. Each newly selected item is added; each deselected item gets IsSelected set to false
 * and is removed.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;
using LanraRa.ViewModels;

namespace LanraRa.Behaviors
{
    /// <summary>
    /// Si un élément est déplacé dans la liste des items selectionnés il faut faire la répercution sur l'item de la collection originale
    /// </summary>
    public class ListViewCommandItemSelectionChangeBehavior : Behavior<ListView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

           if(AssociatedObject == null)
                return;

            if(AssociatedObject.Items == null)
                return;

            // OnDetaching repeats the same checks, so it unsubscribes exactly when this method
            // subscribed.
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(AssociatedObject == null)
                return;

            // Nothing is mirrored unless the DataContext is a ScriptViewModel whose SelectedItems
            // is non-null.
            var vm = AssociatedObject.DataContext as ScriptViewModel;

            if(vm == null)
                return;

            if(vm.SelectedItems == null)
                return;

            foreach(var obj in e.AddedItems)
            {
                // The cast throws if the list holds anything other than ScriptCommandViewModel
                // items.
                vm.SelectedItems.Add((ScriptCommandViewModel)obj);
            }

            foreach(var obj in e.RemovedItems)
            {
                var item = (ScriptCommandViewModel)obj;
                item.IsSelected = false;
                vm.SelectedItems.Remove(item);
            }
            
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if(AssociatedObject == null)
                return;

            if(AssociatedObject.Items == null)
                return;

            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }
    }
}
