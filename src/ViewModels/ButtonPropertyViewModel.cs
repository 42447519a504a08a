/*
 * Edit model for a button parameter: it exposes a RelayCommand wrapping the action supplied by a
 * ButtonPropertyField and shows it through a ButtonProperty view.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    class ButtonPropertyViewModel : PropertyViewModel, ICustomPropertyViewModel
    {
        private readonly ButtonPropertyField _tbField;

        public ButtonPropertyViewModel(PropertyField property)
            : base(property)
        {
            _tbField = property as ButtonPropertyField;
            if (_tbField != null)
            {
                // When the field is not a ButtonPropertyField, the else branch creates a
                // do-nothing command, so RelayedCommand is never null for the bound button.
                _relayedCommand = new RelayCommand(_tbField.RelayedCommand);
            }
            else
            {
                _relayedCommand = new RelayCommand(() => { });
            }
        }

        protected RelayCommand _relayedCommand;
         public RelayCommand RelayedCommand
        {
            get { return _relayedCommand; }
        }

         protected override FrameworkElement BuildView()
        {
            if (PropertyField.FieldType == FieldType.ActionButton)
                return new ButtonProperty();
            return new ButtonProperty();
        }

        /// <summary>
        /// Returns null, so every value that passes the base type check is accepted.
        /// </summary>
        public override string ValidatePropertyValue(object value)
        {
            return null;
        }
    }
}
