/*
 * Edits one command APDU through hex text fields for the whole frame, the class, instruction and
 * parameter bytes and the data, plus Le, the Lc and Le presence flags and the expected response.
 * Each field keeps its own text, so incomplete input such as an odd number of hex digits stays on
 * screen without touching the model. Most setters, once a value is complete, write it to the
 * wrapped command, rebuild the frame text from the command and call UpdateAllFields to notify
 * every bound field. A full frame edit goes the other way and splits the frame back into the field
 * texts.
 */
using LanraRa.Utils;
using System;
using System.Linq;
using System.Windows;
using MPModel.Conversions;
using LanraRa.Views;
using LanraRa.EventsArgs;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels.Interfaces;
using GalaSoft.MvvmLight;

namespace LanraRa.ViewModels
{
    public class ApduViewModel : ViewModelBase, IParameterViewModel, IGeneralPropertyViewModel
    {
        private readonly ICommonApdu _apdu;
        /// <summary>
        /// Hex text of the whole frame as last typed or rebuilt; it can differ from the command
        /// when the typed text has odd length or failed to parse.
        /// </summary>
        private string _frame;
        private readonly ApduProperty _view;
        private string _currentParameterDescription;
        /// <summary>
        /// Hex text of the command data; null when the command has no data.
        /// </summary>
        private string _dataIn;
        private bool _extendedLcLe;
        private string _cla;
        private string _ins;
        private string _p1;
        private string _p2;

        /// <summary>
        /// Raised on each set of CurrentParameterDescription, even when the text is unchanged.
        /// </summary>
        public event EventHandler<DescriptionChangedEventArgs> DescriptionChanged;

        public FrameworkElement View { get { return _view; } }

        /// <summary>
        /// Always empty, so no error text is reported for any field.
        /// </summary>
        public string Error { get { return ""; } }

        public event EventHandler ParameterSelected;

        public string CurrentParameterDescription
        {
            get
            {
                return _currentParameterDescription;
            }
            private set
            {
                _currentParameterDescription = value;
                if (DescriptionChanged != null)
                {
                    DescriptionChanged(this, new DescriptionChangedEventArgs(_currentParameterDescription));
                }

            }
        }

        public ApduViewModel(ICommonApdu apdu)
        {
            _view = new ApduProperty();
            _apdu = apdu;
            // Field texts are filled from the command without raising notifications.
            _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
            _cla = CHexTools.ByteToHex(_apdu.Apdu.Cla);
            _ins = CHexTools.ByteToHex(_apdu.Apdu.Ins);
            _p1 = CHexTools.ByteToHex(_apdu.Apdu.P1);
            _p2 = CHexTools.ByteToHex(_apdu.Apdu.P2);
            // _dataIn stays null when the command carries no data.
            if (_apdu.Apdu.Command != null)
            {
                _dataIn = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Command);
            }
        }

