/*
 * Edits the exchange frames of a CSendCommand: the sent hex frame and its bit count, the expected
 * output frame and its bit count, and the status-word frame, all read and written straight through
 * to the command. Setting a frame recomputes its bit count and raises the matching error
 * properties, so validation in the view follows each edit. Three relay commands toggle a CRC A, B
 * or F on the sent frame. The command's CurrentCRC records which CRC is applied and drives each
 * button's label and visibility. Focus reports from the view are re-raised as ParameterSelected.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MPModel.Conversions;
using MPModel.Exceptions;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.SmartCard.P14443_3;

namespace LanraRa.ViewModels
{
    internal class ExchangePropertyViewModel : ViewModelBase, IParameterViewModel, ICustomPropertyViewModel
    {
        /// <summary>
        /// Holds the frames, sizes and applied CRC type that the properties below read and write
        /// directly.
        /// </summary>
        private readonly CSendCommand _command;
        private readonly CCrc _crc = new CCrc();
        private string _error;
        protected bool _frameLengthDisabled;
        protected string _frameLengthName;
        protected bool _outFrameLengthEnabled;
        protected string _outFrameLengthName;
        protected bool _showButtons;
        private readonly Lazy<FrameworkElement> _view;
        private bool _frameReceivedVisible;
        private bool _frameSentVisible;
        private bool _swReceivedVisible;
        /// <summary>
        /// Working value while a CRC is toggled; AddCRC copies it to the command at the end, and
        /// the button properties read the command's value, not this field.
        /// </summary>
        private CRCType _currentCRC = CRCType.None;

        public ExchangePropertyViewModel(CSendCommand command)
        {
            // Each button passes its own CRC type, but CanAddCRC ignores it, so all three enable
            // on the same condition: a non-blank sent frame.
            AddCRCACommand = new RelayCommand(() => AddCRC(CRCType.A), () => CanAddCRC(CRCType.A));
            AddCRCBCommand = new RelayCommand(() => AddCRC(CRCType.B), () => CanAddCRC(CRCType.B));
            AddCRCFCommand = new RelayCommand(() => AddCRC(CRCType.F), () => CanAddCRC(CRCType.F));
            _command = command;
            // The view is built only on the first read of View.
            _view = new Lazy<FrameworkElement>(() => new ExchangeCommandProperty());

            // Defaults: CRC buttons shown, and neither bit count editable; both bit count fields
            // are labelled as bit numbers.
            this._showButtons = true;
            this._frameLengthDisabled = true;
            _frameLengthName = "Bits Number";
            _outFrameLengthEnabled = false;
            _outFrameLengthName = "Bits Number";

            FrameReceivedVisible = true;
            FrameSentVisible = true;
            // Set through the field, so no change notification is raised, unlike the two
            // visibility flags above.
            _swReceivedVisible= false;
        }

        #region Properties
        public string FrameLengthName
        {
            get { return _frameLengthName; }
        }

        public bool FrameLengthDisabled
        {
            get { return _frameLengthDisabled; }
            set
            {
                _frameLengthDisabled = value;
                RaisePropertyChanged(() => FrameLengthDisabled);
            }
        }
        /// <summary>
        /// Writing the bit count also re-raises NumberError, because that check compares this count
        /// with the sent frame's digit count.
        /// </summary>
        public int FrameLength
        {
            get { return _command.Size; }
            set 
            { 
                _command.Size = value;
                RaisePropertyChanged(() => FrameLength);
                RaisePropertyChanged(() => NumberError);
            }
            
        }
        public string Frame
        {
            get { return _command.HexFrame; }
            set
            {
                _command.HexFrame = value;
                // The bit count is derived from the frame as stored on the command, so every frame
                // edit overwrites a hand-entered bit count. FrameLength's setter raises
                // NumberError before Frame and FrameError are raised below.
                FrameLength = RecalculateFrameLength(_command.HexFrame);
                RaisePropertyChanged(() => Frame);
                RaisePropertyChanged(() => FrameError);
            }
        }
        public string OutFrameLengthName
        {
            get { return _outFrameLengthName; }
        }
        public bool OutFrameLengthEnabled
        {
            get { return _outFrameLengthEnabled; }
            set
            {
                _outFrameLengthEnabled = value;
                RaisePropertyChanged(() => OutFrameLengthEnabled);
            }
        }
        public int OutFrameLength
        {
            get { return _command.OutSize; }
            set
            {
                _command.OutSize = value;
                RaisePropertyChanged(() => OutFrameLength);
                RaisePropertyChanged(() => OutNumberError);
            }

        }
        public string OutFrame
        {
            get { return _command.OutHexFrame; }
            set
            {
                _command.OutHexFrame = value;
                // As for the sent frame, the output bit count is reset from the stored output
                // frame before OutFrame and OutFrameError are notified.
                OutFrameLength = RecalculateFrameLength(_command.OutHexFrame);
                RaisePropertyChanged(() => OutFrame);
                RaisePropertyChanged(() => OutFrameError);
            }
        }
        /// <summary>
        /// Passed straight to the command, with no bit count or error recalculation.
        /// </summary>
        public string OutSwFrame
        {
            get { return _command.OutSwFrame; }
            set
            {
                _command.OutSwFrame = value;
                RaisePropertyChanged(() => OutSwFrame);
            }
        }
        public RelayCommand AddCRCACommand { get; private set; }
        public RelayCommand AddCRCBCommand { get; private set; }
        public RelayCommand AddCRCFCommand { get; private set; }
        /// <summary>
        /// While any CRC is applied, every CRC button reads Remove CRC, whichever type it was; the
        /// visibility properties then hide the buttons of the other types.
        /// </summary>
        public string CRCAButtonText
        {
            get { 
                if (_command.CurrentCRC == CRCType.None)
                {
                    return "Add CRC A"; 
                }
                return "Remove CRC";
            }
        }
        public string CRCBButtonText
        {
            get
            {
                if (_command.CurrentCRC == CRCType.None)
                {
                    // The CRC B label comes from the command rather than a fixed string.
                    return _command.AddCrcBButtonTextDisplayed;
                }
                return "Remove CRC";
            }
        }
        public string CRCFButtonText
        {
            get 
            {
                if (_command.CurrentCRC == CRCType.None)
                {
                    return "Add CRC F";
                }
                return "Remove CRC";
            }
        }
        public bool FrameReceivedVisible
        {
            get { return _frameReceivedVisible; }
            set
            {
               _frameReceivedVisible = value;
                RaisePropertyChanged(() => FrameReceivedVisible);
            }
        }

        public bool FrameSentVisible
        {
            get { return _frameSentVisible; }
            set
            {
                _frameSentVisible = value;
                RaisePropertyChanged(() => FrameSentVisible);
            }
        }

        public bool SwReceivedVisible
        {
            get { return _swReceivedVisible; }
            set
            {
                _swReceivedVisible = value;
                RaisePropertyChanged(() => SwReceivedVisible);
            }
        }

        /// <summary>
        /// Shown only when the command type accepts CRC A, no CRC or CRC A is applied, and buttons
        /// are enabled. A generic contactless command shows all three buttons while no CRC is
        /// applied; once CRC A is added, the B and F buttons collapse and this one shows Remove
        /// CRC.
        /// </summary>
        public Visibility CrcAVisibility
        {
            get
            {
                bool isValidCommandType = _command.ScriptCommandType == EScriptCommandType.ScriptContactLessCommand
                    || _command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeACommand
                    || _command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeMifareCommand;
                bool isValidCurrentCrc = _command.CurrentCRC == CRCType.None || _command.CurrentCRC == CRCType.A;
                if (!isValidCommandType || !isValidCurrentCrc || !_showButtons)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Same rule as CrcAVisibility, using the command types that accept CRC B.
        /// </summary>
        public Visibility CrcBVisibility
        {
            get
            {
                bool isValidCommandType = _command.ScriptCommandType == EScriptCommandType.ScriptContactLessCommand
                    || _command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeBCommand
                    || _command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeNfcTag1Command
                    || _command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeVicinityCommand;
                bool isValidCurrentCrc = _command.CurrentCRC == CRCType.None || _command.CurrentCRC == CRCType.B;
                if (!isValidCommandType || !isValidCurrentCrc || !_showButtons)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Same rule again for CRC F, allowed on generic contactless and Felica commands.
        /// </summary>
        public Visibility CrcFVisibility
        {
            get
            {
                bool isValidCommandType = _command.ScriptCommandType == EScriptCommandType.ScriptContactLessCommand
                    || _command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeFelicaCommand;
                bool isValidCurrentCrc = _command.CurrentCRC == CRCType.None || _command.CurrentCRC == CRCType.F;
                if (!isValidCommandType || !isValidCurrentCrc || !_showButtons)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        public string FrameError
        {
            get { return GetFrameError(Frame); }
        }
        public string OutFrameError
        {
            get { return GetFrameOutError(OutFrame); }
        }
        /// <summary>
        /// Compares the sent frame's digit count with its bit count; see GetNumberError.
        /// </summary>
        public string NumberError
        {
            get { return GetNumberError(Frame, FrameLength); }
        }
        public string OutNumberError
        {
            get { return GetNumberError(OutFrame, OutFrameLength); }
        }
        public string Error
        {
            get { return _error; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Turns a CMPException from the hex check into an invalid result instead of letting it
        /// reach the binding.
        /// </summary>
        protected bool IsHexString(string frame)
        {
            try
            {
                return CHexTools.IsHexString(frame);
            }
            catch (CMPException)
            {
                return false;
            }
        }
        /// <summary>
        /// Each hex digit holds four bits, so the count is four per character: "A1B2" gives 16.
        /// Null, empty or whitespace-only frames give 0. Every character is counted, spaces
        /// included.
        /// </summary>
        protected virtual int RecalculateFrameLength(string frame)
        {
            int frameLength = 0;
            if (!string.IsNullOrWhiteSpace(frame))
            {
                frameLength = frame.Length * 4;
            }
            return frameLength;
        }
        /// <summary>
        /// Empty frames are accepted here; NumberError then flags an empty frame that has a
        /// positive bit count.
        /// </summary>
        protected virtual string GetFrameError(string frame)
        {
            //first case : data field is null
            if (string.IsNullOrEmpty(frame)) return null;
            //second case : data field is valid
            if (IsHexString(frame)) return null;
            //third case : data field is invalid
            return "Invalid Frame";
        }
        /// <summary>
        /// Same rule as GetFrameError, applied to the output frame.
        /// </summary>
        protected virtual string GetFrameOutError(string frame)
        {
            //first case : data field is null
            if (string.IsNullOrEmpty(frame)) return null;
            //second case : data field is valid
            if (IsHexString(frame)) return null;
            //third case : data field is invalid
            return "Invalid Frame";
        }
        /// <summary>
        /// A bit count is valid when it fits in the digits and needs all of them, so n digits allow
        /// 4n-3 to 4n bits. With "ABC", 9 to 12 pass; 13 exceeds 12, and 8 rounds up to only 2
        /// digits. An empty frame flags any positive count, and a null frame is never flagged.
        /// </summary>
        protected virtual string GetNumberError(string frame, int frameLength)
        {
            string numberError = null;

            //checking if frame has been calculated
            if (frame != null)
            {
                //third case : number nof bits is invalid  
                //if number of bits is higher than frame length or number of bits is lower than the correspondant number of digits
                if (frameLength > frame.Length * 4 || Math.Ceiling(frameLength / 4.0) < frame.Length)
                {
                    numberError = "Invalid Bits Number";
                }
            }

            return numberError;
        }
        #endregion

        #region CRC

        /// <summary>
        /// Only the frame matters and the requested type is not checked, so removal is also offered
        /// whenever the frame is non-blank.
        /// </summary>
        private bool CanAddCRC(CRCType type)
        {
            return !string.IsNullOrWhiteSpace(Frame);
        }

        /// <summary>
        /// Toggles the CRC. With none applied, it appends a CRC of the requested type computed over
        /// the whole frame. With one applied, it tries to strip it and clears the type. The
        /// command's CurrentCRC is written last, so a CMPException caught here leaves it unchanged,
        /// while the buttons are refreshed in every case.
        /// </summary>
        private void AddCRC(CRCType type)
        {
            try
            {
                if (_command.CurrentCRC == CRCType.None)
                {
                    // The CRC covers every byte currently in the frame.
                    byte[] dataBytes = CHexTools.ConvertHexStringToBytes(Frame);
                    AddFrame(type, dataBytes);
                }
                else
                {
                    // Removal takes the CRC to be the last four hex digits (two bytes) and needs
                    // at least four bytes in all. For "AABB" followed by a CRC, the CRC of bytes
                    // AA BB is recomputed from the first four digits and passed to RemoveFrame for
                    // comparison.
                    if (Frame.Length >= 8)
                    {
                        byte[] dataBytes = CHexTools.ConvertHexStringToBytes(Frame.Substring(0, Frame.Length - 4));
                        RemoveFrame(_command.CurrentCRC, dataBytes);
                    }
                    // Cleared even when the frame was too short or the CRC was not found, so the
                    // type is dropped without altering the frame. This also replaces the value
                    // RemoveFrame just set.
                    _currentCRC = CRCType.None;
                }
                _command.CurrentCRC = _currentCRC;
            }
            catch (CMPException)
            {

            }

            RefreshButtons();
        }

        /// <summary>
        /// Appends the CRC string through the Frame setter, which recomputes the bit count and
        /// error state. An unknown type appends nothing but is still recorded as applied.
        /// </summary>
        private void AddFrame(CRCType crcType, byte[] dataBytes)
        {
            string crc;
            switch (crcType)
            {
                case CRCType.A:
                    crc = _crc.getCrcA(dataBytes);
                    break;
                case CRCType.B:
                    crc = _crc.getCrcB(dataBytes);
                    break;
                case CRCType.F:
                    crc = _crc.getCrcFelica(dataBytes);
                    break;
                default:
                    crc = "";
                    break;
            }

            Frame += crc;
            _currentCRC = crcType;
        }

        private void RemoveFrame(CRCType crcType, byte[] dataBytes)
        {
            string crc;
            switch (crcType)
            {
                case CRCType.A:
                    crc = _crc.getCrcA(dataBytes);
                    break;
                case CRCType.B:
                    crc = _crc.getCrcB(dataBytes);
                    break;
                case CRCType.F:
                    crc = _crc.getCrcFelica(dataBytes);
                    break;
                default:
                    crc = "";
                    break;
            }
            // The last four digits are cut only when the recomputed CRC string appears in the
            // frame. An unknown type yields an empty string and leaves the frame alone.
            if (crc != "" && Frame.Contains(crc))
            {
                Frame = Frame.Substring(0, Frame.Length - 4);
            }

            _currentCRC = crcType;
        }

        /// <summary>
        /// Labels, visibility and enabled state are all derived from CurrentCRC and the frame, and
        /// raise no notification of their own, so they are re-evaluated here after each toggle.
        /// </summary>
        private void RefreshButtons()
        {
            AddCRCACommand.RaiseCanExecuteChanged();
            AddCRCBCommand.RaiseCanExecuteChanged();
            AddCRCFCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => CRCAButtonText);
            RaisePropertyChanged(() => CRCBButtonText);
            RaisePropertyChanged(() => CRCFButtonText);
            RaisePropertyChanged(() => CrcAVisibility);
            RaisePropertyChanged(() => CrcBVisibility);
            RaisePropertyChanged(() => CrcFVisibility);
        }

        #endregion

        #region ParameterFocus
        public event EventHandler ParameterSelected;
        public string CurrentParameterDescription { get; private set; }
        public FrameworkElement View
        {
            get { return _view.Value; }
        }

        #endregion
        /// <summary>
        /// Records the field the view reports as focused, then raises ParameterSelected so
        /// listeners can read CurrentParameterDescription.
        /// </summary>
        public void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
            {
                ParameterSelected(this, EventArgs.Empty);
            }
        }
    }
}
