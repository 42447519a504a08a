/*
 * Edits an ISO 7816-3 PPS request for a CR7816SendPps script command through WPF bindings. The
 * view model keeps a CPps as its working copy. Every property setter changes that copy and then
 * calls UpdateAllFields, which writes the hyphen-separated hex form back to the command's
 * PpsRequest and refreshes the bound properties. The Fi and Di combo boxes show the string keys of
 * two lookup dictionaries, and UpdateFiDi maps the chosen pair back to the codes that make up a
 * new PPS1 byte.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using LanraRa.ScriptCommand.R7816;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using MPModel.Conversions;
using MPSDK.SmartCard.P7816_3;
using AtrByte = MPSDK.SmartCard.P7816_3.AtrByte;

namespace LanraRa.ViewModels
{
    public class SendPPSViewModel : ViewModelBase, IParameterViewModel, IGeneralPropertyViewModel
    {
        #region Private Members

        /// <summary>
        /// The command whose PpsRequest string is read once at construction and rewritten on every
        /// edit.
        /// </summary>
        private readonly CR7816SendPps _ppsCommand;
        /// <summary>
        /// Working PPS; keeps this default instance when the constructor returns early.
        /// </summary>
        private readonly CPps _pps = new CPps();
        /// <summary>
        /// Fi entries keyed by their display string, so combo selections map straight back to
        /// codes; ToDictionary throws if two entries share a StringValue.
        /// </summary>
        private readonly Dictionary<string, CFi> _cFilist = CFiList.ListeFi.ToDictionary(t => t.StringValue, t => t);
        private readonly Dictionary<string, CDi> _cDilist = CDiList.ListeDi.ToDictionary(t => t.StringValue, t => t);
        private readonly SendPPSProperty _view;

        #endregion

        #region constructor

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="ppsCommand"></param>
        public SendPPSViewModel(CR7816SendPps ppsCommand)
        {
            // The view is created before the null checks, so View is set even when the constructor
            // returns early.
            _view = new SendPPSProperty();
             
            _ppsCommand = ppsCommand;

            if (_ppsCommand == null || _ppsCommand.PpsRequest == null)
                return;
            
            // An empty request gets a default: PPS0 0x10 sets the PPS1 presence bit with T = 0,
            // and PPS1 carries Fi372/Di_1. Otherwise the stored text, such as "FF-10-11-FE", has
            // its hyphens removed and is parsed as hex bytes.
            _pps = (_ppsCommand.PpsRequest == string.Empty)
                       ? new CPps {PPS0 = 0x10, PPS1Present = true, PPS1= new AtrByte.CTA1(EFiValue.Fi372, EDiValue.Di_1)}
                       : new CPps(MPModel.Conversions.CHexTools.ConvertHexStringToBytes(_ppsCommand.PpsRequest.Replace("-", "")));

            // Writes the generated default back, so the command holds a concrete request before
            // any edit is made.
            if (_ppsCommand.PpsRequest == string.Empty)
                _ppsCommand.PpsRequest = _pps.ToString("-");
        }

        #endregion

        #region public getters Accessor

         #region properties description

        public string PPS0Description
        {
            get 
            {
                return "Sets the PPS0 value:\r\nT proposes a transmission protocol.\r\nIf PPS1 presence is enabled, the optional PPS1 byte will be sent.\r\nIf PPS2 presence is enabled, the optional PPS2 byte will be sent.\r\nIf PPS3 presence is enabled, the optional PPS3 byte will be sent.";
            }
        }

        public string PPS1Description
        {
            get 
            {
                return "Propose the F and D parameters to the card.\r\nFi = the indicating value of the clock rate conversion integer.\r\nDi = the indicating value of the baud rate conversion integer.";
            }
        }

        public string PPS2Description
        {
            get
            {
                return "Propose a use of SPU (standard or proprietary use contact).\r\nIf set to '00', no SPU will be used.";
            }
        }

         #endregion
        
        #region PPS0
        /// <summary>
        /// Protocol number held in the low nibble of PPS0; setting it also changes the check byte
        /// shown in TCK.
        /// </summary>
        public byte T
        {
            get { return _pps.T; }
            set { _pps.T = value; UpdateAllFields(); }
        }

        public byte PPSMax
        {
            get { return 0xFF; }
        }

        public byte PPSMin
        {
            get { return 0x00; }
        }

        public byte PPSIncrement
        {
            get { return 1; }
        }

        /// <summary>
        /// Upper bound for the T input control.
        /// </summary>
        public byte TMax
        {
            get { return 14; }
        }

        public byte TMin
        {
            get { return 0; }
        }

        public byte TIncrement
        {
            get { return 1; }
        }
        #endregion

        #region PPS string
        public string PPS
        {
            get { return _pps.ToString("-"); }
        }
        
        /// <summary>
        /// The PPS check byte as two uppercase hex digits, for example 0x5A gives "5A".
        /// </summary>
        public string TCK
        {
            get { return _pps.PCK.ToString("X2"); }
        }
        #endregion

        #region PPS2

        public byte PPS2
        {
            get { return _pps.PPS2; }
            set { _pps.PPS2 = value; UpdateAllFields(); }
        }

        #endregion

        #region PPS3

        public byte PPS3
        {
            get { return _pps.PPS3; }
            set { _pps.PPS3 = value; UpdateAllFields(); }
        }

        #endregion

        #region Presence bits
        /// <summary>
        /// Presence flags decide which optional bytes are serialized into PPS.
        /// </summary>
        public bool PPS1Presence
        {
            get { return _pps.PPS1Present; }
            set { _pps.PPS1Present = value; UpdateAllFields(); }
        }

        public bool PPS2Presence
        {
            get { return _pps.PPS2Present; }
            set { _pps.PPS2Present = value; UpdateAllFields(); }
        }

        public bool PPS3Presence
        {
            get { return _pps.PPS3Present; }
            set { _pps.PPS3Present = value; UpdateAllFields(); }
        }

        #endregion

        #region Display current parameter description

        /// <summary>
        /// Sets the description before raising the event, so handlers reading
        /// CurrentParameterDescription get the new text.
        /// </summary>
        public void ElementTookFocus(string elementDescription)
        {
            CurrentParameterDescription = elementDescription;
            if (ParameterSelected != null) 
                ParameterSelected(this, EventArgs.Empty);
        }

        public string CurrentParameterDescription {get; private set;}

        #region IGeneralPropertyViewModel Implementation

        public event EventHandler ParameterSelected;

        public FrameworkElement View {
            get { return _view; }
        }

        public string Error
        {
            get { return ""; }
        }
        #endregion 

        #endregion

        #endregion

        /// <summary>
        /// Runs after every edit, so the command's PpsRequest always matches what the view shows.
        /// </summary>
        private void UpdateAllFields()
        {
            _ppsCommand.PpsRequest = _pps.ToString("-");
            
            //update all the string bindings
            RaisePropertyChanged("PPS");
            RaisePropertyChanged("T");
            RaisePropertyChanged("PPS1");
            RaisePropertyChanged("PPS1Fi");
            RaisePropertyChanged("PPS1Di");
            RaisePropertyChanged("RapportFidi");
            RaisePropertyChanged("PPS2");
            RaisePropertyChanged("PPS");
            RaisePropertyChanged("TCK");
            RaisePropertyChanged("PPS1Presence");
            RaisePropertyChanged("PPS2Presence");
            RaisePropertyChanged("PPS3Presence");
        }

    #region UI Bindings

        #region Fi Di Combos

        public IEnumerable<string> PPS1FiValues {
            get { return _cFilist.Keys; }
        }

        public IEnumerable<string> PPS1DiValues
        {
            get { return _cDilist.Keys; }
        }

        public string PPS1Fi {
            get { 
                string fi = string.Empty;
                if(_pps.PPS1 != null)
                {
                    // Finds the display string whose code equals the Fi held in PPS1; with no PPS1
                    // the combo shows an empty selection.
                    fi = _cFilist.Values.Where(t => t.Code.Equals(_pps.PPS1.Fi)).Select(t => t.StringValue).First();
                }
                return fi; 
            }
            set
            {
                // Pairs the new Fi with the current Di, because PPS1 holds both and is rebuilt as
                // a whole.
                UpdateFiDi(value, PPS1Di);
                UpdateAllFields();
            }
        }

        public string PPS1Di
        {
            get {
                string di = string.Empty;
                if(_pps.PPS1 != null)
                {
                    di = _cDilist.Values.Where(t => t.Code.Equals(_pps.PPS1.Di)).Select(t => t.StringValue).First(); 
                }
                return di;
            }
            set
            {
                // Pairs the new Di with the current Fi, so changing one combo keeps the other
                // value.
                UpdateFiDi(PPS1Fi, value);
                UpdateAllFields();
            }
        }

        /// <summary>
        /// Divides the selected Fi's ClockRate by the Di's BaudRate and rounds to one decimal with
        /// the invariant culture. For example, "512" / "3" gives 170.666…, shown as "Fi / Di :
        /// 170.7 Clock Cycles". Returns "-" when either value is "RFU". It also returns "-" when
        /// parsing or dividing throws, which covers empty strings from the default CFi/CDi and a
        /// zero baud rate.
        /// </summary>
        private string CalculateRapportFiDi()
        {
            string rapportFiDi = string.Empty;
            try
            {

                CFi fi = null;
                CDi di = null;

                if (_cFilist.ContainsKey(PPS1Fi))
                {
                    fi = _cFilist[PPS1Fi];
                }

                if (_cDilist.ContainsKey(PPS1Di))
                {
                    di = _cDilist[PPS1Di];
                }

                //deals with nulls
                if (fi == null) fi = new CFi();
                if (di == null) di = new CDi();

                string clockRate = fi.ClockRate;
                string baudRate = di.BaudRate;

                if (clockRate != "RFU" && baudRate != "RFU")
                {
                    decimal res =
                        decimal.Parse(clockRate)/
                        decimal.Parse(baudRate);
                    rapportFiDi = Math.Round(res,1).ToString(CultureInfo.InvariantCulture);
                    rapportFiDi = string.Format("Fi / Di : {0} {1}", rapportFiDi, "Clock Cycles");
                }
                else
                {
                    rapportFiDi = "-";
                }
            }
            catch (Exception)
            {
                rapportFiDi = "-";
            }
            return rapportFiDi;

        }

        public string RapportFidi
        {
          get { return CalculateRapportFiDi(); }
        }

        /// <summary>
        /// Each lookup falls back on its own: an unknown Fi string gives Fi372 and an unknown Di
        /// string gives Di_1. PPS1 is always replaced and its presence flag is left unchanged.
        /// </summary>
        private void UpdateFiDi(string fi, string di)
        {
            EFiValue fiValue = EFiValue.Fi372;
            EDiValue diValue = EDiValue.Di_1;
            
            if (_cDilist.ContainsKey(di))
            {
                diValue = _cDilist[di].Code;
            }

            if (_cFilist.ContainsKey(fi))
            {
                fiValue = _cFilist[fi].Code;
            }
            _pps.PPS1 = new AtrByte.CTA1(fiValue, diValue);
        }

        #endregion

    #endregion

    } // end class SendPPSViewModel
}
