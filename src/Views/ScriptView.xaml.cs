using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using LanraRa.Messages;
using LanraRa.ViewModels;
using ViewModelLocator = LanraRa.ViewModels.ViewModelLocator;

namespace LanraRa.Views
{
    /// <summary>
    /// Interaction logic for ScriptView.xaml
    /// </summary>
    public partial class ScriptView : UserControl
    {
        public static readonly DependencyProperty ScriptViewModelProperty = 
            DependencyProperty.Register("ScriptViewModel",
                typeof(ScriptViewModel), typeof(ScriptView));

        private ViewModelLocator _locator;
        public ScriptView()
        {
            InitializeComponent();
            // The locator's current script is read once at construction, so the paste handler
            // stays attached to that script even if the current script changes later.
            if (CurrentScript != null)
            {
                CurrentScript.RequestBringIntoViewAfterPaste += ScriptViewModel_RequestBringIntoViewAfterPaste;
            }
        }

        /// <summary>
        /// The finalizer only runs after the view has been collected. While the script still holds
        /// the handler, it also keeps the view reachable.
        /// </summary>
        ~ScriptView()
        {
            if (CurrentScript != null)
            {
                CurrentScript.RequestBringIntoViewAfterPaste -= ScriptViewModel_RequestBringIntoViewAfterPaste;
            }
        }

        /// <summary>
        /// Handler for the request to bring the item into view after the user pastes into the script
        /// </summary>
        /// <param name="sender">the sender views model</param>
        /// <param name="e">the args associated with the event (should contain the script command vm to scroll on)</param>
        private void ScriptViewModel_RequestBringIntoViewAfterPaste(object sender, ScriptCommandViewModelEventArgs e)
        {
            // A paste with nothing to scroll to is ignored instead of throwing.
            if (e == null || e.ScriptCommandViewModel == null) return;
            var vm = e.ScriptCommandViewModel;
            vm.ScrollOnCommand(ScriptList);
        }



        public ScriptViewModel ScriptViewModel
        {
            get { return (ScriptViewModel)GetValue(ScriptViewModelProperty); }
            set { SetValue(ScriptViewModelProperty, value); }
        }

        private ScriptViewModel CurrentScript
        {
            get
            {
                // The locator is looked up once on first use and then cached. The cast assumes the
                // "ScriptLocator" resource exists, otherwise the next line throws.
                if (_locator == null)
                    _locator = (ViewModelLocator)Application.Current.TryFindResource("ScriptLocator");
                return _locator.Main.CurrentScriptViewModel;
            }
        }

        /// <summary>
        /// Event handler for the script list control being loaded. This will
        /// mark the script as saved, because the script has been created
        /// from scratch.
        /// </summary>
        /// <param name="sender">Contains the script list control.</param>
        /// <param name="e">Empty args.</param>
        private void ScriptList_OnLoaded(object sender, RoutedEventArgs e)
        {
            // CurrentView is the x:Name of this control. Nothing happens until the view, its data
            // context and a current script all exist.
            if (CurrentView == null || CurrentView.DataContext == null || CurrentScript == null) return;

            // Only a new script is changed here. Clearing IsFileNew means later loads of the list
            // leave FileSaved alone.
            if (!CurrentScript.IsFileNew) return;

            // Already contains data so no need for new script flag
            CurrentScript.FileSaved = true;
            CurrentScript.IsFileNew = false;
        }

        /// <summary>
        ///     Event handler for the list double clicked event.
        ///     Occurs when the user mouse-double-clicks the left mouse button
        ///     within the borders of the script list.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The arguments for the mouse button event.</param>
        private void OnScriptListDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // CurrentScript may be missing here, as in the Loaded handler. While the script
            // runs, the properties panel is not brought forward.
            if (CurrentScript != null && CurrentScript.IsRunning) return;

            // Focus on the properties anchorable when the user double clicks on the script list
            Messenger.Default.Send(new FocusLayoutAnchorable {LayoutId = "Properties"});
        }

        /// <summary>
        /// Attempt to focus on the properties view whenever the user clicks on the view
        /// </summary>
        /// <param name="sender">The script list</param>
        /// <param name="e">The event args</param>
        private void ScriptList_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CurrentScript != null && CurrentScript.IsRunning) return;

            // Focus on the properties anchorable when the user clicks on the script list
            Messenger.Default.Send(new FocusLayoutAnchorable {LayoutId = "Properties"});
            // The list takes focus again after the panel is brought up, so keyboard input keeps
            // going to the script list.
            ScriptList.Focus();
        }
    }
}
