using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LanraRa.ViewModels;

namespace LanraRa.Views
{
    /// <summary>
    /// Interaction logic for RadioButtonProperty.xaml
    /// </summary>
    public partial class RadioButtonProperty : UserControl
    {
        public static readonly DependencyProperty propertyOrientationProperty = 
            DependencyProperty.Register("PropertyOrientation",
                typeof(string), typeof(RadioButtonProperty));

        /// <summary>
        /// Holds every radio button created by the template. RadioChecked uses it to clear the
        /// others.
        /// </summary>
        HashSet<RadioButton> _buttons = new HashSet<RadioButton>();
        private bool _disableChecking;

        public RadioButtonProperty()
        {
            InitializeComponent();
        }

        
        public string PropertyOrientation
        {
            get { return (string)GetValue(propertyOrientationProperty); }
            set { SetValue(propertyOrientationProperty, value); }
        }

        // Recreated logic from the WPF Radiobuttonlist implementation found at http://www.codeproject.com/Articles/90255/How-to-bind-list-of-radio-buttons-in-WPF
        // Small tweaks had to be made to make the solution work:
        // - added a button state class that encapsulates the state for each radio button (this is the view model for a radio button)
        // - table layout (this forces the radio buttons to wrap with the window instead of sliding off of it)
        // - added an IsChecked check to help aid in the initialization of the proper button
        // - added an InvalidateVisual to fix a glitch where the visual wouldn't update until the user collapsed and reopened the script in the layout
        private void RadioChecked(object sender, RoutedEventArgs e)
        {
            if (!(sender is RadioButton)) return;
            // Setting IsChecked inside this handler raises Checked again, so the flag stops that
            // nested call from running the loop a second time.
            if (_disableChecking) return;
            _disableChecking = true;
            var radio = (RadioButton) sender;
            if (radio.IsChecked != null && radio.IsChecked.Value)
            {
                ((RadioButtonViewModel.RadioButtonState) radio.DataContext).ButtonChecked = true;
                ((RadioButtonViewModel) DataContext).SetValue((String) radio.Content);
                // Each button sits in its own ItemTemplate instance and so has no shared group.
                // Clearing every tracked button by hand keeps only one checked.
                foreach (var button in _buttons)
                {
                    button.IsChecked = false;
                }
                // The clearing loop also unchecks this button, so it is checked again here once
                // the loop ends.
                radio.IsChecked = true;
            }
            else
            {
                ((RadioButtonViewModel.RadioButtonState)radio.DataContext).ButtonChecked = false;
                radio.IsChecked = false;
            }
            _disableChecking = false;
        }

        private void FrameworkElement_OnInitialized(object sender, EventArgs e)
        {
            if(!(sender is RadioButton)) return;
            var radio = (RadioButton) sender;
            // Buttons are only ever added here and never removed, so the set keeps every button
            // this control has created.
            _buttons.Add(radio);
            _disableChecking = true;
            // Checking first and then unchecking when the state says so means the template's
            // IsChecked gets a firm value from the state on the first pass. The flag keeps
            // RadioChecked from writing that value back.
            radio.IsChecked = true;
            if (!((RadioButtonViewModel.RadioButtonState) radio.DataContext).ButtonChecked)
            {
                radio.IsChecked = false;
            }
            radio.InvalidateVisual();
            _disableChecking = false;
        }
    }
}
