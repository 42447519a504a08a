/*
 * Exposes the fields of an ICommonHcp object for editing in an HCPProperty view. Each editable
 * property reads and writes straight through to _hcp, and every setter ends in UpdateAllFields.
 * That method re-raises change notifications for all nine bound properties, so the view re-reads
 * every one of them from _hcp after any edit. The library choice list is built once from the
 * CHcpLibrary names plus a trailing "Custom" entry, and the type list comes from the names of the
 * EType enum. ElementTookFocus records a description and raises ParameterSelected so that a
 * listener can show it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using LanraRa.Libraries.HcpLibrary;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    public class HcpPropertyViewModel : ViewModelBase, IParameterViewModel
    {
        private readonly ICommonHcp _hcp;
        private readonly HCPProperty _view;
        /// <summary>
        /// Enum member names, computed once per instance.
        /// </summary>
        private readonly IEnumerable<string> _types = Enum.GetNames(typeof(MPSDK.SmartCard.PHcp.CHcp.EType));
        private readonly IEnumerable<string> _hcpList;
        private readonly CHcpLibrary _library;
        private bool _entireFrameEnable;

        public HcpPropertyViewModel(ICommonHcp hcp, CHcpLibrary library, bool entireFrameEnable)
        {
            _view = new HCPProperty();
            _hcp = hcp;
            _library = library;
            // A snapshot of library names taken at construction, so later library changes don't
            // reach this list; "Custom" is always last.
            _hcpList = new List<string>(_library.HcpList.Select(item => item.Name)) { "Custom" };
            // Goes through the setter, so construction already raises the full set of
            // notifications.
            EntireFrameEnable = entireFrameEnable;
        }

        public IEnumerable<string> HcpList
        {
            get { return _hcpList; }
        }

        public string SelectedHcp
        {
            get
            {
                // A null or empty library name is shown as "Custom"; selecting "Custom" stores
                // that literal string in HcpLibrary.
                return !string.IsNullOrEmpty(_hcp.HcpLibrary)
                    ? _hcp.HcpLibrary
                    : "Custom";
            }
            set
            {
                _hcp.HcpLibrary = value;

                UpdateAllFields();
            }
        }

        public bool EntireFrameEnable
        {
            get { return _entireFrameEnable; }
            set
            {
                _entireFrameEnable = value;
                UpdateAllFields();
            }
        }

        public string Frame
        {
            get { return _hcp.Frame; }
            set
            {
                _hcp.Frame = value;
                UpdateAllFields();
            }
        }

        public int CB
        {
            get { return _hcp.CB; }
            set
            {
                _hcp.CB = value;
                UpdateAllFields();
            }
        }

        public string pID
        {
            get { return _hcp.PID; }
            set
            {
                _hcp.PID = value;
                UpdateAllFields();
            }
        }

        public IEnumerable<string> Types
        {
            get { return _types; }
        }

        public string SelectedType
        {
            get { return _hcp.Type; }
            set
            {
                _hcp.Type = value;
                UpdateAllFields();
            }
        }

        public string Instruction
        {
            get { return _hcp.Ins; }
            set
            {
                _hcp.Ins = value;
                UpdateAllFields();
            }
        }

        /// <summary>
        /// Message is in the UpdateAllFields list, so this setter raises both Message and
        /// MessageSize.
        /// </summary>
        public string Message
        {
            get { return _hcp.HexMsg; }
            set
            {
                _hcp.HexMsg = value;
                UpdateAllFields();
            }
        }

        /// <summary>
        /// Read-only; the view sees a new size only when some setter runs UpdateAllFields.
        /// </summary>
        public string MessageSize
        {
            get
            {
                // The singular is used for sizes of 1 or less: 0 gives "0 Byte", 1 gives "1 Byte",
                // and 2 gives "2 Bytes".
                return _hcp.HexMsgSize > 1
                    ? string.Format("{0} Bytes", _hcp.HexMsgSize)
                    : string.Format("{0} Byte", _hcp.HexMsgSize);
            }
        }

        /// <summary>
        /// Raises every name without comparing values, whichever setter called it, so assigning an
        /// unchanged value still notifies. The names must match the property names exactly,
        /// including the lowercase "pID".
        /// </summary>
        private void UpdateAllFields()
        {
            RaisePropertyChanged("EntireFrameEnable");
            RaisePropertyChanged("SelectedHcp");
            RaisePropertyChanged("Frame");
            RaisePropertyChanged("CB");
            RaisePropertyChanged("pID");
            RaisePropertyChanged("SelectedType");
            RaisePropertyChanged("Instruction");
            RaisePropertyChanged("Message");
            RaisePropertyChanged("MessageSize");
        }

        /// <summary>
        /// This property and the ones below are fixed help texts for the view; none of them depends
        /// on _hcp state.
        /// </summary>
        public string DescriptionLlcHcpChainingBit
        {
            get
            {
                return "The chaining bit is equal to 1 except when message fragmentation is used. " +
                       "Message fragmentation is used when the size of the message is larger than supported by the underlying data link layer.";
            }
        }

        public string DescriptionLlcHcpPipeIdentifier
        {
            get
            {
                return
                    "Pipe identifier. A pipe is a logical communication channel between two gates. There are two types of pipes : static pipes" +
                    " that are always available and dynamic pipe that can be created and deleted.";
            }
        }

        public string DescriptionLlcHcpInstruction
        {
            get
            {
                return
                    "Identify the type of instruction. There are 3 type of instructions : command, events, response " +
                    "or RFU. An event is defined within the scope of the gate that accepts the events. A command is defined within the scope of the gate that accepts the command. A response is defined within the scope of its associated command.";
            }
        }

        public string DescriptionLlcHcpInstructionIdentifier
        {
            get { return "Instruction identifier"; }
        }

        public string DescriptionLlcHcpMessageReceive
        {
            get { return "Message received from the smartcard. Expressed in hex."; }
        }

        public string DescriptionLlcHcpFrameReceive
        {
            get { return "Frame received from the smartcard."; }
        }

        public string DescriptionLlcHcpHcpList
        {
            get
            {
                return
                    "List of the HCI containing in the current HCI library. See the property Library filename to edit the library or choose another.";
            }
        }

        public string DescriptionLlcHcpMessageLengthReceive
        {
            get { return "Length of the message received from the smartcard."; }
        }

        #region IParameterViewModel Members

        public event EventHandler ParameterSelected;

        public void ElementTookFocus(string elementDescription)
        {
            // The description is stored before the event fires so handlers read the new text.
            CurrentParameterDescription = elementDescription;
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave it null.
            var handler = ParameterSelected;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion

        #region IGeneralPropertyViewModel Members

        /// <summary>
        /// Returns the single view instance created in the constructor.
        /// </summary>
        public System.Windows.FrameworkElement View
        {
            get { return _view; }
        }

        #endregion

        #region IValidatable

        /// <summary>
        /// Always empty, so this model reports no validation error.
        /// </summary>
        public string Error
        {
            get { return ""; }
        }

        #endregion

        #region IParameterViewModel members

        /// <summary>
        /// Written only by ElementTookFocus.
        /// </summary>
        public string CurrentParameterDescription { get; private set; }

        #endregion
    }
}
