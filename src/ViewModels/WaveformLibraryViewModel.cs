using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LanraRa.Views;
using Ookii.Dialogs.Wpf;
using MPSDK.SignalGeneration;
using MPModel.Tools.Serialization;
using Alphaleonis.Win32.Filesystem;
using MPModel.Resources;
using GalaSoft.MvvmLight.Command;

namespace LanraRa.ViewModels
{
    public class WaveformLibraryViewModel : AbstractCommandLibraryViewModel
    {
        #region Fields

        private const string Waveform = "Waveform";
        /// <summary>
        /// Starts from the last library file used, so a new instance reloads it if it still exists.
        /// </summary>
        private string _fileName = CPersistentContext.SetupSapLastFilename;

        private ObservableCollection<string> _availableSetups;
        private Dictionary<string, Setup> _setups;

        private WavesformPropertyViewModel _wavesformPropertyViewModel;
        private readonly WavesformProperty _wavesformView;
        private Setup _selectedSetup;
        #endregion

        #region Events
        public event EventHandler SetupChanged;
        #endregion

        #region Constructors

        public WaveformLibraryViewModel()
        {
            View.DataContext = this;

            ReloadCommand = new RelayCommand(ReloadAction);
            LoadCommand = new RelayCommand(LoadAction);

            // Init structures
            _setups = new Dictionary<string, Setup>();
            _availableSetups = new ObservableCollection<string>();
        }

        public WaveformLibraryViewModel(Setup setup)
            : this()
        {
            // SelectedSetup is set before CommandViewModel exists, so SetupChanged handlers fire
            // while CommandViewModel is still null.
            SelectedSetup = setup;

            // The command view model gets the setup passed in, not one from the library file
            // loaded next.
            CommandViewModel = new WavesformPropertyViewModel(_selectedSetup);

            // A missing last file is silently skipped and leaves the list empty.
            if (File.Exists(_fileName))
                LoadSetupFile(_fileName);
        }
        #endregion

        #region Properties
        public override ObservableCollection<string> AvailableCommandsList { get { return _availableSetups; } }

        #region Abstract override

        public override string ParamsHeader { get { return "Waveform Parameters"; } }

        public override string LibraryHeader { get { return "Waveform Library"; } }

        public override string PropertyName { get { return Waveform; } protected set { } }

        public override string LibraryFilename
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged("LibraryFilename");
            }
        }

        public override string PropertyDescription { get { return @"Select an existing waveform in the library"; } protected set { } }

        public override string SelectedCommand
        {
            get
            {
                if (_selectedSetup == null)
                    return string.Empty;

                return _selectedSetup.Name;
            }
            set
            {
                if ((value == null))
                    return;

                // The name must be a key in _setups, including a "Name(n)" key made for
                // duplicates; an unknown name throws KeyNotFoundException.
                SelectedSetup = _setups[value];
                CommandViewModel.SetSetup(_selectedSetup);

                RaisePropertyChanged("SelectedCommand");
            }
        }

        public Setup SelectedSetup
        {
            get { return _selectedSetup; }
            set
            {
                // The same instance does not raise SetupChanged again.
                if (value == _selectedSetup)
                    return;

                _selectedSetup = value;

                OnSetupChanged(EventArgs.Empty);
            }
        }

        public override FrameworkElement CommandView
        {
            get { return _wavesformView; }
            set { }
        }

        /// <summary>
        /// Hides the base property: code holding the base type sees the base value, which stays
        /// null, and its event wiring does not happen.
        /// </summary>
        public new WavesformPropertyViewModel CommandViewModel
        {
            get { return _wavesformPropertyViewModel; }
            set
            {
                // Handlers are moved from the old view model to the new one so a replaced view
                // model stops reporting.
                if (_wavesformPropertyViewModel != null)
                {
                    _wavesformPropertyViewModel.DescriptionChanged -= CmdViewModelOnDescriptionChanged;
                    _wavesformPropertyViewModel.PropertyChanged -= CmdViewModelOnPropertyChanged;
                }

                _wavesformPropertyViewModel = value;

                if (value != null)
                {
                    _wavesformPropertyViewModel.DescriptionChanged += CmdViewModelOnDescriptionChanged;
                    _wavesformPropertyViewModel.PropertyChanged += CmdViewModelOnPropertyChanged;
                }

                RaisePropertyChanged("CommandViewModel");
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Wavepoint specific
        private void LoadAction()
        {
            var path = CPersistentContext.SetupSAPDirectory;

            var dlg = new VistaOpenFileDialog
            {
                CheckFileExists = true,
                DefaultExt = ".mpsetup",
                Filter = @"Setup File *.mpsetup|*.mpsetup|All files *.*|*.*",
                InitialDirectory = path
            };
            // The dialog result is not checked; a cancelled dialog leaves FileName empty and
            // returns below.
            dlg.ShowDialog();

            if (string.IsNullOrEmpty(dlg.FileName))
                return;

            if (!File.Exists(dlg.FileName))
                return;

            // The last file and its directory are stored before loading, so a failing load still
            // changes what the next instance opens.
            CPersistentContext.SetupSapLastFilename = dlg.FileName;
            CPersistentContext.SetupSAPDirectory = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(dlg.FileName);

            // Clear out previous setups
            _setups.Clear();
            AvailableCommandsList.Clear();

            // The selection is reset to a blank setup before loading, since the old one is not in
            // the refreshed list.
            SelectedSetup = new Setup();
            CommandViewModel.SetSetup(_selectedSetup);

            LoadSetupFile(dlg.FileName);

            LibraryFilename = dlg.FileName;
        }

        private void ReloadAction()
        {
            // Clear out previous setups
            _setups.Clear();
            AvailableCommandsList.Clear();

            SelectedSetup = new Setup();
            CommandViewModel.SetSetup(_selectedSetup);

            // Reloads from _fileName; if it no longer exists, the list stays empty after clearing.
            LoadSetupFile(_fileName);
        }
        #endregion
        /// <summary>
        /// Waveform edits are not counted as unsaved library changes.
        /// </summary>
        protected override void CmdViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
        }

        private void LoadSetupFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;

            if (!File.Exists(filename))
                return;

            // The first entry is always an empty-named blank setup, so the list offers a "no
            // setup" choice; a file holding a setup with an empty name gets it renamed to "(1)".
            var noName = new Setup { Name = string.Empty };
            // Called on a dictionary that still holds the empty key, Add would throw; both callers
            // clear _setups first.
            _setups.Add(noName.Name, noName);
            AvailableCommandsList.Add(noName.Name);

            List<Setup> setups;
            using (var stream = File.OpenRead(filename))
                setups = SerializerHelper.Deserialize<List<Setup>>(stream);
            // A file that deserializes to null leaves only the blank entry.
            if (setups == null)
                return;

            foreach (var setup in setups)
            {
                if (!_setups.ContainsKey(setup.Name))
                {
                    _setups.Add(setup.Name, setup);
                    AvailableCommandsList.Add(setup.Name);
                }
                else
                {
                    // Duplicate names get the first free suffix: two "A" setups show as "A" and
                    // "A(1)", a third as "A(2)".
                    int i = 1;
                    while (_setups.ContainsKey(string.Format("{0}({1})", setup.Name, i)))
                        i++;

                    _setups.Add(String.Format("{0}({1})", setup.Name, i), setup);
                    AvailableCommandsList.Add(String.Format("{0}({1})", setup.Name, i));
                }
            }
        }

        protected virtual void OnSetupChanged(System.EventArgs e)
        {
            EventHandler handler = SetupChanged;
            if (handler != null) handler(this, e);
        }
        #endregion
    }
}
