/*
 * Binds a property panel to a CRSwpSendUFrame command, reading and writing its Type, EC, WSI and
 * presence flags directly, so edits land on the command at once. The chosen type drives the enable
 * flags: only UWSI turns on the WSI and EC inputs. EC can be edited two ways, as a named choice
 * from EcList or as hex text, and picking a name rewrites the hex through ControlSelectedEc.
 * Getters fill in defaults for a blank type and a blank choice, and the WSI getter pulls the
 * stored window size into its 2 to 4 range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using GalaSoft.MvvmLight;
using MPModel.Conversions;
using LanraRa.ScriptCommand.RSWP.SWPSend;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.SmartCard.PLlc;

namespace LanraRa.ViewModels
{
    internal class SendUFramePropertyViewModel : ViewModelBase, IParameterViewModel
    {
        private readonly CRSwpSendUFrame _uFrameCommand;
        private readonly SendUFrameProperty _view;
        /// <summary>
        /// Type names offered in the panel; the first, U, is the default that a blank command type
        /// gets.
        /// </summary>
        private readonly IEnumerable<string> _typeList = new List<string>
                                                             {
                                                                 CLpdu.EType.U.ToString(),
                                                                 CLpdu.EType.UWSI.ToString()
                                                             };
        /// <summary>
        /// Maps each display name to its EC value; ControlSelectedEc casts the chosen value to a
        /// byte to set the command's EC.
        /// </summary>
        private readonly Dictionary<string, object> _ecValues = new Dictionary<string, object>
                                    {
                                        {"Not Supported", CReset.EEc.Ns},
                                        {"Supported", CReset.EEc.Ec}
                                    };
        /// <summary>
        /// Starts on the key whose value is the command's Ec byte, so opening the panel keeps a saved
        /// choice; a byte that no key holds starts as its hex text and is left as it is.
        /// </summary>
        private string _ecSelected;
        private bool _isWsiEnable;
        private bool _isEcEnable;


        public SendUFramePropertyViewModel(CRSwpSendUFrame uFrameCommand)
        {
            _view = new SendUFrameProperty();
            _uFrameCommand = uFrameCommand;
            // Ec formats the stored byte as two hex digits, so an unmatched byte 0x05 starts the
            // choice as "05".
            _ecSelected = _ecValues.FirstOrDefault(t => (byte)t.Value == _uFrameCommand.EC).Key ?? Ec;
        }
        public string Type
        {
            get
            {
                // A blank type is replaced by the first TypeList entry; ControlSelectedType then
                // reads Type again, which is no longer blank, so this branch is not re-entered.
                if (string.IsNullOrWhiteSpace(_uFrameCommand.Type))
                {
                    _uFrameCommand.Type = TypeList.First();
                    ControlSelectedType();
                }
                return _uFrameCommand.Type;
            }
            set
            {
                _uFrameCommand.Type = value;
                // Updates the enable flags before raising the change, so a switch to U disables
                // the WSI and EC inputs and a switch to UWSI enables them.
                ControlSelectedType();
                RaisePropertyChanged("Type");
            }
        }
        public string EcSelected
        {
            get
            {
                // With no choice yet, the first key is taken and written through to the command's
                // EC, so a fresh panel shows a matching name and hex value.
                if (string.IsNullOrWhiteSpace(_ecSelected))
                {
                    _ecSelected = _ecValues.First().Key;
                    ControlSelectedEc();
                }
                return _ecSelected;
            }
            set
            {
                _ecSelected = value;
               // Looks the new name up in _ecValues; a name that is not a key makes First throw
               // InvalidOperationException.
               ControlSelectedEc();
                RaisePropertyChanged("EcSelected");
            }
        }
        public string Ec
        {
            get
            {
                // Two upper-case hex digits, e.g. an EC of 10 reads as "0A".
                return _uFrameCommand.EC.ToString("X2");
            }
            set
            {
                // Raising "Ec" here is how ControlSelectedEc refreshes the hex field after a name
                // is chosen.
                _uFrameCommand.EC = CHexTools.HexToByte(value);
                RaisePropertyChanged("Ec");
            }
        }
        public int Wsi
        {
            get
            {
                // Clamps on read and writes the result back, e.g. a stored WSI of 0 becomes 2 and
                // 7 becomes 4; the setter stores any value unchecked until the next read.
                if (_uFrameCommand.WSI < MinWsi)
                {
                    _uFrameCommand.WSI = MinWsi;
                }
                else if (_uFrameCommand.WSI > MaxWsi)
                {
                    _uFrameCommand.WSI = MaxWsi;
                }
                return _uFrameCommand.WSI;
            }
            set
            {
                _uFrameCommand.WSI = value;
                RaisePropertyChanged("Wsi");
            }
        }
        /// <summary>
        /// ControlSelectedType sets this true when Type is UWSI and false otherwise.
        /// </summary>
        public bool IsWsiEnable
        {
            get
            {
                return _isWsiEnable;
            }
            set
            {
                _isWsiEnable = value;
                RaisePropertyChanged("IsWsiEnable");
            }
        }
        public bool IsEcEnable
        {
            get
            {
                return _isEcEnable;
            }
            set
            {
                _isEcEnable = value;
                RaisePropertyChanged("IsEcEnable");
            }
        }
        /// <summary>
        /// Maps straight onto the command's IsWsiExist flag; unlike the enable flags, it is left as
        /// it is when the type changes.
        /// </summary>
        public bool WsiChecked
        {
            get
            {
                return _uFrameCommand.IsWsiExist;
            }
            set
            {
                _uFrameCommand.IsWsiExist = value;
                RaisePropertyChanged("WsiChecked");
            }
        }
        public bool EcChecked
        {
            get
            {
                return _uFrameCommand.IsEcExist;
            }
            set
            {
                _uFrameCommand.IsEcExist = value;
                RaisePropertyChanged("EcChecked");
            }
        }
        public int MinWsi
        {
            get
            {
                return 2;
            }
        }
        public int MaxWsi
        {
            get
            {
                return 4;
            }
        }
        public int MaxDigit { get { return 2; } }

        #region Implementation of IParameterViewModel

        public void ElementTookFocus(string elementDescription)
        {
            // Stored before the event is raised, so handlers that read CurrentParameterDescription
            // see the element that just took focus.
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null)
            {
                ParameterSelected.Invoke(this, EventArgs.Empty);
            }
        }
        public string CurrentParameterDescription { get; private set; }
        public event EventHandler ParameterSelected;
        public FrameworkElement View
        {
            get
            {
                return _view;
            }
        }
        public string Error
        {
            get
            {
                // Always empty, so the panel reports no object-level error.
                return "";
            }
        }

        #endregion

        public IEnumerable<string> TypeList
        {
            get
            {
                return _typeList;
            }
        }
        public IEnumerable<string> EcList
        {
            get
            {
                return _ecValues.Keys;
            }
        }

        private void ControlSelectedEc()
        {
            // Turns the chosen value into hex text and stores it through the Ec setter, so the
            // command's EC and the bound hex field change together.
            Ec = CHexTools.ByteToHex((byte)_ecValues.First(t => t.Key.Equals(EcSelected)).Value);
        }

        private void ControlSelectedType()
        {
            // Compares by exact name text; any type other than UWSI, U included, disables both
            // inputs.
            if (!Type.Equals(CLpdu.EType.UWSI.ToString()))
            {
                IsWsiEnable = false;
                IsEcEnable = false;
                return;
            }
            IsWsiEnable = true;
            IsEcEnable = true;
        }

        #region Descriptions

        public string DescriptionLlcuFrameType
        {
            get { return "Select the Unnumbered Frame to send."; }
        }
        public string DescriptionLlcWsi
        {
            get { return "Window Size."; }
        }
        public string DescriptionLlcEc
        {
            get { return "Endpoint Capabilities."; }
        }

        #endregion
    }
}
