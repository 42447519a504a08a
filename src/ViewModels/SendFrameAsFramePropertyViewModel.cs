/*
 * Edits the frame of a send command as a hex string. Setting Frame writes through to the command's
 * HexFrame and derives the byte length, and FrameError flags text that is not hex. The CRC A and
 * CRC F commands either append a CRC computed over the frame bytes or remove one by cutting the
 * last four hex characters, and they record the state in the command's CurrentCRC. Button labels
 * and visibility follow the command type and CurrentCRC, and RefreshButtons renotifies them after
 * each change. Length and validation helpers are virtual so derived panels can change them.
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
    internal class SendFrameAsFramePropertyViewModel : ViewModelBase, IParameterViewModel, ICustomPropertyViewModel
    {
        private readonly CSendCommand _command;
        private string _error;
        protected string _frameLengthName;
        protected bool _showButtons;
        protected FrameworkElement _view;

        public event EventHandler ParameterSelected;

        /// <summary>
        /// Computes the CRC text that AddFrame appends.
        /// </summary>
        private readonly CCrc _crc = new CCrc();

        public SendFrameAsFramePropertyViewModel(CSendCommand command)
        {
            // Both commands can run only while the frame is not blank; CanAddCRC does not use its
            // type argument.
            AddCRCACommand = new RelayCommand(() => AddCRC(CRCType.A), () => CanAddCRC(CRCType.A));
            AddCRCFCommand = new RelayCommand(() => AddCRC(CRCType.F), () => CanAddCRC(CRCType.F));

            _command = command;
            _view = new SendFrameAsFrameProperty();
            _showButtons = true;
            // Defaults the label to a length in bytes, to match RecalculateFrameLength.
            _frameLengthName = "Length (Bytes)";
        }

        public string FrameLengthName
        {
            get { return _frameLengthName; }
        }

        public int FrameLength
        {
            get { return _command.Size; }
            set
            {
                _command.Size = value;
                RaisePropertyChanged("FrameLength");
                RaisePropertyChanged("NumberError");
            }
        }

        public string Frame
        {
            get { return _command.HexFrame; }
            set
            {
                _command.HexFrame = value;
                // The length comes from the value the command stored, for example "0A1B2C" gives
                // 3.
                FrameLength = RecalculateFrameLength(_command.HexFrame);
                RaisePropertyChanged("Frame");
                RaisePropertyChanged("FrameError");
            }
        }

        public RelayCommand AddCRCACommand { get; private set; }
        public RelayCommand AddCRCFCommand { get; private set; }

        public string CRCAButtonText
        {
            get 
            {
                // While any CRC is present, both buttons read "Remove CRC".
                return _command.CurrentCRC == CRCType.None ? "Add CRC A" : "Remove CRC";
            }
        }

        public string CRCFButtonText
        {
            get
            {
                return _command.CurrentCRC == CRCType.None ? "Add CRC F" : "Remove CRC";
            }
        }

        public Visibility CrcAVisibility
        {
            get
            {
                // CRC A applies to generic, type A and Mifare contactless commands; the button
                // shows only if it applies, no CRC F is present and buttons are enabled, so a
                // frame ending in CRC F hides it.
                var crcANeeded = ((_command.ScriptCommandType == EScriptCommandType.ScriptContactLessCommand) ||
                            (_command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeACommand) ||
                            (_command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeMifareCommand));
                var crcANotDone = _command.CurrentCRC == CRCType.None || _command.CurrentCRC == CRCType.A;

                return (!crcANeeded || !crcANotDone || !_showButtons) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility CrcFVisibility
        {
            get
            {
                // CRC F applies to generic and Felica contactless commands, and the button is
                // hidden while a CRC A is present.
                var crcFNeeded = ((_command.ScriptCommandType == EScriptCommandType.ScriptContactLessCommand) ||
                            (_command.ScriptCommandType == EScriptCommandType.ScriptContactLessTypeFelicaCommand));
                var crcFNotDone = _command.CurrentCRC == CRCType.None || _command.CurrentCRC == CRCType.F;

                return (!crcFNeeded || !crcFNotDone || !_showButtons) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string FrameError
        {
            get { return GetFrameError(Frame); }
        }

        public string Error
        {
            get { return _error; }
        }

        public string CurrentParameterDescription { get; private set; }

        public FrameworkElement View
        {
            get { return _view; }
        }

        public void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
                ParameterSelected(this, EventArgs.Empty);
        }


        /// <summary>
        /// A CMPException from the check is reported as not hex rather than passed on.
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

        protected virtual int RecalculateFrameLength(string frame)
        {
            // Two hex characters make one byte and integer division drops an odd last character,
            // so "ABC" gives 1; a null or blank frame gives 0.
            var newFrameLength = 0;
            if (!string.IsNullOrWhiteSpace(frame))
                newFrameLength = frame.Length / 2;

            return newFrameLength;
        }

        protected virtual string GetFrameError(string frame)
        {
            // An empty frame is not reported as an error.
            if (string.IsNullOrEmpty(frame))
                return null;

            if (IsHexString(frame))
                return null;

            return "Invalid Frame";
        }

        protected virtual string GetNumberError(string frame, int frameLength)
        {

            // Each hex digit holds 4 bits: for "AB", frameLength 5 to 8 passes, 9 exceeds 8 bits,
            // and 4 needs only one digit, so both 9 and 4 return the error.
            string result = null;
            if (frame != null)
                if (frameLength > frame.Length * 4 || Math.Ceiling(frameLength / 4.0) < frame.Length)
                    result = "Invalid Bits Number";

            return result;
        }

        private bool CanAddCRC(CRCType type)
        {
            return !string.IsNullOrWhiteSpace(Frame);
        }

        private void AddCRC(CRCType type)
        {
            try
            {
                // With no CRC present, the frame is converted to bytes and a CRC is appended; a
                // conversion failure throws CMPException, which leaves the frame unchanged.
                if (_command.CurrentCRC == CRCType.None)
                {
                    var bytes = CHexTools.ConvertHexStringToBytes(Frame);
                    AddFrame(type, bytes);
                }
                else
                {
                    // Removal cuts the last four hex characters, two bytes, whatever CRC type was
                    // added; Math.Max turns a frame shorter than that, such as "AB", into an empty
                    // string.
                    Frame = (Frame.Substring(0, Math.Max(0, Frame.Length - 4)));
                    _command.CurrentCRC = CRCType.None;
                }

            }
            catch (CMPException)
            {
                //Silently pass
            }
            // Runs even when an exception was swallowed, so labels and visibility always match
            // CurrentCRC.
            RefreshButtons();
        }

        private void AddFrame(CRCType crcType, byte[] dataBytes)
        {
            string crc;
            switch (crcType)
            {
                case CRCType.A:
                    crc = _crc.getCrcA(dataBytes);
                    break;
                case CRCType.B:
                    // Reached only by a caller passing type B; the two commands above pass A or F.
                    crc = _crc.getCrcB(dataBytes);
                    break;
                case CRCType.F:
                    crc = _crc.getCrcFelica(dataBytes);
                    break;
                default:
                    crc = "";
                    break;
            }
            // Goes through the Frame setter, so the length and error text are recomputed before
            // CurrentCRC changes.
            Frame += (crc);
            _command.CurrentCRC = crcType;

        }

        private void RefreshButtons()
        {
            // CanExecute, labels and visibility all depend on Frame or CurrentCRC, so each is
            // renotified after a CRC change.
            AddCRCACommand.RaiseCanExecuteChanged();
            AddCRCFCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged("CRCAButtonText");
            RaisePropertyChanged("CRCFButtonText");
            RaisePropertyChanged("CrcAVisibility");
            RaisePropertyChanged("CrcFVisibility");
        }
    }
}
