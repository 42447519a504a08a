/*
 * Backs one HCPFrame view that edits the frame of a single HCP script command. It wraps a nested
 * HcpPropertyViewModel built on that command and a loaded HCP library, and it relays the nested
 * panel's parameter-selection events as its own. Loading another library sets LibraryFilename
 * first, then ReloadAction reads that name; if nothing can be read, a rollback flag makes
 * LoadAction restore the previous name. ExpectedDataEnabled keeps the nested panel's
 * EntireFrameEnable and, for receive commands, the command's EnableExpectedData in step.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LanraRa.Libraries.HcpLibrary;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.RLlc;
using LanraRa.Utils;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.Protocol;
using MPModel.Resources;

namespace LanraRa.ViewModels
{
    public class HcpFrameViewModel : ViewModelBase, IParameterViewModel
    {
        /// <summary>
        /// Created once per instance; the constructor binds it to this view model.
        /// </summary>
        private readonly FrameworkElement _view = new HCPFrame();
        private HcpPropertyViewModel _hcpViewModel;
        private readonly ICommonHcp _hcp;
        private String _fileName = CHcpLibrary.GetDefaultHcpLibraryFilename();
        /// <summary>
        /// Read from the default library file when the instance is built, and replaced only when
        /// ReloadAction gets a non-null library back.
        /// </summary>
        private CHcpLibrary _library = CHcpLibrary.CreateHcpLibrary(CHcpLibrary.GetDefaultHcpLibraryFilename());
        private bool _canCheckExpectedDataField;
        /// <summary>
        /// A single protocol is offered to the view.
        /// </summary>
        private readonly IEnumerable<string> _protocols = new List<string>{ELlcProtocol.IFRAME_SHLDC.ToString()};
        /// <summary>
        /// Set by ReloadAction when the chosen file yields no library; LoadAction clears it before
        /// each attempt and checks it afterwards.
        /// </summary>
        private bool _rollback;

        public HcpFrameViewModel()
        {
            _view.DataContext = this;
            LoadCommand = new RelayCommand(LoadAction);
            _rollback = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the view and LoadCommand exist before
        /// the command and nested panel are attached; members that read _hcp or HcpViewModel need
        /// this overload.
        /// </summary>
        public HcpFrameViewModel(ICommonHcp hcp) : this()
        {
            // Only receive commands can define an expected answer, so the checkbox is enabled just
            // for them.
            if (hcp is CRLlcReceiveHcp)
                CanCheckExpectedDataField = true;
            else
                CanCheckExpectedDataField = false;
            // The nested panel works on the same command and library; its ParameterSelected is
            // relayed by _hcpViewModel_ParameterSelected.
            _hcpViewModel = new HcpPropertyViewModel(hcp, _library, true);
            _hcpViewModel.ParameterSelected += _hcpViewModel_ParameterSelected;
            _hcp = hcp;
        }

        public FrameworkElement View
        {
            get { return _view; }
        }

        public string Error
        {
            get { return ""; }
        }

        public event EventHandler ParameterSelected;

        public RelayCommand LoadCommand { get; private set; }

        public IEnumerable<string> Protocols
        {
            get { return _protocols; }
        }

        public string SelectedProtocol
        {
            // No backing field: the protocol is read from and written to the command itself.
            get { return _hcp.Protocol; }
            set
            {
                _hcp.Protocol = value;
                RaisePropertyChanged("SelectedProtocol");
            }
        }

        public bool CanCheckExpectedDataField
        {
            get
            {
                return _canCheckExpectedDataField;
            }
            set
            {
                _canCheckExpectedDataField = value;
                RaisePropertyChanged("CanCheckExpectedDataField");
            }
        }

        public bool ExpectedDataEnabled
        {
            get
            {
                // Stored on the nested panel rather than here, which is why ReloadAction copies
                // this flag onto the replacement panel.
                return HcpViewModel.EntireFrameEnable;
            }
            set
            {
                HcpViewModel.EntireFrameEnable = value;
                // For commands that are not receive commands, only the panel flag changes.
                var receiveHcp = _hcp as CRLlcReceiveHcp;
                if (receiveHcp != null)
                    receiveHcp.EnableExpectedData = value;
                RaisePropertyChanged("ExpectedDataEnabled");
            }
        }

        public string LibraryFilename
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

        public HcpPropertyViewModel HcpViewModel
        {
            get
            {
                return _hcpViewModel;
            }

            set
            {
                _hcpViewModel = value;
                RaisePropertyChanged("HcpViewModel");
            }
        }

        private void _hcpViewModel_ParameterSelected(object sender, EventArgs e)
        {
            // The description is copied before raising this object's event, so listeners reading
            // CurrentParameterDescription get the new value.
            CurrentParameterDescription = ((IParameterViewModel)sender).CurrentParameterDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }

        public string CurrentParameterDescription { get; private set; }

        public void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }

        private void LoadAction()
        {
            // A null result means the dialog was cancelled, and nothing changes.
            var filename = OpenFileHelper.OpenDialogHcpLibrary();
            if (filename == null)
                return;
            _rollback = false;

            var backup = LibraryFilename;
            // Must be set before ReloadAction, which reads _fileName rather than taking the name
            // as an argument.
            LibraryFilename = filename;

            ReloadAction();

            // On failure the previous name comes back, and its directory is stored as the last HCP
            // library location unless the name is blank.
            if (_rollback)
            {
                LibraryFilename = backup;
                if(!string.IsNullOrWhiteSpace(LibraryFilename))
                CPersistentContext.LastHcpLibrary = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(LibraryFilename);
            }
        }

        private void ReloadAction()
        {
            // A null result is treated as an unreadable file.
            var contents = CHcpLibrary.CreateHcpLibrary(_fileName);
            // Unlike the library panel, no list is kept here, so the library reference changes
            // and the nested panel is rebuilt on it.
            if (contents != null)
            {
                _library = contents;
                if (_hcpViewModel != null)
                {
                    // The new panel starts with its own EntireFrameEnable, so the current value is
                    // saved here and applied again afterwards.
                    var entireFrameEnable = _hcpViewModel.EntireFrameEnable;
                    // The handler is moved from the old panel to the new one, so the discarded
                    // panel no longer raises events here.
                    _hcpViewModel.ParameterSelected -= _hcpViewModel_ParameterSelected;
                    // Assigned through the property so the view is notified and rebinds to the new
                    // panel.
                    HcpViewModel = new HcpPropertyViewModel(_hcp, _library, true);
                    _hcpViewModel.EntireFrameEnable = entireFrameEnable;
                    _hcpViewModel.ParameterSelected += _hcpViewModel_ParameterSelected;
                }
            }
            else
                _rollback = true;
            return;
        }

        // Help
        public string DescriptionLlcProtocol {
            get { return "Select the LLC protocol : SHLDC to send/receive IFrame, CLT to send/receive CLT frame, RAW to send/receive RAW SWP frame."; }
        }

        public string DescriptionLlcHcpLibraryLocation
        {
            get { return "Location of the library."; }
        }
        public string DescriptionLlcExpectedData
        {
            get { return "Check this checkbox to define the answer expected."; }
        }

        /// <summary>
        /// Detaches only from the current nested panel; earlier panels were already detached in
        /// ReloadAction.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (_hcpViewModel != null)
                _hcpViewModel.ParameterSelected -= _hcpViewModel_ParameterSelected;
        }
    }
}
