using System;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LanraRa.EventsArgs;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    public abstract class AbstractCommandLibraryViewModel : ViewModelBase, IParameterViewModel
    {
        #region Fields

        private const string _header = "Commands Library";
        private string _currentParameterDescription = "Command parameters";
        private bool _unsavedChanges;
        /// <summary>
        /// The view is created with the instance and never replaced; subclasses set its
        /// DataContext.
        /// </summary>
        private readonly FrameworkElement _view = new CommandLibrarySetupView();

        #endregion

        protected AbstractCommandLibraryViewModel()
        {
        }

        #region Properties

        public abstract string PropertyName { get; protected set; }

        public abstract string PropertyDescription { get; protected set; }

        /// <summary>
        /// Absolute path for the library file.
        /// </summary>
        /// <remarks>When you set this property, setup your own clean up process.</remarks>
        public abstract string LibraryFilename { get; set; }

        /// <summary>
        /// Lists available command in the loaded command library
        /// </summary>
        public abstract ObservableCollection<string> AvailableCommandsList { get; }

        /// <summary>
        /// Gets the user selected command.
        /// </summary>
        public abstract string SelectedCommand { get; set; }

        // RelayCommand are specified by the library.

        /// <summary>
        /// Saves the library.
        /// </summary>
        public RelayCommand SaveCommand { get; protected set; }

        /// <summary>
        /// Saves library to a file.
        /// </summary>
        public RelayCommand SaveAsCommand { get; protected set; }

        /// <summary>
        /// Loads a library from a file.
        /// </summary>
        public RelayCommand LoadCommand { get; protected set; }

        /// <summary>
        /// Reloads last loaded library file.
        /// </summary>
        public RelayCommand ReloadCommand { get; protected set; }

        /// <summary>
        /// View of the selected command's parameters
        /// </summary>
        public abstract FrameworkElement CommandView { get; set; }

        public virtual ViewModelBase CommandViewModel { get; set; }

        #endregion

        #region IParameterViewModel

        public FrameworkElement View { get { return _view; } }
        public virtual string Error { get { return ""; } }
        /// <summary>
        /// Unlike the FeliCa view models, setting this raises no change event.
        /// </summary>
        public virtual string CurrentParameterDescription { get { return _currentParameterDescription; } set { _currentParameterDescription = value; } }
        public event EventHandler ParameterSelected;
        /// <summary>
        /// Any focus change in the library panel is reported upward through ParameterSelected.
        /// </summary>
        public virtual void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }

        #endregion

        #region Methods
        public virtual string LibraryHeader { get { return _header; } }
        public virtual string ParamsHeader { get { return "Commands Parameters"; } }

        /// <summary>
        /// Tells whether the library has been modified or not.
        /// </summary>
        public bool HasUnsavedChanges
        {
            get { return _unsavedChanges; }
            set
            {
                _unsavedChanges = value;
                RaisePropertyChanged("HasUnsavedChanges");
            }
        }

        #endregion

        #region Manage command viewModel desync
        /// <summary>
        /// A description change in the command view model is forwarded as if the element took focus
        /// here.
        /// </summary>
        protected virtual void CmdViewModelOnDescriptionChanged(object sender, DescriptionChangedEventArgs eventArgs)
        {
            ElementTookFocus(eventArgs.Description);
        }

        /// <summary>
        /// Any property change in the command view model marks the library as modified; subclasses
        /// may override this.
        /// </summary>
        protected virtual void CmdViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            HasUnsavedChanges = true;
        }
        #endregion
    }
}
