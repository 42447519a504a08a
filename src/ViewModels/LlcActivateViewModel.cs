/*
 * Exposes the settings of an LLC activation command to a WPF view. The parameter properties read
 * and write the wrapped command object directly and raise a change notification on each write.
 * Fixed strings describe each parameter, and constant min, max and increment properties bound the
 * numeric inputs. The two expected-value properties go through hex formatting and report rejected
 * input in separate error properties. ElementTookFocus records the focused parameter's description
 * and signals listeners through ParameterSelected.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using MPSDK.Protocol;
using System;
using System.Windows;
using LanraRa.ScriptCommand.RLlc;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.SmartCard.P7816_3;
using WPFControls.Tools;

namespace LanraRa.ViewModels
{
    public class LlcActivateViewModel : ViewModelBase, IParameterViewModel
    {
        private readonly CRLlcActivate _lLcCommand;
        private readonly LlcActivateProperty _view;
        private string _errorInfField;
        private string _errorSyncId;

        /// <summary>
        /// Lookup tables keyed by each entry's StringValue; ToDictionary throws if two entries
        /// share a key, which would make construction of this view model fail.
        /// </summary>
        private readonly Dictionary<string, CDi> _cDilist =
            CDiList.ListeDi.ToDictionary(t => t.StringValue, t => t);

        private readonly Dictionary<string, CFi> _cFilist =
            CFiList.ListeFi.ToDictionary(t => t.StringValue, t => t);

        public LlcActivateViewModel(CRLlcActivate lLcCommand)
        {
            // The view is created once, and View returns that same instance on every read.
            _view = new LlcActivateProperty();
            _lLcCommand = lLcCommand;
        }

        #region Informations

        public string DescriptionActSupport => "Activate the Logical Link Control communication layer. Activate the SWP layer and start the LLC driver.";

        public string DescriptionPowerMode => "Defines the ACT_POWER_MODE frame data field.\r\nIf set to Full power mode, ACT_DATA will be set to '01'.\r\nIf set to Low power mode, ACT_DATA will be set to '00'.";

        public string DescriptionS2ActResTimeout => "Maximum time between S1 activation and UICC first ACT_SYNC frame.";

        public string DescriptionS2ActFrpTimeout => "Maximum time between last CLT ACT_POWER_MODE frame (or wakeup sequence) and UICC response frame.";

        public string DescriptionRetryNumber => "Number of LLC activation procedure retry.";

        public string DescriptionExpectedSyncID => "Value of the expected Sync Id returned by the UICC during the LLC ACTivation process.";

        public string DescriptionExpectedInfFieldID => "Value of the expected Extended Capability byte returned by the UICC during the LLC ACTivation process.";

        #endregion

        #region ActParameters

        public bool IsFullPowerMode
        {
            get { return _lLcCommand.isFullPowerMode; }
            set
            {
                _lLcCommand.isFullPowerMode = value;
                RaisePropertyChanged("IsFullPowerMode");
            }
        }

        public bool IsLowPowerMode
        {
            // Low power is stored only as the negation of the full-power flag, so the command
            // carries a single boolean.
            get { return !IsFullPowerMode; }
            set
            {
                // Writing through IsFullPowerMode updates the command and raises its notification
                // before this property's own.
                IsFullPowerMode = !value;
                RaisePropertyChanged("IsLowPowerMode");
            }
        }

        public int S2ActResTimeoutIncrement => 1;

        public int S2ActResTimeoutMin => 0;

        /// <summary>
        /// Timeouts may be any non-negative int, from 0 to int.MaxValue in steps of 1.
        /// </summary>
        public int S2ActResTimeoutMax => int.MaxValue;

        public int S2ActResTimeout
        {
            get { return _lLcCommand.ResTime; }
            set
            {
                _lLcCommand.ResTime = value;
                RaisePropertyChanged("S2ActResTimeout");
            }
        }

        public string S2ActResTimeoutUnitSelected
        {
            get { return _lLcCommand.ResTimeoutUnit.ToString(); }
            set
            {
                // Enum.Parse throws for a string that is not an EUnit name; the names offered by
                // TimeoutUnits come from ToString, so they parse back.
                _lLcCommand.ResTimeoutUnit = (EUnit) Enum.Parse(typeof (EUnit), value);
                RaisePropertyChanged("S2ActResTimeout");
            }
        }

        /// <summary>
        /// A new list is built on every read, and it offers only milliseconds and seconds.
        /// </summary>
        public IEnumerable<string> TimeoutUnits => new List<string>
        {
            EUnit.MILLISECOND.ToString(),
            EUnit.SECOND.ToString(),
        };

        public int S2ActFrpTimeoutIncrement => 1;

        public int S2ActFrpTimeoutMin => 0;

        public int S2ActFrpTimeoutMax => int.MaxValue;

        public int S2ActFrpTimeout
        {
            get { return _lLcCommand.FrpTime; }
            set
            {
                _lLcCommand.FrpTime = value;
                RaisePropertyChanged("S2ActFrpTimeout");
            }
        }

        public string S2ActFrpTimeoutUnitSelected
        {
            get { return _lLcCommand.FrpTimeoutUnit.ToString(); }
            set
            {
                _lLcCommand.FrpTimeoutUnit = (EUnit) Enum.Parse(typeof (EUnit), value);
                RaisePropertyChanged("S2ActFrpTimeoutUnitSelected");
            }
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

        public int RetryNumberMin => 0;

        /// <summary>
        /// Retries are bounded to 0 through 100.
        /// </summary>
        public int RetryNumberMax => 100;

        public int RetryNumberIncrement => 1;

        #endregion

        #region ActContents
        public bool ActSupported
        {
            get { return _lLcCommand.EnableAct; }
            set
            {
                _lLcCommand.EnableAct = value;
                RaisePropertyChanged("ActSupported");
            }
        }

        public string ExpectedSyncID
        {
            get { return _lLcCommand.SyncId; }
            set
            {
                // The current value is passed along with the input, and a null result is taken as
                // a rejected entry.
                string formatedValue = HexastringTools.FormatHexaString( value, _lLcCommand.SyncId);
                if (formatedValue == null)
                {
                    // On a reject the command keeps its last accepted value and no ExpectedSyncID
                    // change is raised; only the error text is set.
                    ErrorSyncId = "Invalid Frame";
                    return;
                }
                // A successful entry clears any earlier error before storing the value.
                ErrorSyncId = null;
                _lLcCommand.SyncId = formatedValue;
                RaisePropertyChanged("ExpectedSyncID");
            }
        }

        public string ExpectedInfFieldID
        {
            get { return _lLcCommand.ExtCapa; }
            set
            {
                string formatedValue = HexastringTools.FormatHexaString( value, _lLcCommand.ExtCapa);
                if (formatedValue == null)
                {
                    // Same rule as ExpectedSyncID: a rejected value leaves ExtCapa untouched and
                    // only sets ErrorInfField.
                    ErrorInfField = "Invalid Frame";
                    return;
                }
                ErrorInfField = null;
                _lLcCommand.ExtCapa = formatedValue;
                RaisePropertyChanged("ExpectedInfFieldID");
            }
        }

        public string ErrorInfField
        {
            get { return _errorInfField; }
            set
            {
                _errorInfField = value;
                RaisePropertyChanged("ErrorInfField");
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
        /// Fixed at four hex digits and exposed for binding.
        /// </summary>
        public int NbMaxDigits => 4;

        #endregion

        #region IParameterViewModel

        public void ElementTookFocus(string elementDescription)
        {
            // The description is stored before the event fires, so handlers reading
            // CurrentParameterDescription see the newly focused element; with no subscribers
            // nothing is raised.
            CurrentParameterDescription = elementDescription;
            ParameterSelected?.Invoke(this, EventArgs.Empty);
        }

        public string CurrentParameterDescription { get; private set; }
        public event EventHandler ParameterSelected;

        #endregion

        public FrameworkElement View => _view;
        /// <summary>
        /// Always empty; rejected entries for this view model show up in ErrorSyncId and
        /// ErrorInfField instead.
        /// </summary>
        public string Error => "";
    }
}
