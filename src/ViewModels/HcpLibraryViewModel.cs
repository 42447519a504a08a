/*
 * Edits an HCP library file: it lists the library's HCP entries by name, keeps a name-keyed
 * dictionary for lookup, and pushes the selected entry into a nested HcpPropertyViewModel.
 * Selecting a name that does not exist yet creates an empty CHcp, adds it to the dictionary, the
 * library and the list, and marks unsaved changes. Load and SaveAs set LibraryFilename before
 * calling ReloadAction or SaveAction, which work on _fileName. Saving writes the file and then
 * reloads it, so the list is rebuilt from disk and the unsaved flag is cleared.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using MPModel.Conversions;
using MPModel.Resources;
using LanraRa.Libraries.HcpLibrary;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.Utils;
using LanraRa.Views;
using MPSDK.SmartCard.PHcp;

namespace LanraRa.ViewModels
{
    public sealed class HcpLibraryViewModel : AbstractCommandLibraryViewModel
    {
        private string _fileName = CHcpLibrary.GetDefaultHcpLibraryFilename();
        /// <summary>
        /// Keyed by CHcp.Name and rebuilt by ReInitHcpList; ToDictionary throws if two entries in
        /// the library share a name.
        /// </summary>
        private Dictionary<string, CHcp> _hcpDictionary;
        private CHcpLibrary _library = CHcpLibrary.CreateHcpLibrary(CHcpLibrary.GetDefaultHcpLibraryFilename());
        private HcpPropertyViewModel _hcpViewModel;
        private ObservableCollection<string> _availableHcpList;
        private CHcp _selectedHcp;
        private HCPProperty _hcpView;
        /// <summary>
        /// Set by ReloadAction when the file yields no library, and checked by LoadAction to
        /// restore the previous name.
        /// </summary>
        private bool _rollback;

        public HcpLibraryViewModel()
        {
            // Runs before anything else and depends on _library already being filled by its field
            // initializer.
            ReInitHcpList();
            _hcpView = new HCPProperty();
            View.DataContext = this;
            SaveCommand = new RelayCommand(SaveAction);
            ReloadCommand = new RelayCommand(ReloadAction);
            LoadCommand = new RelayCommand(LoadAction);
            SaveAsCommand = new RelayCommand(SaveAsAction);
            _rollback = false;
        }

        public HcpLibraryViewModel(ICommonHcp hcp)
            : this()
        {
            // Going through the CommandViewModel setter subscribes to the panel's PropertyChanged;
            // the command view is bound to the nested panel, not to this object.
            CommandViewModel = new HcpPropertyViewModel(hcp, _library, true);
            CommandView.DataContext = CommandViewModel;
        }

        public override string ParamsHeader
        {
            get { return "HCP Parameters"; }
        }

        public override string LibraryHeader
        {
            get { return "HCP Library"; }
        }

        public override string PropertyName
        {
            get { return "HCP"; }
            protected set { }
        }

        public override string LibraryFilename
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                RaisePropertyChanged("LibraryFilename");
            }
        }

        public override string PropertyDescription
        {
            get { return "Select an existing HCP in the library"; }
            protected set { }
        }

        public override string SelectedCommand
        {
            get
            {
                // An empty string stands for no selection.
                return _selectedHcp == null ? "" : _selectedHcp.Name;
            }
            set
            {
                if (value == null)
                    return;

                // An unknown name creates a new entry: for a name such as "X" that is not in the
                // dictionary, an empty CHcp named "X" is added to the dictionary, the library and
                // the visible list.
                if (!_hcpDictionary.ContainsKey(value))
                {
                    _selectedHcp = new CHcp { Name = value };
                    _hcpDictionary.Add(value, _selectedHcp);
                    _library.HcpList.Add(_selectedHcp);
                    AvailableCommandsList.Add(value);
                    HasUnsavedChanges = true;
                }

                // After the add above the lookup always finds the name, whether or not the entry
                // already existed.
                _selectedHcp = _hcpDictionary[value];
                // Uses the nested panel, so a panel must have been set through the ICommonHcp
                // constructor before a selection is made.
                _hcpViewModel.SelectedHcp = _selectedHcp.Name;
                // The stored frame bytes are shown to the panel as a hex string.
                CommandViewModel.Frame = CHexTools.ConvertBytesToHexString(_selectedHcp.Frame);
                RaisePropertyChanged("SelectedHcp");
            }
        }

        public override ObservableCollection<string> AvailableCommandsList
        {
            get { return _availableHcpList; }
        }

        public HcpPropertyViewModel CommandViewModel
        {
            get
            {
                return _hcpViewModel;
            }

            set
            {
                // The old panel is unsubscribed so a replaced panel no longer triggers
                // CmdViewModelOnPropertyChanged.
                if (_hcpViewModel != null)
                    _hcpViewModel.PropertyChanged -= CmdViewModelOnPropertyChanged;
                _hcpViewModel = value;
                if (value != null)
                    _hcpViewModel.PropertyChanged += CmdViewModelOnPropertyChanged;
                RaisePropertyChanged("HcpViewModel");
            }
        }

        public override FrameworkElement CommandView
        {
            get
            {
                return _hcpView;
            }
            // Assignments are ignored; the view is always the HCPProperty created in the
            // constructor.
            set { }
        }

        private void SaveAsAction()
        {
            var filename = OpenFileHelper.SaveDialogHcpLibrary();
            // A null name means the dialog was cancelled.
            if (filename == null)
                return;
            LibraryFilename = filename;
            SaveAction();
        }

        private void LoadAction()
        {
            var filename = OpenFileHelper.OpenDialogHcpLibrary();
            if (filename == null)
                return;
            _rollback = false;

            var backup = LibraryFilename;
            LibraryFilename = filename;

            // ReloadAction reads the name that was just set and sets _rollback if that file yields
            // no library.
            ReloadAction();

            if (_rollback)
            {
                LibraryFilename = backup;
                // After a failed load the previous name is restored and its directory stored as
                // the last HCP library location.
                CPersistentContext.LastHcpLibrary = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(LibraryFilename);
            }
        }

        private void ReInitHcpList()
        {
            // Both collections are replaced rather than edited, so AvailableCommandsList is raised
            // for bindings to pick up the new list.
            _availableHcpList = new ObservableCollection<string>(from data in _library.HcpList select data.Name);
            _hcpDictionary = _library.HcpList.ToDictionary(data => data.Name);
            RaisePropertyChanged("AvailableCommandsList");
            RaisePropertyChanged("SelectedCommand");
        }

        private void ReloadAction()
        {
            var contents = CHcpLibrary.CreateHcpLibrary(_fileName);
            if (contents != null)
            {
                _library = contents;
                ReInitHcpList();

                // The unsaved flag is cleared only when a library was actually read.
                HasUnsavedChanges = false;
            }
            else
                _rollback = true;
            return;
        }

        private void SaveAction()
        {
            // Writes the in-memory library and then reads the same file back; if that read yields
            // nothing, the in-memory library is kept and _rollback is set.
            _library.SaveHcpLibrary(_fileName);
            ReloadAction();
        }
    }
}
