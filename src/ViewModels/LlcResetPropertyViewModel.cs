/*
 * Backs the LlcResetProperty view for editing a CRLlcReset command. Most properties read and write
 * straight through to the command object, and each setter raises its own change notification. The
 * numeric Min, Max and Increment properties are fixed bounds for the view to bind to. Choosing a
 * protocol runs RefreshUi, which switches the SDHLC and ACT flags for that protocol, and marking
 * the window-size field as absent disables window-size input. The three hex-string inputs go
 * through HexastringTools.FormatHexaString; a null result leaves the command unchanged and sets
 * the matching error property instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using LanraRa.ScriptCommand.RLlc;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using WPFControls.Tools;

namespace LanraRa.ViewModels
{
    public class LlcResetPropertyViewModel : ViewModelBase, IParameterViewModel
    {
        private readonly CRLlcReset _lLcCommand;
        private readonly LlcResetProperty _view;
        /// <summary>
        /// The three protocols offered; RefreshUi compares against these same ToString() names.
        /// </summary>
        private IEnumerable<string> _protocolList = new List<string>
            {
                MPSDK.Protocol.ELlcProtocol.A.ToString(),
                MPSDK.Protocol.ELlcProtocol.B.ToString(),
                MPSDK.Protocol.ELlcProtocol.F.ToString(),
            };

        private string _errorInfField;
        private string _errorSyncId;
        private bool _sdhlcSupported;
        private bool _actSupported;
        /// <summary>
        /// After construction, only the HasNoWindowSizeField setter changes this.
        /// </summary>
        private bool _windowSizeEnabled = true;
        private string _errorEc;

        public LlcResetPropertyViewModel(CRLlcReset lLcCommand)
        {
            _view = new LlcResetProperty();
            _lLcCommand = lLcCommand;

            // Sets the flags from the command's protocol, which must be non-null here because
            // Equals is called on it.
            RefreshUi();
        }

        public IEnumerable<string> ProtocolList
        {
            get { return _protocolList; }
        }

        public string SelectedProtocol
        {
            get { return _lLcCommand.Protocol; }
            set
            {
                // The command is written first so that RefreshUi reads the new protocol through
                // the getter.
                _lLcCommand.Protocol = value;
                RaisePropertyChanged("SelectedProtocol");

                RefreshUi();
            }
        }

        private void RefreshUi()
        {
            // Mapping: A turns on SDHLC only, B turns on ACT only, and F or any other string turns
            // on neither.
            if (SelectedProtocol.Equals(MPSDK.Protocol.ELlcProtocol.A.ToString()))
            {
                //Tag A:
                SdhlcSupported = true;
                ActSupported = false;
            }
            else if (SelectedProtocol.Equals(MPSDK.Protocol.ELlcProtocol.B.ToString()))
            {
                //Tag B:
                SdhlcSupported = false;
                ActSupported = true;
            }
            else
            {
                //Tag F:
                SdhlcSupported = false;
                ActSupported = false;
            }
        }

        public bool HasNoWindowSizeField
        {
            get { return _lLcCommand.WSIAbsent; }
            set
            {
                // Keeps WindowSizeEnabled the inverse of the flag, so true here disables the size
                // input.
                _lLcCommand.WSIAbsent = value;
                WindowSizeEnabled = !value;
                RaisePropertyChanged("HasNoWindowSizeField");
            }
        }

        public bool WindowSizeEnabled
        {
            get { return _windowSizeEnabled; }
            set
            {
                _windowSizeEnabled = value;
                RaisePropertyChanged("WindowSizeEnabled");
            }
        }

        public int WindowSize
        {
            // WSI is a decimal on the command; Convert.ToInt32 rounds to the nearest integer with
            // ties to even, so 2.5 reads as 2 and 3.5 as 4.
            get { return Convert.ToInt32(_lLcCommand.WSI); }
            set
            {
                _lLcCommand.WSI = Convert.ToDecimal(value);
                RaisePropertyChanged("WindowSize");
            }
        }

        public int WindowSizeIncrement
        {
            get { return 1; }
        }

        /// <summary>
        /// Bounds of 2 to 4 in steps of 1 are constants for the view; the setter itself accepts any
        /// int.
        /// </summary>
        public int WindowSizeMin
        {
            get { return 2; }
        }

        public int WindowSizeMax
        {
            get { return 4; }
        }

        public int MaxDigitEC
        {
            get { return 2; }
        }

        public string EndPointCapabilities
        {
            get { return _lLcCommand.EC; }
            set
            {
                // FormatHexaString receives the new text and the current EC, and a null result
                // marks the input as invalid. On failure, EC stays unchanged, no
                // EndPointCapabilities notification is raised, and only ErrorEc changes.
                var result = HexastringTools.FormatHexaString(value, _lLcCommand.EC);
                if (result == null)
                {
                    ErrorEc = "Invalid Frame";
                }
                else
                {
                    // On success, the error is cleared before the formatted result is stored.
                    ErrorEc = null;
                    _lLcCommand.EC = result;
                    RaisePropertyChanged("EndPointCapabilities");
                }
            }
        }

        public int ConnectionTimeoutIncrement
        {
            get { return 1; }
        }

        public int ConnectionTimeoutMin
        {
            get { return 0; }
        }

        public int ConnectionTimeoutMax
        {
            // No upper limit beyond the int range.
            get { return int.MaxValue; }
        }

        public int ConnectionTimeout
        {
            get { return _lLcCommand.Timeout; }
            set
            {
                _lLcCommand.Timeout = value;
                RaisePropertyChanged("ConnectionTimeout");
            }
        }

        public string SelectedTimeoutUnit
        {
            get { return _lLcCommand.TimeoutUnit.ToString(); }
            set
            {
                // Enum.Parse throws ArgumentException for a name that isn't an EUnit member, so
                // the value must come from TimeoutUnits.
                _lLcCommand.TimeoutUnit = (MPSDK.Protocol.EUnit)Enum.Parse(typeof(MPSDK.Protocol.EUnit), value);
                RaisePropertyChanged("SelectedTimeoutUnit");
            }
        }

        public IEnumerable<string> TimeoutUnits
        {
            get
            {
                // Builds a new list on each read; only ms and µs are offered.
                var result = new List<string>
                {
                    MPSDK.Protocol.EUnit.ms.ToString(),
                    MPSDK.Protocol.EUnit.µs.ToString()
                };
                return result;
            }
        }

        /// <summary>
        /// Fixed bounds for the view: 0 to int.MaxValue in steps of 1.
        /// </summary>
        public int S2ActFrpTimeoutIncrement
        {
            get { return 1; }
        }

        public int S2ActFrpTimeoutMin
        {
            get { return 0; }
        }

        public int S2ActFrpTimeoutMax
        {
            get { return int.MaxValue; }
        }

        public int RetryNumber
        {
            get { return _lLcCommand.Retry; }
            set
            {
                _lLcCommand.Retry = value;
                RaisePropertyChanged("RetryNumber");
            }
        }

        public int RetryNumberMin
        {
            get { return 0; }
        }

        /// <summary>
        /// Bounds of 0 to 100 are constraints for the view only; the RetryNumber setter stores any
        /// int.
        /// </summary>
        public int RetryNumberMax
        {
            get { return 100; }
        }

        public int RetryNumberIncrement
        {
            get { return 1; }
        }

        public string ExpectedSyncID
        {
            get { return _lLcCommand.SyncId; }
            set
            {
                // Same validate-then-store pattern as EndPointCapabilities, reporting into
                // ErrorSyncId.
                var result = HexastringTools.FormatHexaString(value, _lLcCommand.SyncId);
                if (result == null)
                {
                    ErrorSyncId = "Invalid Frame";
                }
                else
                {
                    ErrorSyncId = null;
                    _lLcCommand.SyncId = result;
                    RaisePropertyChanged("ExpectedSyncID");
                }
            }
        }

        public string ExpectedInfFieldID
        {
            get { return _lLcCommand.ExtCapa; }
            set
            {
                // Same pattern again for ExtCapa, reporting into ErrorInfField.
                var result = HexastringTools.FormatHexaString(value, _lLcCommand.ExtCapa);
                if (result == null)
                {
                    ErrorInfField = "Invalid Frame";
                }
                else
                {
                    ErrorInfField = null;
                    _lLcCommand.ExtCapa = result;
                    RaisePropertyChanged("ExpectedInfFieldID");
                }
            }
        }

        /// <summary>
        /// Holds "Invalid Frame" after a rejected ExpectedInfFieldID edit and null after an
        /// accepted one.
        /// </summary>
        public string ErrorInfField
        {
            get { return _errorInfField; }
            set
            {
                _errorInfField = value;
                RaisePropertyChanged("ErrorInfField");
            }
        }

        public string ErrorEc
        {
            get { return _errorEc; }
            set
            {
                _errorEc = value;
                RaisePropertyChanged("ErrorEc");
            }
        }

        public string ErrorSyncId
        {
            get { return _errorSyncId; }
            set
            {
                _errorSyncId = value;
                RaisePropertyChanged("ErrorSyncId");
            }
        }

        /// <summary>
        /// Set only by RefreshUi, as is ActSupported.
        /// </summary>
        public bool SdhlcSupported
        {
            get { return _sdhlcSupported; }
            set
            {
                _sdhlcSupported = value;
                RaisePropertyChanged("SdhlcSupported");
            }
        }

        public bool ActSupported
        {
            get { return _actSupported; }
            set
            {
                _actSupported = value;
                RaisePropertyChanged("ActSupported");
            }
        }

        public int NbMaxDigits {
            get { return 4; }
        }

        #region IGeneralPropertyViewModel members

        public FrameworkElement View
        {
            get { return _view; }
        }

        #endregion

        #region IParameterViewModel Members

        public event EventHandler ParameterSelected;

        public void ElementTookFocus(string elementDescription)
        {
            // The description is stored before the event so handlers read the new text.
            CurrentParameterDescription = elementDescription;
            if(ParameterSelected != null)
            {
                ParameterSelected(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IParameterViewModel members

        public string CurrentParameterDescription { get; private set; }

        #endregion

        #region IValidatable

        /// <summary>
        /// Always empty; no validation error is reported at this level.
        /// </summary>
        public string Error
        {
            get { return ""; }
        }

        #endregion
    }
}
