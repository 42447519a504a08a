/*
 * Presents a library of named APDU commands for editing. The library is loaded from the default
 * file when the object is built, and its names are exposed as a bindable list and indexed by name
 * in a dictionary. The chosen entry's command is pushed into an ApduViewModel for editing, and
 * selecting an unknown name creates an empty entry in the library. Save writes the library to the
 * current filename and then reloads it. Load swaps the filename and reloads, putting back the old
 * name if the new file could not be read; ReinitApdus must follow any library replacement so the
 * list and dictionary match it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Alphaleonis.Win32.Filesystem;
using GalaSoft.MvvmLight.Command;
using MPModel.Resources;
using LanraRa.Libraries.ApduLibrary;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.Views;

using GalaSoft.MvvmLight;
using LanraRa.Utils;

using MPSDK.SmartCard.P7816_4;

namespace LanraRa.ViewModels
{
    /// <summary> 
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public sealed class APDULibraryViewModel : AbstractCommandLibraryViewModel
    {
        private Dictionary<string, CExtApdu> _apduDictionary = null;
        private ApduViewModel _apduViewModel = null;
        private ObservableCollection<string> _availableApdus;
        /// <summary>
        /// Current file for save and reload; it starts as the default library file and is changed
        /// by the Save As and Load dialogs through LibraryFilename.
        /// </summary>
        private string _fileName = CApduLibrary.GetDefaultApduLibraryFilename();
        /// <summary>
        /// If the default file cannot be read, an empty library is used so the dictionary and name
        /// list can still be built.
        /// </summary>
        private CApduLibrary _library = CApduLibrary.CreateApduLibrary(CApduLibrary.GetDefaultApduLibraryFilename()) ?? new CApduLibrary();

        private CExtApdu _selectedApdu = null;
        private readonly ApduProperty _apduView = null;
        /// <summary>
        /// Set by ReloadAction when the file fails to load; LoadAction clears it before reloading
        /// and checks it afterwards to decide whether to restore the previous filename.
        /// </summary>
        private bool _rollback;

        public override string ParamsHeader
        {
            get { return "APDU Parameters"; }
        }

        public override string LibraryHeader
        {
            get { return "APDU Library"; }
        }

        public override string PropertyName
        {
            get { return "APDU"; }
            protected set { }
        }

        public override string LibraryFilename
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged("LibraryFilename");
            }
        }

        public override string PropertyDescription
        {
            get { return "Select an existing APDU in the library"; }
            protected set { }
        }


        public APDULibraryViewModel()
        {
            // Runs before the view and commands exist, building the name list and dictionary from
            // the library loaded by the field initialisers.
            ReinitApdus();
            _apduView = new ApduProperty();
            View.DataContext = this;
            SaveCommand = new RelayCommand(SaveAction);
            ReloadCommand = new RelayCommand(ReloadAction);
            LoadCommand = new RelayCommand(LoadAction);
            SaveAsCommand = new RelayCommand(SaveAsAction);
            _rollback = false;
        }

        public APDULibraryViewModel(ICommonApdu apdu) : this()
        {
            // The property setter subscribes to the new view model's events, and the shared
            // ApduProperty view is then bound to it.
            CommandViewModel = new ApduViewModel(apdu);
            CommandView.DataContext = CommandViewModel;
            // Selects the library entry whose name matches the protocol name; nothing is added
            // when no entry has that name.
            SetCustomSelectedCommand(apdu.ProtocolName);
        }

        public override string SelectedCommand
        {
            get
            {
                return _selectedApdu == null ? "" : _selectedApdu.Name;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                // Buisness Logic.
                if (!_apduDictionary.ContainsKey(value))
                {
                    _selectedApdu = new CExtApdu(new CCApdu(), new CExpRApdu(), value);
                    _apduDictionary.Add(value, _selectedApdu);
                    _library.ApduList.Add(_selectedApdu);
                    AvailableCommandsList.Add(value);
                    HasUnsavedChanges = true;
                }
                // Pushes the entry's name and command into the editor, which rebuilds and
                // announces all its fields.
                _selectedApdu = _apduDictionary[value];
                CommandViewModel.SetProtocol(_selectedApdu.Name);
                CommandViewModel.SetApdu(_selectedApdu.ApduCommand);
                RaisePropertyChanged("SelectedCommand");
            }
        }

        /// <summary>
        /// This method is only used to set the apdu with a name out of synchrone command context.
        /// It should not be considered for the moment as a change of context.
        /// </summary>
        /// <param name="commandName">commandName is the new command apdu. If the value is not in the available list, nothing is sent.</param>
        public void SetCustomSelectedCommand(string commandName)
        {
            if (commandName != null && _apduDictionary.ContainsKey(commandName))
            {
                // Unlike the SelectedCommand setter, the editor is not updated here; only the
                // selection and its notification change.
                _selectedApdu = _apduDictionary[commandName];
                RaisePropertyChanged("SelectedCommand");
            }
        }


        public override ObservableCollection<string> AvailableCommandsList
        {
            get { return _availableApdus; }
        }

        public ApduViewModel CommandViewModel
        {
            get { return _apduViewModel; }
            set
            {
                // Old handlers are detached first so a replaced view model no longer raises events
                // into this library.
                if (_apduViewModel != null)
                {
                    _apduViewModel.DescriptionChanged -= CmdViewModelOnDescriptionChanged;
                    _apduViewModel.PropertyChanged -= CmdViewModelOnPropertyChanged;
                }
                _apduViewModel = value;
                if (value != null)
                {
                    _apduViewModel.DescriptionChanged += CmdViewModelOnDescriptionChanged;
                    _apduViewModel.PropertyChanged += CmdViewModelOnPropertyChanged;
                }
                RaisePropertyChanged("ApduViewModel");
            }
        }

        public override FrameworkElement CommandView
        {
            get { return _apduView; }
            // Assignments are ignored; the view is always the single ApduProperty created in the
            // constructor.
            set { }
        }

//======================================================================================================================
// PRIVATE METHODS
//======================================================================================================================

        private void SaveAsAction()
        {
            string filePath = OpenFileHelper.SaveDialogApduLibrary();
            if (filePath != null)
            {
                LibraryFilename = filePath;
                // Saving under the new name also reloads from it.
                SaveAction();
            }
        }

        private void LoadAction()
        {
            string filePath = OpenFileHelper.OpenDialogApduLibrary();
            if (filePath != null)
            {
                _rollback = false;
                // Kept so a failed load can put back the filename that still matches the library
                // in memory, since ReloadAction leaves the library unchanged on failure.
                string oldFileName = LibraryFilename;
                LibraryFilename = filePath;
                ReloadAction();
                if (_rollback)
                {
                    LibraryFilename = oldFileName;
                    // After a failed load, the directory part of the restored filename is stored
                    // as the last APDU library location.
                    if (!string.IsNullOrWhiteSpace(LibraryFilename))
                    {
                        CPersistentContext.LastAPDULibrary = Path.GetDirectoryName(LibraryFilename);    
                    }
                }
            }
        }

        private void ReinitApdus()
        {
            _availableApdus = new ObservableCollection<string>(from data in _library.ApduList select data.Name);
            // ToDictionary throws ArgumentException if two entries share a name, so names in a
            // loaded library must be unique.
            _apduDictionary = _library.ApduList.ToDictionary(data => data.Name);

            RaisePropertyChanged("AvailableCommandsList");
            RaisePropertyChanged("SelectedCommand");
        }

        private void ReloadAction()
        {
            // On a null result the current library, name list and unsaved flag are left as they
            // were, and only the rollback flag is raised.
            CApduLibrary lib = CApduLibrary.CreateApduLibrary(_fileName);
            if (lib != null)
            {
                _library = lib;
                ReinitApdus();
                HasUnsavedChanges = false;
            }
            else
            {
                _rollback = true;
            }
        }

        private void SaveAction()
        {
            // Writes to the current filename; the reload that follows replaces the in-memory
            // library and clears the unsaved flag if the file reads back.
            _library.SaveApduLibrary(_fileName);
            ReloadAction();             // On save, we reload to be sure
                                        // that we are in sync with the 
                                        // library
        }
    }
}
