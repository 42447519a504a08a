/*
 * Parameter editor for a comment command. CommentText reads and writes the Comment of the wrapped
 * CComment directly, and focus on an element publishes its description through ParameterSelected.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using LanraRa.ScriptCommand;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    class CommentPropertyViewModel : ViewModelBase, IParameterViewModel, System.ComponentModel.INotifyPropertyChanged, GalaSoft.MvvmLight.ICleanup,ICustomPropertyViewModel 
    {
        private readonly CComment _command;

        public CommentPropertyViewModel(CComment command)
        {
            _command = command;
        }

        public string CommentText
        {
            get { return _command.Comment; }
            set
            {
                _command.Comment = value;
                RaisePropertyChanged("CommentText");
            }
        }

        /// <summary>
        /// Each read builds a new CommentProperty view; no DataContext is assigned here.
        /// </summary>
        public FrameworkElement View
        {
            get { return new CommentProperty(); }
        }

        public string Error
        {
            get;
            private set;
        }

        public event EventHandler ParameterSelected;

        public string CurrentParameterDescription
        {
            get;
            private set;
        }

        public void ElementTookFocus(string elementDescription)
        {
            // The description is stored before the event is raised, so handlers reading
            // CurrentParameterDescription see the new text.
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }
    }
}
