/*
 * Lets a UI edit a 14443 Type B ATTRIB command either as one hex string or as separate fields,
 * with both views kept on the same Attrib object of the wrapped command. A field setter writes
 * into Attrib and then announces an AttribString change. Setting AttribString parses the hex back
 * into Attrib and announces a change for every field. The _update flag keeps these two paths from
 * triggering each other. Enum fields are shown by display name through lookup tables built from
 * every enum member, and Error, HigherLayerInfError and ElementTookFocus give validation text and
 * focus notification to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using MPModel.Conversions;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.R14443.TypeB;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPSDK.SmartCard.P14443_3;
using MPSDK.SmartCard.P14443_3.TypeB;

namespace LanraRa.ViewModels
{
    internal class AttribPropertyViewModel : ViewModelBase, IParameterViewModel, IGeneralPropertyViewModel
    {
        /// <summary>
        /// Each table maps a display name to its enum member, built once per instance from all
        /// members of the enum; if two members share a display name, ToDictionary throws
        /// ArgumentException and the constructor fails.
        /// </summary>
        private readonly Dictionary<string, CParam2.EBitRate> _possibleBitRatesValues = (typeof(CParam2.EBitRate)).GetEnumValues().Cast<CParam2.EBitRate>().ToDictionary(t => t.GetDisplayName(), t => t);
        private readonly Dictionary<string, ECid> _possibleCidValues = (typeof(ECid)).GetEnumValues().Cast<ECid>().ToDictionary(t => t.GetDisplayName(), t => t);
        private readonly Dictionary<string, EMaxiFrameSize> _possibleMaxFrameSizeValues = (typeof(EMaxiFrameSize)).GetEnumValues().Cast<EMaxiFrameSize>().ToDictionary(t => t.GetDisplayName(), t => t);
        private readonly Dictionary<string, CParam1.ETR0Code> _possibleTr0Values = (typeof(CParam1.ETR0Code)).GetEnumValues().Cast<CParam1.ETR0Code>().ToDictionary(t => t.GetDisplayName(), t => t);
        private readonly Dictionary<string, CParam1.ETR1Code> _possibleTr1Values = (typeof(CParam1.ETR1Code)).GetEnumValues().Cast<CParam1.ETR1Code>().ToDictionary(t => t.GetDisplayName(), t => t);
        private readonly CR14443_B_Attrib _attribCommand;
        /// <summary>
        /// Last display names returned by the matching getters; a getter keeps returning its stored
        /// name while the command holds a value that has no entry in its table.
        /// </summary>
        private string _oldBitRatePcdToPicc = string.Empty;
        private string _oldBitRatePiccToPcd = string.Empty;
        private string _oldCid = string.Empty;
        private string _oldMaxiFrameSize = string.Empty;
        private string _oldTr0 = string.Empty;
        private string _oldTr1 = string.Empty;
        /// <summary>
        /// Re-entrancy guard shared by UpdateAttribFields and UpdateAttribString; it is false only
        /// while one of them is raising notifications, so a nested call returns at once.
        /// </summary>
        private bool _update = true;

        public AttribPropertyViewModel(CR14443_B_Attrib cR14443BAttribCommand)
        {
            _attribCommand = cR14443BAttribCommand;
            // Param1, Param2 and PUPI are filled with zero defaults (one 0x00 byte each for the
            // params, four zero bytes for PUPI) so the property getters below never dereference
            // null.
            if (_attribCommand.Attrib.Param1 == null)
                _attribCommand.Attrib.Param1 = new CParam1(0X00);
            if (_attribCommand.Attrib.Param2 == null)
                _attribCommand.Attrib.Param2 = new CParam2(0X00);
            if (_attribCommand.Attrib.GetPUPI() == null)
                _attribCommand.Attrib.SetPUPI(new byte[4]);

            // Seeds each fallback name with the first key of its table; FirstOrDefault yields null
            // if an enum has no members.
            _oldTr0 = _possibleTr0Values.Keys.FirstOrDefault();
            _oldTr1 = _possibleTr1Values.Keys.FirstOrDefault();
            _oldBitRatePiccToPcd = _possibleBitRatesValues.Keys.FirstOrDefault();
            _oldBitRatePcdToPicc = _possibleBitRatesValues.Keys.FirstOrDefault();
            _oldMaxiFrameSize = _possibleMaxFrameSizeValues.Keys.FirstOrDefault();
            _oldCid = _possibleCidValues.Keys.FirstOrDefault();
        }

        #region Properties

        public int AttribLength
        {
            // Two hex characters per byte, so an 18-character string gives 9; integer division
            // drops a trailing odd character.
            get { return AttribString.Length/2; }
        }

        public string AttribString
        {
            // Serialized fresh from Attrib on every read, so it always reflects the field setters'
            // latest writes.
            get { return _attribCommand.Attrib.GetBytesWithoutCrc().ConvertBytesToHexString(); }
            set
            {
                // The change is raised even when UpdateAttribFields rejects the text, so the
                // getter then reports the unchanged command.
                UpdateAttribFields(value);
                RaisePropertyChanged("AttribString");
            }
        }

        public string MinimumTr0
        {
            get
            {
                // Reverse lookup by linear scan over the table; if the command's code is not in
                // the table, the previous name is kept rather than returning nothing.
                if (_possibleTr0Values.Values.Contains(_attribCommand.Attrib.Param1.MiniTr0Code))
                    _oldTr0 = _possibleTr0Values.First(t => t.Value.Equals(_attribCommand.Attrib.Param1.MiniTr0Code)).Key;
                return _oldTr0;
            }
            set
            {
                // The indexer throws KeyNotFoundException for a name that is not a key, including
                // null.
                _attribCommand.Attrib.Param1.MiniTr0Code = _possibleTr0Values[value];
                UpdateAttribString();
                RaisePropertyChanged("MinimumTr0");
            }
        }

        public string MinimumTr1
        {
            get
            {
                if (_possibleTr1Values.Values.Contains(_attribCommand.Attrib.Param1.MiniTr1Code))
                    _oldTr1 = _possibleTr1Values.First(t => t.Value.Equals(_attribCommand.Attrib.Param1.MiniTr1Code)).Key;
                return _oldTr1;
            }
            set
            {
                _attribCommand.Attrib.Param1.MiniTr1Code = _possibleTr1Values[value];
                UpdateAttribString();
                RaisePropertyChanged("MinimumTr1");
            }
        }

        public bool SofRequired
        {
            // Boolean flags need no lookup table and pass straight through to Param1.
            get { return _attribCommand.Attrib.Param1.SOFRequired; }
            set
            {
                _attribCommand.Attrib.Param1.SOFRequired = value;
                UpdateAttribString();
                RaisePropertyChanged("SofRequired");
            }
        }

        public bool EofRequired
        {
            get { return _attribCommand.Attrib.Param1.EOFRequired; }
            set
            {
                _attribCommand.Attrib.Param1.EOFRequired = value;
                UpdateAttribString();
                RaisePropertyChanged("EofRequired");
            }
        }

        public string BitRatePcdToPicc
        {
            get
            {
                // Both bit-rate directions share one table, so they offer the same set of names.
                if (_possibleBitRatesValues.Values.Contains(_attribCommand.Attrib.Param2.BitRatePcdToPicc))
                    _oldBitRatePcdToPicc = _possibleBitRatesValues.First(t => t.Value.Equals(_attribCommand.Attrib.Param2.BitRatePcdToPicc)).Key;
                return _oldBitRatePcdToPicc;
            }
            set
            {
                _attribCommand.Attrib.Param2.BitRatePcdToPicc = _possibleBitRatesValues[value];
                UpdateAttribString();
                RaisePropertyChanged("BitRatePcdToPicc");
            }
        }

        public string BitRatePiccToPcd
        {
            get
            {
                if (_possibleBitRatesValues.Values.Contains(_attribCommand.Attrib.Param2.BitRatePiccToPcd))
                    _oldBitRatePiccToPcd = _possibleBitRatesValues.First(t => t.Value.Equals(_attribCommand.Attrib.Param2.BitRatePiccToPcd)).Key;
                return _oldBitRatePiccToPcd;
            }
            set
            {
                _attribCommand.Attrib.Param2.BitRatePiccToPcd = _possibleBitRatesValues[value];
                UpdateAttribString();
                RaisePropertyChanged("BitRatePiccToPcd");
            }
        }

        public string MaxiFrameSize
        {
            get
            {
                // Same fallback scheme as the other enum getters, reading MaxFrameSize from
                // Param2.
                if (_possibleMaxFrameSizeValues.Values.Contains(_attribCommand.Attrib.Param2.MaxFrameSize))
                    _oldMaxiFrameSize = _possibleMaxFrameSizeValues.First(t => t.Value.Equals(_attribCommand.Attrib.Param2.MaxFrameSize)).Key;
                return _oldMaxiFrameSize;
            }
            set
            {
                _attribCommand.Attrib.Param2.MaxFrameSize = _possibleMaxFrameSizeValues[value];
                UpdateAttribString();
                RaisePropertyChanged("MaxiFrameSize");
            }
        }

        public string Cid
        {
            get
            {
                // CID lives directly on Attrib rather than in Param1 or Param2.
                if (_possibleCidValues.Values.Contains(_attribCommand.Attrib.CID))
                    _oldCid = _possibleCidValues.First(t => t.Value.Equals(_attribCommand.Attrib.CID)).Key;
                return _oldCid;
            }
            set
            {
                _attribCommand.Attrib.CID = _possibleCidValues[value];
                UpdateAttribString();
                RaisePropertyChanged("Cid");
            }
        }

        public string HigherLayerInf
        {
            // Read back from Attrib as hex, so the text shown is whatever Attrib holds after the
            // last write.
            get { return _attribCommand.Attrib.GetHigherLayer().ConvertBytesToHexString(); }
            set
            {
                // The text is converted to bytes before any validity check; HigherLayerInfError
                // reports bad hex separately.
                _attribCommand.Attrib.SetHigherLayer(value.ConvertHexStringToBytes());
                UpdateAttribString();
                RaisePropertyChanged("HigherLayerInf");
            }
        }

        public IEnumerable<string> PossibleTr0Values
        {
            // Returns a copied list, while the other Possible* getters hand out the live Keys
            // collection of their table.
            get { return _possibleTr0Values.Keys.ToList(); }
        }

        public IEnumerable<string> PossibleTr1Values
        {
            get { return _possibleTr1Values.Keys; }
        }

        public IEnumerable<string> PossibleBitRatesValues
        {
            get { return _possibleBitRatesValues.Keys; }
        }

        public IEnumerable<string> PossibleMaxFrameSizeValues
        {
            get { return _possibleMaxFrameSizeValues.Keys; }
        }

        public IEnumerable<string> PossibleCidValues
        {
            get { return _possibleCidValues.Keys; }
        }

        public string HigherLayerInfError
        {
            // Null means no error; a blank value counts as valid, and anything else must pass
            // IsHexString.
            get
            {
                if (string.IsNullOrWhiteSpace(HigherLayerInf) || HigherLayerInf.IsHexString())
                    return null;
                return "Invalid Higher Layer Information";
            }
        }

        public System.Windows.FrameworkElement View
        {
            // A new view instance is created on every read.
            get { return new AttribProperty(); }
        }

        public string Error
        {
            get
            {
                string attribString = AttribString;
                // Valid only when the serialized command is not blank, the higher-layer data is
                // hex and the string has at least 9 characters; otherwise a fixed message is
                // returned.
                if (!string.IsNullOrWhiteSpace(attribString) && HigherLayerInf.IsHexString() && attribString.Length >= 9)
                    return null;
                return "Invalid Attrib";
            }
        }

        public event EventHandler ParameterSelected;


        public string CurrentParameterDescription
        {
            get; private set;
        }

        public void ElementTookFocus(string elementDescription)
        {
            // The description is stored before the event fires so handlers reading
            // CurrentParameterDescription see the new value.
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected!=null)
                ParameterSelected.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// Applies hex text to Attrib only when it starts with "1D"; the ordinal comparison is
        /// case-sensitive, so "1d..." is ignored and the command stays unchanged.
        /// </summary>
        private void UpdateAttribFields(string value)
        {
            // Returning here when a notification cycle is already running stops a field setter,
            // triggered by the notifications below, from feeding back into this method.
            if (!_update) return;
            _update = false;

            if (!string.IsNullOrWhiteSpace(value) && value.StartsWith("1D", StringComparison.Ordinal))
            {
                // Only the bytes before the CRC are replaced; then each field property is
                // announced so bound controls reread the decoded values.
                _attribCommand.Attrib.SetPartialBytesWithoutCrc(value.ConvertHexStringToBytes());
                RaisePropertyChanged("MinimumTr0");
                RaisePropertyChanged("MinimumTr1");
                RaisePropertyChanged("SofRequired");
                RaisePropertyChanged("EofRequired");
                RaisePropertyChanged("BitRatePcdToPicc");
                RaisePropertyChanged("BitRatePiccToPcd");
                RaisePropertyChanged("MaxiFrameSize");
                RaisePropertyChanged("Cid");
                RaisePropertyChanged("HigherLayerInf");
                RaisePropertyChanged("BytesNumber");
            }
            // Restored after all notifications, so a field setter run during them finds _update
            // false and UpdateAttribString skips its own AttribString notification.
            _update = true;
        }

        private void UpdateAttribString()
        {
            // Skipped while UpdateAttribFields is running, since the AttribString setter already
            // raises that change after it returns.
            if (!_update) return;
            _update = false;
            RaisePropertyChanged("AttribString");
            _update = true;
        }

        #endregion

        #region Description Handlers

        /// <summary>
        /// Fixed help texts, each a constant string, one per editable element of the view.
        /// </summary>
        public string DescriptionAttribNbBytes
        {
            get { return
                "Number of bytes of the ATTRIB command (CRC not included)."; }
        }

        public string DescriptionAttribCommand
        {
            get { return "ASCII-hex string representing the ATTRIB command to send."; }
        }

        public string DescriptionExpectedAttrib
        {
            get { return "Expected Received Frame (optional parameter). An error will be raised if the received frame is not identical with the expected received frame. (Note : you can use the wildcard character X)"; }
        }

        public string DescriptionTr0TypeB
        {
            get
            {
                return "Regarding type B, the time TR0 is the time between the rising edge of the modulation coming from the PCD and the first modulation of the type B PICC answer.\r\nThis parameter indicates to the PICC the minimum delay before responding after the end of a command sent by the simulator.";
            }
        }

        public string DescriptionTr1TypeB
        {
            get
            {
                return
                    "Regarding type B, the time TR1 is the time between the start of the subcarrier modulation and the beginning of data transmission (first phase change).\r\nThis parameter indicates to the PICC the minimum delay between subcarrier modulation start and beginning of data transmission."
                    ;
            }
        }

        public string DescriptionPcdToPicc
        {
            get
            {
                return "This value can be 106, 212, 424 or 848.";
            }
        }

        public string DescriptionPiccToPcd
        {
            get
            {
                return "Represents the value of the data rate to use from PICC to PCD (kbits/s).";
            }
        }

        public string DescriptionCid
        {
            get
            {
                return "CID Value";
            }
        }

        public string DescriptionMaxFrameSize
        {
            get
            {
                return "Indicates the Maximum frame size the simulator is able to receive.";
            }
        }

        public string DescriptionSOF
        {
            get
            {
                return
                    "Indicates if the simulator allows the suppression of the PICC Start of Frame. The suppression of SOF is optional for the PICC";
            }
        }

        public string DescriptionEOF
        {
            get
            {
                return
                    "Indicates if the simulator allows the suppression of the PICC End of Frame. The suppression of EOF is optional for the PICC";
            }
        }

        public string DescriptionHigherLevelInf
        {
            get
            {
                return
                    "The Higher layer INF field may include any data. The PICC need not process this data";
            }
        }
        #endregion
    }
}
