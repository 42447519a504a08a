/*
 * View model for the waveform parameter editor. It shows a setup's description, pause time and
 * falling and rising edge point lists as editable text, and writes accepted edits back into the
 * Setup's WaveshapeReturnConfiguration. When the setup holds sampled points, it plots them on the
 * chart view and fills Timings with values measured by WaveformEstimator and a modulation
 * strategy. The constructor and SetSetup both load a setup, but SetSetup goes through the property
 * setters so bound controls are notified. Zooming the chart toggles point markers, and focus
 * changes are passed on through DescriptionChanged and ParameterSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.PointMarkers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LanraRa.Annotations;
using MPModel.Tools;
using MPModel.Tools.Wpf;
using LanraRa.Converter;
using LanraRa.EventsArgs;
using LanraRa.Utils.ModulationStrategy;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.SignalGeneration;
using SignalComponentModules.ModulationFinder.ManualModulationFinderControl.ViewModel;
using SignalProcessing.EstimatorFunctions;
using SignalProcessing.ObjectModel;
using SignalProcessing.ObjectModel.SpectralAnalysis;
using WPFControls.Waveform.Formatters;
using Point = MPModel.Tools.MpatFormat.Point;
using Signal = MPModel.Tools.MpatFormat.Signal;

namespace LanraRa.ViewModels
{
    public class WavesformPropertyViewModel : ViewModelBase, IParameterViewModel
    {
        #region Events

        public event EventHandler<DescriptionChangedEventArgs> DescriptionChanged;
        #endregion

        #region Properties

        private string _description;
        private readonly WavesformProperty _view;
        private string _currentParameterDescription;
        private Setup _setup;
        private string _falling;
        private string _rising;
        /// <summary>
        /// Pause time as an integer: PauseTime scaled by 10^9 and kept within 99 to 4501.
        /// </summary>
        private int _pause;
        /// <summary>
        /// One data series instance, cleared and refilled for each waveform and exposed as
        /// ChartData.
        /// </summary>
        private IXyDataSeries<double, double> _series0;
        private bool _enablePoints;
        /// <summary>
        /// Set while CreateAndDrawWaveform runs, so a call made in the meantime returns at once.
        /// </summary>
        private bool _loading;
        private string _timings;
        private bool _pauseEnable;
        private readonly MpLockHelper _lockHelper = new MpLockHelper();
        public FrameworkElement View
        {
            get { return _view; }
        }

        public string Error
        {
            get { return ""; }
        }

        public event EventHandler ParameterSelected;

        public string CurrentParameterDescription
        {
            get { return _currentParameterDescription; }

            // Raises DescriptionChanged with the new text on every assignment, even when the text
            // is unchanged.
            private set
            {
                _currentParameterDescription = value;
                if (DescriptionChanged != null)
                {
                    DescriptionChanged(this, new DescriptionChangedEventArgs(_currentParameterDescription));
                }
            }
        }

        #endregion

        #region Constructor

        public WavesformPropertyViewModel([NotNull] Setup setup)
        {
            _view = new WavesformProperty();

            _setup = setup;

            // Only eCard and eNfcTag setups take the stored pause. It is scaled by 10^9 and
            // rounded, so 2.5e-6 becomes 2500. A result outside 99 to 4501, such as 5e-6 giving
            // 5000, falls back to 1000.
            if (_setup.CardType == EClCardType.eCard || _setup.CardType == EClCardType.eNfcTag)
            {
                _pause = Convert.ToInt32((setup.WaveshapeReturnConfiguration.PauseTime * Math.Pow(10, 9)));
                if (_pause < 99 || _pause > 4501)
                {
                    _pause = 1000;
                }
            }
            else
            {
                _pause = 1000;
            }

            Description = _setup.Description;
            _falling = ListToString(setup.WaveshapeReturnConfiguration.FallingEdge);
            _rising = ListToString(setup.WaveshapeReturnConfiguration.RisingEdge);

            // Point entry starts enabled only when the falling edge is empty, since ListToString
            // returns an empty string only for an empty list.
            _enablePoints = string.IsNullOrEmpty(_falling);
            // The pause field is editable for eCard, eNfcTag and eDefault setups.
            _pauseEnable = _setup.CardType == EClCardType.eCard ||
                           _setup.CardType == EClCardType.eNfcTag || _setup.CardType == EClCardType.eDefault;

            _series0 = new XyDataSeries<double, double>();

            VisibleRangeChangedCommand = new RelayCommand(OnVisibleRangeChangedCommand);
            YLabelFormatter = new VoltLabelFormatter();
            XLabelFormatter = new TimeLabelFormatter();
            // Marker drawn on each sample once the chart is zoomed in far enough; see
            // OnVisibleRangeChangedCommand.
            _crossPointMarker = new CrossPointMarker
            {
                Width = 7,
                Height = 7,
                Fill = Colors.CornflowerBlue
            };

            // Plot and measure only when the setup carries sampled points.
            if (_setup.Points.Count > 0)
            {
                CreateAndDrawWaveform(_setup.Points);
                GetTiming();
            }
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return _setup.Description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Accepts space-separated integers, and the parsed list replaces the setup's FallingEdge.
        /// Text with more than 1500 numbers is dropped without any notification, so the previous
        /// text and list stay.
        /// </summary>
        public string Falling
        {
            get { return _falling; }
            set
            {
                if (_falling != value)
                {
                    var points = StringToListOfPoint(value);
                    if (points.Count > 1500)
                        return;

                    _setup.WaveshapeReturnConfiguration.FallingEdge = points;

                    _falling = value;
                    RaisePropertyChanged("Falling");
                }
            }
        }

        /// <summary>
        /// Same rules as Falling, applied to the setup's RisingEdge.
        /// </summary>
        public string Rising
        {
            get { return _rising; }
            set
            {
                if (_rising != value)
                {
                    var points = StringToListOfPoint(value);
                    if (points.Count > 1500)
                        return;
                    _setup.WaveshapeReturnConfiguration.RisingEdge = points;

                    _rising = value;
                    RaisePropertyChanged("Rising");
                }
            }
        }

        public bool EnablePoints
        {
            get { return _enablePoints; }
            set
            {
                if (_enablePoints != value)
                {
                    _enablePoints = value;
                    RaisePropertyChanged("EnablePoints");
                }
            }
        }

        /// <summary>
        /// Values outside 99 to 4501 are ignored without notification. An accepted value is stored
        /// back divided by 10^9, so 1000 becomes a PauseTime of 1e-6.
        /// </summary>
        public int Pause
        {
            get { return _pause; }
            set
            {
                if (_pause == value)
                    return;

                if (value < 99 || value > 4501)
                    return;

                _pause = value;

                _setup.WaveshapeReturnConfiguration.PauseTime = value / Math.Pow(10, 9);

                RaisePropertyChanged("Pause");
            }
        }

        public bool PauseEnable
        {
            get { return _pauseEnable; }
            set
            {
                if (_pauseEnable == value) { return; }
                _pauseEnable = value;

                RaisePropertyChanged("PauseEnable");
            }
        }

        public string Timings
        {
            get { return _timings; }
            set
            {
                _timings = value;
                RaisePropertyChanged("Timings");
            }
        }

        #endregion

        public IXyDataSeries<double, double> ChartData
        {
            get { return _series0; }
            set
            {
                _series0 = value;
                RaisePropertyChanged("ChartData");
            }
        }

        /// <summary>
        /// Runs OnVisibleRangeChangedCommand.
        /// </summary>
        public ICommand VisibleRangeChangedCommand { get; set; }

        private ILabelProvider _yLabelFormatter;

        public ILabelProvider YLabelFormatter
        {
            get { return _yLabelFormatter; }
            set
            {
                _yLabelFormatter = value;
                RaisePropertyChanged("YLabelFormatter");
            }
        }

        private ILabelProvider _xLabelFormatter;

        public ILabelProvider XLabelFormatter
        {
            get { return _xLabelFormatter; }
            set
            {
                _xLabelFormatter = value;
                RaisePropertyChanged("XLabelFormatter");
            }
        }

        private readonly CrossPointMarker _crossPointMarker;

        #region Functions
        /// <summary>
        /// Empties the series, then rescales the chart to its now empty extents.
        /// </summary>
        public void ClearGraph()
        {
            _series0.Clear();
            _view.Chart.ZoomExtents();
        }

        public void CreateAndDrawWaveform(List<Point> points)
        {
            // Null or empty input, or a missing series, leaves the chart untouched.
            if (points == null || points.Count == 0 || _series0 == null) { return; }
            // A call that arrives while another load is still in progress is dropped rather than
            // queued.
            if (_loading)
            {
                return;
            }

            using (_lockHelper.Get())
            {
                _loading = true;
            }

            try
            {
                double minX = double.MaxValue;
                double maxX = double.MinValue;
                double minY = double.MaxValue;
                double maxY = double.MinValue;

                // X and Y go into separate lists so the series can take them in a single Append.
                var listX = new List<double>();
                var listY = new List<double>();

                for (int count = 0; count < points.Count; count++)
                {
                    listX.Add(points[count].X);
                    listY.Add(points[count].Y);

                    if (points[count].X > maxX) { maxX = points[count].X; }
                    if (points[count].X < minX) { minX = points[count].X; }
                    if (points[count].Y > maxY) { maxY = points[count].Y; }
                    if (points[count].Y < minY) { minY = points[count].Y; }
                }

                // The series update runs through CrossThreadUtility.InvokeAction. The loop above
                // only reads the points and does not touch the chart.
                CrossThreadUtility.InvokeAction(() =>
                {
                    // SuspendUpdates holds off chart redraws until the block ends, so the clear
                    // and the append show up as one change.
                    using (_series0.SuspendUpdates())
                    {
                        _series0.Clear();
                        _series0.Append(listX, listY);
                    }

                    RaisePropertyChanged("ChartData");
                    // Rescales the axes to fit the new data.
                    _view.Chart.ZoomExtents();
                });
            }
            catch (Exception e)
            {
                // Failures are traced and not rethrown.
                CFileTools.TraceError(e);
            }
            finally
            {
                // Reset in finally so that a failed load does not block later calls.
                _loading = false;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Shows cross markers on the samples when the visible X span is under 5e-6 axis units, and
        /// removes them otherwise. For example, a span of 2e-6 shows markers and a span of 1e-5
        /// hides them.
        /// </summary>
        private void OnVisibleRangeChangedCommand()
        {
            var diff = (double)_view.Chart.XAxis.VisibleRange.Diff;
            if (diff < 5e-6)
            {
                // Assigned only when missing, so repeated range changes while zoomed in do not
                // reassign the marker.
                if (_view.FastLineRenderableSeries.PointMarker == null)
                    _view.FastLineRenderableSeries.PointMarker = _crossPointMarker;
            }
            else
            {
                _view.FastLineRenderableSeries.PointMarker = null;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads another setup through the public setters so bound controls receive notifications.
        /// Unlike the constructor, an out-of-range pause is rejected by the Pause setter and the
        /// previous value stays. For card types other than eCard and eNfcTag, the pause is not
        /// touched at all.
        /// </summary>
        public void SetSetup(Setup setup)
        {
            _setup = setup;

            // Here point entry depends on whether the new setup's Name is null or empty.
            EnablePoints = string.IsNullOrEmpty(_setup.Name);
            if (_setup.CardType == EClCardType.eCard || _setup.CardType == EClCardType.eNfcTag)
            {
                Pause = Convert.ToInt32((setup.WaveshapeReturnConfiguration.PauseTime * Math.Pow(10, 9)));
            }
            PauseEnable = _setup.CardType == EClCardType.eCard ||
                          _setup.CardType == EClCardType.eNfcTag || _setup.CardType == EClCardType.eDefault;

            // When the text differs from the current text, going through Falling and Rising writes
            // the reparsed lists back into the new setup.
            Falling = ListToString(setup.WaveshapeReturnConfiguration.FallingEdge);
            Rising = ListToString(setup.WaveshapeReturnConfiguration.RisingEdge);

            Description = _setup.Description;
            if (_setup.Points.Count > 0)
            {
                CreateAndDrawWaveform(_setup.Points);
                GetTiming();
            }
            else
            {
                // With no samples, the chart and timings are emptied so that nothing from the
                // previous setup remains.
                ClearGraph();
                Timings = string.Empty;
            }
        }

        #region Calculator
        /// <summary>
        /// Maps the card type to the modulation the estimator should look for. eCard and any type
        /// not listed give Unknown.
        /// </summary>
        private EModulationType GetModulationType(EClCardType cardType)
        {
            switch (cardType)
            {
                case EClCardType.eCard:
                    return EModulationType.Unknown;
                case EClCardType.eTag:
                    return EModulationType.Ask;
                case EClCardType.Ev1:
                case EClCardType.iClass:
                case EClCardType.Ev2:
                    return EModulationType.Psk;
                case EClCardType.eNfcTag:
                    return EModulationType.Fsk;
                default:
                    return EModulationType.Unknown;
            }
        }

        private void GetTiming()
        {
            // Any exception during analysis or formatting sets Timings to "error in timing"
            // instead of propagating.
            try
            {
                var storage = new StringBuilder();

                var signal = new Signal { Points = _setup.Points };
                // The characteristics are computed from the points and supply the sampling rate
                // passed to the analyzer below.
                signal.Characteristics = Signal.CreateCharacteristics(signal);

                var modulation = WaveformEstimator.AnalyzeSignal(_setup.Points, new SignalAnalyzerTransformation
                {
                    SamplingRate = (int)signal.Characteristics.SamplingRate,
                    CardType = GetModulationType(_setup.CardType),
                    DataRate = ConverterHelper.ConvertEClDataRateRxToDataRate(_setup.DataRate)
                });

                // The strategy picked for the detected modulation supplies the titled values to
                // display.
                var strategy = ModulationStrategyFactory.GetModulationStrategy(modulation);

                var signalListItems = strategy.GetSignalListItem();

                string lastItemUnit = string.Empty;

                // An item with the same unit as the item before it shares that line, joined by " -
                // ", and a change of unit starts a new line. For example, A=1 x, B=2 x, C=3 y
                // gives "A = 1 x - B = 2 x" and then "C = 3 y" on the next line.
                foreach (var item in signalListItems)
                {
                    if (lastItemUnit != item.Unit)
                    {
                        if (!string.IsNullOrEmpty(lastItemUnit)) { storage.AppendLine(""); }
                        lastItemUnit = item.Unit;
                    }
                    else
                    {
                        storage.Append(" - ");
                    }

                    storage.Append(item.Title);
                    storage.Append(" = ");
                    storage.Append(item.Value);
                    storage.Append(" ");
                    storage.Append(item.Unit);
                }

                Timings = storage.ToString();
            }
            catch { Timings = "error in timing"; }
        }

        /// <summary>
        /// Each number is preceded by a space, so [3, 5] gives " 3 5" and an empty list gives an
        /// empty string. StringToListOfPoint skips the leading empty token when reading it back.
        /// </summary>
        private string ListToString(List<int> points)
        {
            string text = string.Empty;
            foreach (int pX in points)
            {
                text = text + " " + pX;
            }

            return text;
        }

        /// <summary>
        /// Splits on single spaces and skips empty tokens, so repeated spaces do no harm. A token
        /// that is not an int adds 0, so "3 x 5" gives [3, 0, 5].
        /// </summary>
        private List<int> StringToListOfPoint(string points)
        {
            string[] list = points.Split(' ');
            var returnList = new List<int>();
            int temp;
            foreach (string l in list)
            {
                if (string.IsNullOrEmpty(l))
                    continue;
                int.TryParse(l, out temp);
                returnList.Add(temp);
            }
            return returnList;
        }

        #endregion

        #endregion
        /// <summary>
        /// Updates the description first, which raises DescriptionChanged, and then raises
        /// ParameterSelected, so ParameterSelected handlers already see the new text.
        /// </summary>
        public void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }
    }
}