        public bool ForceExtendedLcLe
        {
            get
            {
                return _apdu.Apdu.ForceExtended;
            }
            set
            {
                if (_apdu.Apdu.ForceExtended == value)
                {
                    return;
                }
                // Switching between short and extended encoding changes the frame bytes, so both
                // the frame and data texts are rebuilt from the command.
                _apdu.Apdu.ForceExtended = value;
                _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                if (_apdu.Apdu.Command != null)
                {
                    _dataIn = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Command);
                }
                else
                {
                    _dataIn = null;
                }
                UpdateAllFields();
            }
        }

        public string Frame
        {
            get
            {
                return _frame;
            }
            set
            {
                if (value != _frame)
                {
                    _frame = value;
                    // Only an even digit count is parsed, e.g. 00A40400 becomes four bytes.
                    // 00A4040 is kept as text and only the Frame notification is raised, so the
                    // other fields keep showing the last valid command.
                    if ((value.Length % 2) == 0)
                    {
                        UpdateFrame(value);
                        UpdateAllFields();
                    }
                    else
                    {
                        RaisePropertyChanged("Frame");
                    }
                }
            }
        }

        public string Cla
        {
            get
            {
                return _cla;
            }
            set
            {
                // Anything but exactly two characters is ignored; neither the text nor the command
                // changes.
                if (string.IsNullOrEmpty(value) || value.Length != 2)
                {
                    return;
                }

                _cla = value;
                byte cla = CHexTools.HexToByte(value);
                // When the parsed byte equals the current one, e.g. typing 0a over 0A, only the
                // text is stored and no notification is raised.
                if (cla != _apdu.Apdu.Cla)
                {
                    _apdu.Apdu.Cla = cla;
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                    UpdateAllFields();
                }

            }
        }

        public string INS
        {
            get
            {
                return _ins;
            }
            set
            {
                // Same rules as Cla: anything but two characters is ignored, and a byte equal to
                // the current one only replaces the text.
                if (string.IsNullOrEmpty(value) || value.Length != 2)
                {
                    return;
                }
                _ins = value;
                byte ins = CHexTools.HexToByte(value);
                if (ins != _apdu.Apdu.Ins)
                {
                    _apdu.Apdu.Ins = ins;
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                    UpdateAllFields();
                }
            }
        }

        public string P1
        {
            get
            {
                return _p1;
            }
            set
            {
                // Same rules as Cla: anything but two characters is ignored, and a byte equal to
                // the current one only replaces the text.
                if (string.IsNullOrEmpty(value) || value.Length != 2)
                {
                    return;
                }
                _p1 = value;
                byte p1 = CHexTools.HexToByte(value);
                if (p1 != _apdu.Apdu.P1)
                {
                    _apdu.Apdu.P1 = p1;
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                    UpdateAllFields();
                }
            }
        }

        public string P2
        {
            get
            {
                return _p2;
            }
            set
            {
                // Same rules as Cla: anything but two characters is ignored, and a byte equal to
                // the current one only replaces the text.
                if (string.IsNullOrEmpty(value) || value.Length != 2)
                {
                    return;
                }
                _p2 = value;
                byte p2 = CHexTools.HexToByte(value);
                if (p2 != _apdu.Apdu.P2)
                {
                    _apdu.Apdu.P2 = p2;
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                    UpdateAllFields();
                }
            }
        }

        public int Lc
        {
            get
            {
                // Read-only, reflecting the wrapped command's own Lc.
                return _apdu.Lc;
            }
        }

        public bool HasLc
        {
            get
            {
                return !_apdu.NoLc;
            }
            set
            {
                // The frame text is not rebuilt here; only the notifications are raised.
                _apdu.NoLc = !value;
                UpdateAllFields();
            }
        }

        public string DataIn
        {
            get
            {
                return _dataIn;
            }
            set
            {
                if (_dataIn != value)
                {
                    _dataIn = value;
                    // Odd-length data is kept as text only. Even-length data is converted and
                    // written only when it differs byte by byte from the current command, so
                    // retyping the same bytes in another letter case stores the text but leaves
                    // the frame untouched.
                    if ((value.Length % 2) == 0)
                    {
                        byte[] dataIn = CHexTools.ConvertHexStringToBytes(value);
                        if (_apdu.Apdu.Command == null || !_apdu.Apdu.Command.SequenceEqual(dataIn))
                        {
                            _apdu.Apdu.Command = dataIn;
                            _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                            UpdateAllFields();
                        }
                    }
                    else
                    {
                        RaisePropertyChanged("DataIn");
                    }
                }
            }
        }

        public int Le
        {
            // Le is shown as the command's expected response length Ne.
            get { return _apdu.Apdu.Ne; }
            set
            {
                if (value != _apdu.Apdu.Ne)
                {
                    _apdu.Apdu.Ne = value;
                    _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
                    UpdateAllFields();
                }
            }
        }

        public bool HasLe
        {
            get { return !_apdu.NoLe; }
            set
            {
                // Acts only when the requested state differs from the current one, since HasLe is
                // the inverse of NoLe.
                if (value == _apdu.NoLe)
                {
                    _apdu.NoLe = !value;
                    UpdateAllFields();
                }
            }
        }

        public string ExpectedStatusWord
        {
            get { return _apdu.SW; }
            set
            {
                // Only even-length text is stored, e.g. 9000; this value is not part of the frame,
                // so only its own notification is raised.
                if (_apdu.SW != value && (value.Length % 2) == 0)
                {
                    _apdu.SW = value;
                    RaisePropertyChanged("ExpectedStatusWord");
                }
            }
        }

        public string ExpectedAnswer
        {
            get { return _apdu.HexDataOut; }
            set
            {
                // Same even-length rule as the status word; the expected answer is not part of the
                // frame either.
                if (_apdu.HexDataOut != value && (value.Length % 2) == 0)
                {
                    _apdu.HexDataOut = value;
                    RaisePropertyChanged("ExpectedAnswer");
                }
            }
        }

        private void UpdateFrame(string value)
        {
            try
            {
                // Setting the frame on the command decodes it into class, instruction, parameters
                // and data, which are then read back into the field texts.
                _apdu.Apdu.Frame = CHexTools.ConvertHexStringToBytes(value);
                if (_apdu.Apdu.Command != null)
                {
                    _dataIn = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Command);
                }
                else
                {
                    _dataIn = null;
                }
                _cla = _apdu.Apdu.Cla.ToString("X2");
                _ins = _apdu.Apdu.Ins.ToString("X2");
                _p1 = _apdu.Apdu.P1.ToString("X2");
                _p2 = _apdu.Apdu.P2.ToString("X2");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Notifies every bound field, because a change to any one of them can change the frame and
        /// the others.
        /// </summary>
        private void UpdateAllFields()
        {
            RaisePropertyChanged("Frame");
            RaisePropertyChanged("Cla");
            RaisePropertyChanged("INS");
            RaisePropertyChanged("P1");
            RaisePropertyChanged("P2");
            RaisePropertyChanged("Lc");
            RaisePropertyChanged("HasLc");
            RaisePropertyChanged("DataIn");
            RaisePropertyChanged("Le");
            RaisePropertyChanged("ExpectedAnswer");
            RaisePropertyChanged("ExpectedStatusWord");
            RaisePropertyChanged("ForceExtendedLcLe");
        }

        public void SetApdu(MPSDK.SmartCard.P7816_4.CCApdu apduCommand)
        {
            // Replaces the command object; the frame, data, Cla, INS, P1 and P2 texts are rebuilt
            // from it.
            _apdu.Apdu = apduCommand;
            _frame = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Frame);
            _cla = CHexTools.ByteToHex(_apdu.Apdu.Cla);
            _ins = CHexTools.ByteToHex(_apdu.Apdu.Ins);
            _p1 = CHexTools.ByteToHex(_apdu.Apdu.P1);
            _p2 = CHexTools.ByteToHex(_apdu.Apdu.P2);
            if (_apdu.Apdu.Command != null)
            {
                _dataIn = CHexTools.ConvertBytesToHexString(_apdu.Apdu.Command);
            }
            else
            {
                _dataIn = null;
            }
            UpdateAllFields();
        }

        public void SetProtocol(string name)
        {
            // Only the name is stored; no notification is raised.
            _apdu.ProtocolName = name;
        }

        public void ElementTookFocus(string elementDescription)
        {
            // The description is set first, raising DescriptionChanged, and then ParameterSelected
            // tells listeners that a field got focus.
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
            {
                ParameterSelected(this, EventArgs.Empty);
            }
        }
    }
}
