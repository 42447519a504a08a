/*
 * Combines three child editors for a free RATS command (an FSD choice, a CID from 0 to 15, and the
 * raw hex frame) and keeps them consistent in both directions. Editing the CID or FSD rebuilds the
 * frame's first four digits. Editing the frame parses its third and fourth digits back into FSD
 * and CID. The _recalculateRats flag is cleared during each sync, so the child change events the
 * sync triggers are ignored instead of echoing back. Child focus events are re-raised as this view
 * model's ParameterSelected, and Cleanup detaches every handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using GalaSoft.MvvmLight;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.R14443.TypeA;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.SmartCard.P14443_3;

namespace LanraRa.ViewModels
{
    internal class FreeRATSPropertyViewModel : ViewModelBase, IParameterViewModel
    {
        private readonly string _cidPropertyName;
        private readonly NumericUpDownViewModel _cidViewModel;
        private readonly string _fsdPropertyName;
        private readonly EnumPropertyViewModel _fsdViewModel;
        private readonly string _hexFramePropertyName;
        private readonly SendFramePropertyViewModel _sendFrameViewModel;
        private readonly Lazy<FrameworkElement> _view;
        /// <summary>
        /// False while one side is being copied into the other; every change handler checks it, so
        /// a sync cannot set off the reverse sync.
        /// </summary>
        private bool _recalculateRats;

        public FreeRATSPropertyViewModel(CR14443_A_SendFreeRATS command)
        {
            _recalculateRats = true;

            #region CID

            PropertyInfo prop = PropertyHelper<CR14443_A_SendFreeRATS>.GetProperty(t => t.CID);
            _cidViewModel = new NumericUpDownViewModel(new NumericUpDownField("CID", "CID Value", prop, FieldType.NumericUpDown, 0, 15, command));
            _cidViewModel.PropertyChanged += CidViewModelOnPropertyChanged;
            _cidViewModel.ParameterSelected += OnParameterSelectedChanged;
            // The property name is taken from the expression rather than typed in, and the change
            // handlers compare event names against it.
            _cidPropertyName = PropertyHelper<NumericUpDownViewModel>.GetProperty(t => t.PropertyValue).Name;

            #endregion CID

            #region FSD

            PropertyInfo property = PropertyHelper<CR14443_A_SendFreeRATS>.GetProperty(t => t.FsdValue);
            // The combo maps each EMaxiFrameSize display name to its value, which is why
            // RecalculateCidFsd assigns a display name, not the enum, to PropertyValue.
            var cbField = new ComboBoxPropertyField("FSD", "The FSD (frame size for proximity coupling device) is the maximum size of information field of blocks that can be received by the interface device.", property, command)
            {
                PossibleValues = Enum.GetValues(typeof (EMaxiFrameSize)).Cast<EMaxiFrameSize>().ToDictionary(t => t.GetDisplayName(), t => (object) t)
            };
            _fsdViewModel = new EnumPropertyViewModel(cbField);
            _fsdViewModel.PropertyChanged += FsdViewModelOnPropertyChanged;
            _fsdViewModel.ParameterSelected += OnParameterSelectedChanged;
            _fsdPropertyName = PropertyHelper<EnumPropertyViewModel>.GetProperty(t => t.PropertyValue).Name;

            #endregion FSD

            #region Frame

            // The frame child is the RATS-specific editor, and its Frame property name is read
            // from that type.
            _sendFrameViewModel = new RatsFramePropertyViewModel(command);
            _sendFrameViewModel.PropertyChanged += SendFrameViewModelOnPropertyChanged;
            _sendFrameViewModel.ParameterSelected += OnParameterSelectedChanged;
            _hexFramePropertyName = PropertyHelper<RatsFramePropertyViewModel>.GetProperty(t => t.Frame).Name;

            #endregion Frame

            _view = new Lazy<FrameworkElement>(() => new CompositeProperty {DataContext = this});
        }

        /// <summary>
        /// Only a change to the frame text made outside a sync updates FSD and CID.
        /// </summary>
        private void SendFrameViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName.Equals(_hexFramePropertyName) && _recalculateRats)
            {
                RecalculateCidFsd();
            }
        }

        private void FsdViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName.Equals(_fsdPropertyName) && _recalculateRats)
            {
                RecalculateRats();
            }
        }

        private void CidViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName.Equals(_cidPropertyName) && _recalculateRats)
            {
                RecalculateRats();
            }
        }

        /// <summary>
        /// Parameters.
        /// </summary>
        public IEnumerable<ViewModelBase> PropertyViewModels
        {
            get
            {
                // A new list on each read, in display order: FSD, CID, frame.
                return new List<ViewModelBase>
                {
                    _fsdViewModel,
                    _cidViewModel,
                    _sendFrameViewModel
                };
            }
        }

        /// <summary>
        /// Method to calculate the RATS Frame from the CID and FSD.
        /// </summary>
        public void RecalculateRats()
        {
            _recalculateRats = false;
            // The frame starts with E0, followed by the FSD value and the CID as hex digits. X1
            // gives a single digit only for values below 16, which the CID range guarantees. With
            // an FSD value of 8 and a CID of 3, the prefix is E083.
            string frame = "E0" + ((int) _fsdViewModel.DoValueConversion(_fsdViewModel.PropertyValue)).ToString("X1") + ((int) _cidViewModel.PropertyValue).ToString("X1");
            // Digits after the first four are kept, so "E080AB" with the CID changed to 3 becomes
            // "E083AB". A frame of four or fewer digits is replaced by the prefix alone.
            if (!string.IsNullOrEmpty(_sendFrameViewModel.Frame) && _sendFrameViewModel.Frame.Length > 4)
            {
                frame += _sendFrameViewModel.Frame.Substring(4);
            }
            // Setting Frame raises its change event, which is ignored because the flag is still
            // false.
            _sendFrameViewModel.Frame = frame;
            _recalculateRats = true;
            RaisePropertyChanged("Parameters");
        }

        /// <summary>
        /// Method thatextracts the CID and FSD value from the RATS Frame.
        /// </summary>
        public void RecalculateCidFsd()
        {
            _recalculateRats = false;
            try
            {
                if (_sendFrameViewModel.Frame != null)
                {
                    if (_sendFrameViewModel.Frame.Length > 2)
                    {
                        // The third digit is read as a hex number and cast to EMaxiFrameSize, and
                        // its display name is assigned because the combo is keyed by names. A
                        // three-digit frame updates only the FSD.
                        _fsdViewModel.PropertyValue = ((EMaxiFrameSize) Convert.ToInt32(_sendFrameViewModel.Frame[2].ToString(CultureInfo.InvariantCulture), 16)).GetDisplayName();
                    }
                    if (_sendFrameViewModel.Frame.Length > 3)
                    {
                        // The fourth digit becomes the CID. A non-hex digit makes Convert.ToInt32
                        // throw; the finally block still re-enables syncing, and the exception
                        // propagates.
                        _cidViewModel.PropertyValue = Convert.ToInt32(_sendFrameViewModel.Frame[3].ToString(CultureInfo.InvariantCulture), 16);
                    }
                }
            }
            finally
            {
                _recalculateRats = true;
            }
            RaisePropertyChanged("Parameters");
        }

        #region ParameterFocus

        public FrameworkElement View
        {
            get { return _view.Value; }
        }

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Copies the focused child's description before re-raising, so listeners reading
        /// CurrentParameterDescription see the child's text. Every sender must implement
        /// IParameterViewModel for the cast to succeed.
        /// </summary>
        private void OnParameterSelectedChanged(object sender, EventArgs e)
        {
            CurrentParameterDescription = ((IParameterViewModel) sender).CurrentParameterDescription;
            if (ParameterSelected != null)
            {
                ParameterSelected(this, EventArgs.Empty);
            }
        }

        public event EventHandler ParameterSelected;
        public string CurrentParameterDescription { get; private set; }

        #endregion ParameterFocus

        public void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
            {
                ParameterSelected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Detaches from all three children so they no longer call back into this instance; only
        /// the frame child is also cleaned up.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _cidViewModel.PropertyChanged -= CidViewModelOnPropertyChanged;
            _cidViewModel.ParameterSelected -= OnParameterSelectedChanged;
            _fsdViewModel.PropertyChanged -= FsdViewModelOnPropertyChanged;
            _fsdViewModel.ParameterSelected -= OnParameterSelectedChanged;
            _sendFrameViewModel.PropertyChanged -= SendFrameViewModelOnPropertyChanged;
            _sendFrameViewModel.ParameterSelected -= OnParameterSelectedChanged;
            _sendFrameViewModel.Cleanup();
        }
    }
}
