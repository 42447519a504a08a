/*
 * Runs an analog measurement through a contactless coupler's scope interface and appends the
 * formatted result to the command output. The captured trace can be shown in a graph window and
 * saved to a .mpat file. Exists fills the static card-type and measurement lists from what the
 * coupler supports. GetProperties builds the editor fields from those lists and keeps references
 * to some of them, so that the property setters can refresh a description, the data-rate choices
 * and the enable state of the path box. ExecuteNative picks the output file, runs the capture, and
 * then displays the trace, deletes it, or does both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alphaleonis.Win32.Filesystem;
using LanraRa.Annotations;
using Mimevia.WaveformViewer.View;
using Mimevia.WaveformViewer.ViewModel;
using MPModel.Tools;
using MPModel.Tools.Wpf;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Scope;
using MPSDK.Scope.Burst;
using MPSDK.Scope.MeasurementResult;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
    [UsedImplicitly]
    public class AdvancedAnalogMeasurement : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Save path used when saving is switched on while SignalFilename is blank: &lt;Personal
        /// folder&gt;\MPManager\analog_trace.mpat.
        /// </summary>
        private readonly string _defaultFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MPManager", "analog_trace.mpat");

        /// <summary>
        /// These editor field references stay null until GetProperties runs, and the setters check
        /// for null before they touch them.
        /// </summary>
        private ComboBoxPropertyField _measurementTypeField;
        private StringTextBoxPropertyField _saveSignalPath;

        private EAdvancedAnalogMeasurement _selectedMeasurement;
        private bool _saveSignalEnable;
        private string _signalFilename;
        private bool _showSignalEnabled;

        /// <summary>
        /// Static, so they are shared by all instances. Each Exists call with a contactless coupler
        /// refills them, and they stay null until that has happened.
        /// </summary>
        private static Dictionary<string, object> _possibleMeasurements;
        private static Dictionary<string, object> _possibleCardTypes;

        private EClCardType _selectedCardType;
        private EClDataRateRx _selectedDataRate;

        private ComboBoxPropertyField _cardTypeField;
        private ComboBoxPropertyField _dataRateField;

        private bool _overwriteFile;

        private readonly string[] _arborescence = { "Measurement", "Analog measurement" };

        /// <summary>
        /// The setters run here while the field references are still null, so the description and
        /// data-rate updates return early and SaveSignalEnable only raises its change event.
        /// </summary>
        public AdvancedAnalogMeasurement()
        {
            SelectedMeasurement = 0;
            SelectedCardType = EClCardType.TypeA;
            SelectedDataRate = EClDataRateRx.DR106;
            SaveSignalEnable = false;
            SignalFilename = string.Empty;

            ShowSignalEnabled = true;
            // Assigned through the field, so no change event is raised for this value.
            _overwriteFile = true;
        }

        public override string DefaultName
        {
            // Evaluates to "Measurement:Analog measurement".
            get { return "Measurement".Trim() + ":Analog measurement"; }
        }

        public override string InParameter
        {
            get
            {
                return string.Format(@"Get {0} for {1} at {2}",
                    AdvancedMeasurementFactory.GetAnalogueMeasurementName(SelectedMeasurement),
                    SelectedCardType.Name(),
                    SelectedDataRate.Name());
            }
        }

        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override string ToolTipText
        {
            get
            {
                return
                    "Perform analog measurement on a signal captured by the coupler.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Perform analog measurement on a signal captured by the coupler.\r\n" +
                    "Important notes:\r\n" +
                    "\t-The device must be calibrated in order to have the analog capture expressed in volt.\r\n" +
                    "\t-The analog capture in volt and the measurements based on this capture use the 'Analog IN' channel. ";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Copies only the user settings. The clone has no editor field references until its own
        /// GetProperties is called.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new AdvancedAnalogMeasurement
            {
                SelectedMeasurement = SelectedMeasurement,
                SelectedCardType = SelectedCardType,
                SelectedDataRate = SelectedDataRate,
                SaveSignalEnable = SaveSignalEnable,
                ShowSignalEnabled = ShowSignalEnabled,
                SignalFilename = SignalFilename,
                OverwriteFile = OverwriteFile
            };
            return result;
        }

        public EAdvancedAnalogMeasurement SelectedMeasurement
        {
            get { return _selectedMeasurement; }

            // Raises the change event even when the value is unchanged, then refreshes the
            // combo-box description for the new measurement.
            set
            {
                _selectedMeasurement = value;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                UpdateMeasurementDescription();
            }
        }

        public EClCardType SelectedCardType
        {
            get
            {
                return _selectedCardType;
            }
            set
            {
                // Only a real change triggers the event and the rebuild of the data-rate choices.
                // The current SelectedDataRate value is left as it is.
                if (_selectedCardType != value)
                {
                    _selectedCardType = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                    UpdateAvailableDataRates();
                }
            }
        }

        public EClDataRateRx SelectedDataRate
        {
            get
            {
                return _selectedDataRate;
            }
            set
            {
                _selectedDataRate = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public bool SaveSignalEnable
        {
            get { return _saveSignalEnable; }
            set
            {
                _saveSignalEnable = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                // Before GetProperties has run there is no path box, so the default filename is
                // not applied at this point.
                if (_saveSignalPath == null) return;

                _saveSignalPath.Enable = value;

                // Example: ticking the save option with an empty filename sets SignalFilename to
                // _defaultFile and refreshes the text box to show it.
                if (value && string.IsNullOrWhiteSpace(SignalFilename))
                {
                    SignalFilename = _defaultFile;
                    if (_saveSignalPath != null) _saveSignalPath.UpdateValue();
                }
            }
        }

        public bool ShowSignalEnabled
        {
            get { return _showSignalEnabled; }
            set
            {
                _showSignalEnabled = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public string SignalFilename
        {
            get
            {
                return _signalFilename;
            }

            set
            {
                // Returns early on an unchanged value, so setting the same name raises no event.
                if (_signalFilename == value) return;

                _signalFilename = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public bool OverwriteFile
        {
            get
            {
                return _overwriteFile;
            }
            set
            {
                _overwriteFile = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        private void UpdateMeasurementDescription()
        {
            if (_measurementTypeField == null)
                return;
            _measurementTypeField.Description = AdvancedMeasurementFactory.GetAnalogueMeasurementDescription(_selectedMeasurement);
        }

        /// <summary>
        /// Without a contactless coupler the only choice offered is None. Otherwise the choices are
        /// the data rates the coupler supports for the selected card type, keyed by display name.
        /// ToDictionary throws if two rates share a display name.
        /// </summary>
        private void UpdateAvailableDataRates()
        {
            if (_dataRateField == null)
                return;

            var coupler = CScriptPlugin.Coupler as CouplerContactless;
            _dataRateField.PossibleValues = coupler == null ? new Dictionary<string, object> { { EClDataRateRx.None.Name(), EClDataRateRx.None } } :
                coupler.MeasurementFeatureSupported.GetSupportedDataRate(_selectedCardType).ToDictionary(t => t.Name(), t => (object)t);
        }

        /// <summary>
        /// Builds seven fields in display order. The measurement and card-type choices come from
        /// the static lists filled by Exists.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            _measurementTypeField = new ComboBoxPropertyField("Analog Measurement:", "",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.SelectedMeasurement),
                this)
            {
                PossibleValues = _possibleMeasurements,
                DefaultValue = SelectedMeasurement
            };

            _cardTypeField = new ComboBoxPropertyField("Card Type:",
                "Select the card type for this measurement",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.SelectedCardType),
                this)
            {
                PossibleValues = _possibleCardTypes,
                DefaultValue = SelectedCardType
            };

            _dataRateField = new ComboBoxPropertyField("Data Rate:",
                "Select the data rate for this measurement",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.SelectedDataRate),
                this);

            // Called only after _dataRateField is assigned, because the method returns early while
            // the field is null. The choices are filled before the default value is set.
            UpdateAvailableDataRates();

            _dataRateField.DefaultValue = SelectedDataRate;

            var showSignalField = new CheckBoxPropertyField("Show signal?", "If checked, the signal will be shown in a graph window.",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.ShowSignalEnabled),
                this, this);

            var saveSignalField = new CheckBoxPropertyField("Save captured signal?", "If checked, the signal will be saved at the specified location.",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.SaveSignalEnable),
                this, this);

            _saveSignalPath = new StringTextBoxPropertyField("Save signal in",
                "Defines the location of the file where the signal captured will be saved.",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.SignalFilename),
                FieldType.SaveFileTextBox, this)
            {
                ExtensionFilter = "MPManager analog trace (*.mpat)|*.mpat",
                Enable = SaveSignalEnable
            };

            var overwriteFileField = new CheckBoxPropertyField("Overwrite File?",
                "If checked, the file will be overwritten if it already exists. If not checked, a new file suffixed with _1, _2, etc. will be generated instead.",
                PropertyHelper<AdvancedAnalogMeasurement>.GetProperty(t => t.OverwriteFile),
                this, this);

            var baseProperties = new List<PropertyField>
            {
                _measurementTypeField,
                _cardTypeField,
                _dataRateField,
                showSignalField,
                saveSignalField,
                _saveSignalPath,
                overwriteFileField
            };

            return baseProperties;
        }

        /// <summary>
        /// Returns false for non-contactless couplers and leaves the static lists untouched in that
        /// case. Otherwise it rebuilds both lists from the coupler's supported features.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            var couplerType = coupler as CouplerContactless;
            if (couplerType == null)
                return false;

            _possibleCardTypes = couplerType.MeasurementFeatureSupported.SupportedCardType.ToDictionary(t => t.Name(), t => (object)t);

            // Measurements are keyed by their factory name, so two measurements with the same name
            // would make ToDictionary throw.
            _possibleMeasurements = couplerType.MeasurementFeatureSupported.SupportedAdvancedAnalogMeasurement
                .ToDictionary(AdvancedMeasurementFactory.GetAnalogueMeasurementName, t => (object)t);

            return true;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A null coupler ends the command without any output.
            if (coupler == null)
                return;

            var protocol = coupler.GetProtocolInterface(EProtocolInterface.A) as IR14443;
            var scope = coupler.GetScopeInterface(EScopeInterface.One) as TCL3BurstClMeasure;
            // Both the protocol interface A cast to IR14443 and the scope interface One cast to
            // TCL3BurstClMeasure must be available.
            if (scope == null || protocol == null)
                throw new Exception("This coupler is not able to perform an analog measurement");

            // Changes the stored property and raises its change event. Example: "trace" becomes
            // "trace.mpat", and an empty name becomes ".mpat".
            if (!SignalFilename.EndsWith(".mpat"))
                SignalFilename += ".mpat";

            string tmpFile;
            if (SaveSignalEnable)
            {
                tmpFile = SignalFilename;
                // The base name is taken once, so suffixes do not pile up. Example: if
                // C:\d\trace.mpat exists, the loop tries trace_1.mpat, then trace_2.mpat, and so
                // on, until it finds a name that does not exist.
                if (!OverwriteFile)
                {
                    string filenamebase = Path.GetFileNameWithoutExtension(tmpFile);
                    int i = 1;
                    while (File.Exists(tmpFile))
                    {
                        string extension = Path.GetExtension(tmpFile);
                        string shortFilepath = Path.GetDirectoryName(tmpFile);
                        tmpFile = shortFilepath + "\\" + filenamebase + "_" + i + extension;
                        i++;
                    }
                }
            }
            else
            {
                // When saving is off, the trace goes to a temporary file so that it can still be
                // shown. That file is deleted at the end.
                tmpFile = TempFileTools.GetTempFileName();
            }

            AnalogueMeasurementResult result;

            try
            {
                // The capture flag is set only when the trace will be saved or shown.
                result = scope.PerformAnalogueMeasurement(SelectedMeasurement, SelectedCardType, SelectedDataRate, SaveSignalEnable || ShowSignalEnabled, tmpFile);
                Result.AppendLine(result.GetResultFormatted());
            }
            catch (MPModel.Exceptions.CMPException ex)
            {
                // Error codes 532 and 530 add the specific messages below. Every CMPException is
                // then rethrown with its stack trace intact.
                if (ex.ErrorCode == 532)
                {
                    Result.AppendLineError("External Rx channel is not selected. In the configuration panel, select 'Separated Rx' before executing this script.");
                }
                else if (ex.ErrorCode == 530)
                {
                    Result.AppendLineError("The internal voltemer must be calibrated in order to perform the advanced analog measurements");
                }

                throw;
            }

            // With the display off, the method returns here whenever the file is missing or saving
            // is off. With the display on, it always continues, even if no file was written.
            if (!File.Exists(tmpFile) || !SaveSignalEnable)
            {
                if (!ShowSignalEnabled)
                    return;
            }

            // The window, view and view model are built inside the action given to
            // CrossThreadUtility.InvokeAction. The window title is the result name, and the graph
            // is cleared before tmpFile is loaded.
            if (ShowSignalEnabled)
                CrossThreadUtility.InvokeAction(() =>
                {
                    var view = new GraphView();
                    var viewModel = new GraphViewModel(view);
                    view.DataContext = viewModel;

                    var window = new System.Windows.Window
                    {
                        Title = result.Name,
                        Content = view
                    };
                    window.Show();
                    viewModel.ClearGraph();
                    viewModel.LoadFile(tmpFile);
                });

            // Removes the temporary trace when saving is off. A saved file is kept.
            if (!SaveSignalEnable)
                File.Delete(tmpFile);
        }
    }
}
