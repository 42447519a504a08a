using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LanraRa.BusinessObjects;
using LanraRa.EventsArgs;
using LanraRa.ScriptCommand.R14443.FeliCa;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    #region Base class

    /// <summary>
    /// Base VM for the FeliCa read and write commands 
    /// (<see cref="LanraRa.ScriptCommand.R14443.FeliCa.CR14443_FeliCaReadCommand"/> and 
    /// <see cref="LanraRa.ScriptCommand.R14443.FeliCa.CR14443_FeliCaReadWriteCommand"/>) viewModels
    /// </summary>
    public abstract class ReadWriteFeliCaViewModel : ViewModelBase, IParameterViewModel
    {
        #region IParameterViewModel implementation
        private System.Windows.FrameworkElement _view;
        public event System.EventHandler<DescriptionChangedEventArgs> DescriptionChanged;
        public System.Windows.FrameworkElement View { get { return _view; } protected set { _view = value; } }
        public string Error { get { return ""; } }
        public string IdmError { get { return ""; } }

        #endregion

        private string _currentParameterDescription;

        /// <summary>
        /// A description of the current parameter
        /// </summary>
        public string CurrentParameterDescription
        {
            get { return _currentParameterDescription; }
            private set
            {
                _currentParameterDescription = value;
                if (DescriptionChanged != null)
                    DescriptionChanged(this, new DescriptionChangedEventArgs(_currentParameterDescription));
            }
        }

        private FeliCaBlockHexaValue _selectedServiceCode;
        private FeliCaBlockElement _selectedBlockElement;
        private string _serviceCodeError;
        private string _accessModeError;

        /// <summary>
        /// Creates a new <see cref="ReadWriteFeliCaViewModel"/>
        /// </summary>
        public ReadWriteFeliCaViewModel()
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="feliCaCommand">The FeliCa command</param>
        public ReadWriteFeliCaViewModel(CR14443_FeliCaReadWriteCommand feliCaCommand)
        {
            // The command is stored before the lists are wired, because Idm, CustomIdm and the
            // read-only subclass all read through FeliCaCommand.
            FeliCaCommand = feliCaCommand;

            // The base builds its own view; ReadFeliCaViewModel replaces it after this constructor
            // returns, so both views get this instance as DataContext.
            _view = new ReadWriteFeliCa { DataContext = this };

            // Commands Setup --> Service Code List
            AddServiceCodeCommand = new RelayCommand(AddServiceCode);
            RemoveServiceListCommand = new RelayCommand<FeliCaBlockHexaValue>(RemoveServiceCode);

            // Building the list (other views cannot bind a class property, so we must bind a structure)
            ServiceCodeList = feliCaCommand.ServiceCodeList;
            foreach (var serviceCode in ServiceCodeList)
                if (serviceCode != null)
                    serviceCode.ValueChanged += ServiceCode_ValueChanged;
            // Items already in the command's list are wired above; items added from here on
            // get their ValueChanged handler through the collection handler.
            ServiceCodeList.CollectionChanged += ServiceCodeList_CollectionChanged;
            // An empty list is never shown: one default entry is added and selected, and because
            // the handler is already attached it gets a ValueChanged handler.
            if (ServiceCodeList.Count == 0) AddServiceCode();

            // Commands Setup --> block elements list
            AddBlockElementCommand = new RelayCommand(AddBlockElement);
            RemoveBlockElementCommand = new RelayCommand<FeliCaBlockElement>(RemoveBlockElement);

            BlockListElements = feliCaCommand.BlockListElements;
            foreach (var blockElement in BlockListElements)
                if (blockElement != null)
                    blockElement.ValueChanged += BlockElement_ValueChanged;
            // As for the service codes, blocks added from here on get their handler through the
            // collection handler.
            BlockListElements.CollectionChanged += BlockListElements_CollectionChanged;
            // An empty block list gets one default element so the editor always starts with a
            // selectable row.
            if (BlockListElements.Count == 0) AddBlockElement();
        }


        /// <summary>
        /// The FeliCa command
        /// </summary>
        protected CR14443_FeliCaReadWriteCommand FeliCaCommand { get; private set; }


        #region Service Code

        // List of Service Code
        public ObservableCollection<FeliCaBlockHexaValue> ServiceCodeList { get; set; }



        /// <summary>
        /// Only Add and Remove are handled; Reset, Replace and Move leave handlers as they were, so
        /// Clear() would leave items subscribed.
        /// </summary>
        void ServiceCodeList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                    if (item != null)
                        ((FeliCaBlockHexaValue)item).ValueChanged += ServiceCode_ValueChanged;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                    if (item != null)
                        ((FeliCaBlockHexaValue)item).ValueChanged -= ServiceCode_ValueChanged;
            }
        }

        /// <summary>
        /// A service code is held as hex text, so 4 characters make 2 bytes; "0B00" passes, "0B0"
        /// or "0B000" set the error. The check covers the whole list, so one bad entry keeps the
        /// error shown until every entry is fixed.
        /// </summary>
        private void ServiceCode_ValueChanged(object sender, EventArgs e)
        {
            // An empty list has no offending entry and clears the error.
            if (ServiceCodeList.FirstOrDefault(d => d.BlockValue.Length != 4) != null)
                ServiceCodeError = @"The Service Code must be 2 bytes long";
            else
                ServiceCodeError = @"";
            RaisePropertyChanged("ServiceCodeList");
        }


        /// <summary>
        /// The selected Data (one of the element of the <see cref="ServiceCodeList"/>) 
        /// </summary>
        public FeliCaBlockHexaValue SelectedServiceCode
        {
            get { return _selectedServiceCode; }
            set
            {
                _selectedServiceCode = value;
                RaisePropertyChanged("SelectedServiceCode");
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="ServiceCodeList"/> list, and select it
        /// </summary>
        protected virtual void AddServiceCode()
        {
            // New entries start as "0B00", which already meets the 4-character rule.
            ServiceCodeList.Add(new FeliCaBlockHexaValue("0B00"));
            SelectedServiceCode = ServiceCodeList.Last();
            RaisePropertyChanged("ServiceCodeList");
        }

        /// <summary>
        /// Selection moves to the element now at the removed index, or to the previous one when the
        /// last element was removed; an empty list keeps the old, now removed, selection.
        /// </summary>
        private void RemoveServiceCode(FeliCaBlockHexaValue eltToDelete)
        {
            // We catch the index of the element to be deleted
            int index = ServiceCodeList.IndexOf(eltToDelete);
            // only if the index is set
            if (index != -1)
            {
                ServiceCodeList.RemoveAt(index);
                if (ServiceCodeList.Count > 0) // We still have nodes
                    SelectedServiceCode = index < ServiceCodeList.Count ? ServiceCodeList[index] : // which can be selected
                        ServiceCodeList[index - 1]; // or the previous one
            }
            // The length check runs again because removing the only bad entry must clear the
            // error; it passes null sender and args, which the handler does not use.
            ServiceCode_ValueChanged(null, null);
            RaisePropertyChanged("ServiceCodeList");
        }


        /// <summary>
        /// Relay command for adding an item to <see cref="ServiceCodeList"/>
        /// </summary>
        /// <remarks>10/06/2015</remarks>
        public RelayCommand AddServiceCodeCommand { get; private set; }

        /// <summary>
        /// Relay command for removing an item from <see cref="ServiceCodeList"/>
        /// </summary>
        /// <remarks>10/06/2015</remarks>
        public RelayCommand<FeliCaBlockHexaValue> RemoveServiceListCommand
        {
            get;
            private set;
        }

        #endregion

        #region Blocks elements



        // List of block elements, non List<T> to be able to bind them in the UI
        public ObservableCollection<FeliCaBlockElement> BlockListElements
        {
            get;
            set;
        }

        /// <summary>
        /// Same subscription rules as ServiceCodeList_CollectionChanged: only Add and Remove
        /// actions move handlers.
        /// </summary>
        void BlockListElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                    if (item != null)
                        ((FeliCaBlockElement)item).ValueChanged += BlockElement_ValueChanged;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                    if (item != null)
                        ((FeliCaBlockElement)item).ValueChanged -= BlockElement_ValueChanged;
            }
        }

        void BlockElement_ValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("BlockListElements");
        }

        /// <summary>
        /// The selected Data (one of the element of the <see cref="BlockListElements"/>) 
        /// </summary>
        public FeliCaBlockElement SelectedBlockElement
        {
            get { return _selectedBlockElement; }
            set
            {
                _selectedBlockElement = value;
                RaisePropertyChanged("SelectedBlockElement");
            }
        }
        private void AddBlockElement()
        {
            BlockListElements.Add(new FeliCaBlockElement());
            SelectedBlockElement = BlockListElements.Last();
            // This raises a change for ServiceCodeList, not BlockListElements, so bindings on the
            // block list are not told of the add by this call.
            RaisePropertyChanged("ServiceCodeList");
        }

        /// <summary>
        /// Mirrors RemoveServiceCode: selection falls to the same index or the one before, and
        /// nothing happens if the element is not in the list.
        /// </summary>
        private void RemoveBlockElement(FeliCaBlockElement eltToDelete)
        {
            // We catch the index of the element to be deleted
            int index = BlockListElements.IndexOf(eltToDelete);
            // only if the index is set
            if (index != -1)
            {
                BlockListElements.RemoveAt(index);
                if (BlockListElements.Count > 0) // We still have nodes
                    SelectedBlockElement = index < BlockListElements.Count ? BlockListElements[index] : // which can be selected
                        BlockListElements[index - 1]; // or the previous one
            }
            RaisePropertyChanged("BlockListElements");
        }


        /// <summary>
        /// Relay command for adding an item to <see cref="BlockListElements"/>
        /// </summary>
        /// <remarks>10/06/2015</remarks>
        public RelayCommand AddBlockElementCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Relay command for removing an item from <see cref="BlockListElements"/>
        /// </summary>
        /// <remarks>10/06/2015</remarks>
        public RelayCommand<FeliCaBlockElement> RemoveBlockElementCommand
        {
            get;
            private set;
        }

        #endregion

        #region IDM

        /// <summary>
        /// Gets or sets the IDM of the card
        /// </summary>
        public string Idm
        {
            // Idm and CustomIdm hold no state here; they read and write the command directly, so
            // the parameterless constructor leaves them throwing on a null command.
            get { return FeliCaCommand.Idm; }
            set
            {
                FeliCaCommand.Idm = value;
                RaisePropertyChanged("Idm");
            }
        }

        public bool CustomIdm
        {
            get { return FeliCaCommand.CustomId; }
            set
            {
                FeliCaCommand.CustomId = value;
                RaisePropertyChanged("CustomIdm");
            }
        }

        #endregion

        /// <summary>
        /// The Error message for the Service Codes
        /// </summary>
        public string ServiceCodeError
        {
            get { return _serviceCodeError; }
            set
            {
                // Setting the same text twice raises no PropertyChanged, so
                // ServiceCode_ValueChanged can run on every edit without notification churn.
                if (_serviceCodeError == value)
                    return;

                _serviceCodeError = value;
                RaisePropertyChanged("ServiceCodeError");
            }
        }

        /// <summary>
        /// The Error message for the access mode item
        /// </summary>
        public string AccessModeError
        {
            get { return _accessModeError; }
            set
            {
                if (_accessModeError == value)
                    return;

                _accessModeError = value;
                RaisePropertyChanged("AccessModeError");
            }
        }

        /// <summary>
        /// Update the selected parameter description.
        /// </summary>
        /// <param name="elementDescription">A <see cref="string"/> containing the selected parameter description.</param>
        public void ElementTookFocus(string elementDescription)
        {
            // The setter raises DescriptionChanged before ParameterSelected, so listeners see the
            // new description when selection is reported.
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, System.EventArgs.Empty);
        }


        public event System.EventHandler ParameterSelected;
    }

    #endregion
}
