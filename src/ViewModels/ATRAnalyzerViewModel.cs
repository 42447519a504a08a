/*
 * Turns an ATR hex string into a table of rows, one per ATR byte or byte group, each with a label,
 * the byte shown in hex and a list of explanatory features. The constructor decodes at once.
 * DecodeAtr parses the bytes with the SDK's CAtr. BuildTableByte then walks TS, T0, the interface
 * bytes level by level, the historical bytes and TCK. DisplayGeneralFeatures finally gathers every
 * feature flagged as general into one newline-separated summary. The Get...Features helpers only
 * map parsed values to fixed text.
 */
using MPModel.Conversions;
using MPModel.Messages;
using LanraRa.ViewModels.ATR;
using MPSDK.SmartCard.P7816_3;
using MPSDK.SmartCard.P7816_3.AtrByte;
using MPSDK.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Input;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.ViewModels
{
    class ATRAnalyzerViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the raw ATR text as passed to the constructor, not the converted hex string that
        /// is actually parsed.
        /// </summary>
        private string _infoString = null;
        private CDecodeAtr _selectedAtr = null;
        /// <summary>
        /// Descriptions of the general features, each followed by a newline; stays empty when the
        /// constructor's decode fails.
        /// </summary>
        private string _generalFeatures = "";
        /// <summary>
        /// The instance is created once and only cleared and refilled, so a bound view keeps the
        /// same collection; rows come in the order BuildTableByte produces them.
        /// </summary>
        private ObservableCollection<CDecodeAtr> _decodeList = new ObservableCollection<CDecodeAtr>();

        /// <summary>
        /// Decoding runs here, so the rows and summary are ready when the view binds; a malformed
        /// ATR still yields a usable model with an empty table.
        /// </summary>
        public ATRAnalyzerViewModel(string info)
        {
            InfoString = info;

            DecodeAtr(info);

            // The command takes no parameter; executing it only sends the close message.
            CloseCommand = new RelayCommand(this.Close);
        }
	
        public string InfoString
        {
            get { return _infoString; }
            set
            {
                _infoString = value;
                RaisePropertyChanged("InfoString");
            }
        }

        /// <summary>
        /// Description of Features in general
        /// </summary>
        public string GeneralFeatures
        {
            get { return _generalFeatures; }
            set
            {
                _generalFeatures = value;
                RaisePropertyChanged("GeneralFeatures");
            }
        }

        /// <summary>
        /// Close command
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// Save and close command
        /// </summary>
        public ICommand SaveAndCloseCommand { get; set; }

        /// <summary>
        /// SelectedATR
        /// </summary>
        public CDecodeAtr SelectedATR
        {
            get { return _selectedAtr; }
            set
            {
                _selectedAtr = value;
                RaisePropertyChanged("SelectedATR");
            }
        }

        /// <summary>
        /// List of Decode
        /// </summary>
        public ObservableCollection<CDecodeAtr> DecodeList
        {
            get { return _decodeList; }
        }
        /// <summary>
        /// Decode ATR
        /// </summary>
        public void DecodeAtr(string atr)
        {
            // Cleared first so that a second call replaces the rows rather than appending to them.
            DecodeList.Clear();
            // The input goes through CStringTools.ConvertToValidHexString before it is parsed into
            // bytes.
            string atrString = CStringTools.ConvertToValidHexString(atr);
            try
            {
                // Parsing and table building both sit inside the try, and rows are copied into
                // DecodeList only after BuildTableByte returns. Any exception is therefore caught
                // and dropped with the list still empty and the summary unchanged.
                byte[] bytes = CHexTools.ConvertHexStringToBytes(atrString);
                CAtr atrCom = new CAtr(bytes);
                System.Collections.Generic.List<CDecodeAtr> decodeAtrList = BuildTableByte(atrCom);
                foreach (CDecodeAtr decodeAtr in decodeAtrList)
                {
                    DecodeList.Add(decodeAtr);
                }
                // Works on the full local list, so the summary follows row order: TS, T0, TA1 and
                // onwards.
                DisplayGeneralFeatures(decodeAtrList);
            }
            catch (Exception)
            {

            }
        }

        private void DisplayGeneralFeatures(System.Collections.Generic.List<CDecodeAtr> features)
        {
            // Reset before concatenating so that features from an earlier decode are dropped.
            _generalFeatures = "";
            foreach (CDecodeAtr decode in features)
            {
                foreach (CAtrFeature feature in decode.Features)
                {
                    // Only features built with the general flag reach the summary. For example, an
                    // ATR without TC1 adds 'TC1 is absent. No extra guard time.' here, while 'TC1
                    // is present' is not added.
                    if (feature.GeneralFeature)
                    {
                        // Every description ends with a newline, so the summary keeps a trailing
                        // newline.
                        _generalFeatures += feature.Description + "\n";
                    }
                }
            }
        }

        /// <summary>
        /// Build the decode table of all ATR bytes
        /// </summary>
        /// <param name="atr"></param>
        /// <returns></returns>
        private System.Collections.Generic.List<CDecodeAtr> BuildTableByte(CAtr atr)
        {
            System.Collections.Generic.List<CDecodeAtr> decodeList = new System.Collections.Generic.List<CDecodeAtr>();
            // The EConvention value is cast to byte and shown as two-digit hex; a byte of 0x3F,
            // for example, prints as '3F'.
            CDecodeAtr decodeAtr = new CDecodeAtr("TS", ((byte)atr.TS).ToString("X2"), GetTSFeatures(atr.TS));
            decodeList.Add(decodeAtr);
            // T0 and all interface bytes below get their displayed value from GetAtrByte.
            decodeAtr = new CDecodeAtr("T0", atr.T0.GetAtrByte().ToString("X2"), GetT0Features(atr.T0));
            decodeList.Add(decodeAtr);
            // Appends TA1 to TD1 and, through TD1, every deeper level, so these rows sit between
            // T0 and the historical bytes.
            BuildLevel1(atr.T0, decodeList);
            byte[] historical = atr.GetHistoricalCharacters();
            // The historical row is left out when the array is null or empty.
            if (historical != null && historical.Length > 0)
            {
                // BitConverter gives '31-C0'; removing the dashes yields '31C0', the same compact
                // hex used by the other rows.
                decodeAtr = new CDecodeAtr("Hist", BitConverter.ToString(historical).Replace("-", ""), GetHistoricalFeatures(historical));
                decodeList.Add(decodeAtr);
            }
            // TCK gets a row only when the parsed ATR reports it present.
            if (atr.TCKPresent)
            {
                decodeAtr = new CDecodeAtr("TCK", atr.TCK.ToString("X2"), GetTCKFeatures(atr.TCK));
                decodeList.Add(decodeAtr);
            }
            return decodeList;
        }

        /// <summary>
        /// Build level 1 decode
        /// </summary>
        /// <param name="T0"></param>
        /// <param name="decodeList"></param>
        private void BuildLevel1(CT0 T0, System.Collections.Generic.List<CDecodeAtr> decodeList)
        {
            CDecodeAtr decodeAtr;
            // A row needs both the presence bit and a non-null object. TA1 also has to parse as
            // CTA1, or it is left out without notice.
            if (T0.TAPresent && T0.TA != null)
            {
                CTA1 ta1 = T0.TA as CTA1;
                if (ta1 != null)
                {
                    decodeAtr = new CDecodeAtr("TA1", T0.TA.GetAtrByte().ToString("X2"), GetTA1Features(ta1));
                    decodeList.Add(decodeAtr);
                }
            }
            if (T0.TBPresent && T0.TB != null)
            {
                // TB1 is not decoded; its row carries only the 'Deprecated' note, which is not
                // general.
                decodeAtr = new CDecodeAtr("TB1", T0.TB.GetAtrByte().ToString("X2"), GetDeprecated());
                decodeList.Add(decodeAtr);
            }
            // This is an exact type check, so a TC1 object of any type other than STC1 produces no
            // row.
            if (T0.TCPresent && T0.TC != null && T0.TC.GetType() == typeof(STC1))
            {
                STC1 tc1 = (STC1)T0.TC;
                decodeAtr = new CDecodeAtr("TC1", T0.TC.GetAtrByte().ToString("X2"), GetTC1Features(tc1));
                decodeList.Add(decodeAtr);
            }
            if (T0.TDPresent && T0.TD != null)
            {
                // The deeper rows are built only when TD1 is a CTD.
                CTD td1 = T0.TD as CTD;
                if (td1 != null)
                {
                    decodeAtr = new CDecodeAtr("TD1", T0.TD.GetAtrByte().ToString("X2"), GetTD1Features(td1));
                    decodeList.Add(decodeAtr);

                    // Called after the TD1 row is added, so TA2 to TD2 follow it in the table.
                    BuildLevel2(td1, decodeList);
                }
            }
        }

        /// <summary>
        /// Build level 2 decode
        /// </summary>
        /// <param name="TD1"></param>
        /// <param name="decodeList"></param>
        private void BuildLevel2(CTD TD1, System.Collections.Generic.List<CDecodeAtr> decodeList)
        {
            CDecodeAtr decodeAtr;
            // Same pattern as level 1, with CTA2 and STC2 required for the decoded TA2 and TC2
            // rows.
            if (TD1.TAPresent && TD1.TA != null)
            {
                CTA2 ta2 = TD1.TA as CTA2;
                if (ta2 != null)
                {
                    decodeAtr = new CDecodeAtr("TA2", ta2.GetAtrByte().ToString("X2"), GetTA2Features(ta2));
                    decodeList.Add(decodeAtr);
                }
            }
            if (TD1.TBPresent && TD1.TB != null)
            {
                decodeAtr = new CDecodeAtr("TB2", TD1.TB.GetAtrByte().ToString("X2"), GetDeprecated());
                decodeList.Add(decodeAtr);
            }
            if (TD1.TCPresent && TD1.TC != null && TD1.TC.GetType() == typeof(STC2))
            {
                STC2 tc2 = (STC2)TD1.TC;
                decodeAtr = new CDecodeAtr("TC2", tc2.GetAtrByte().ToString("X2"), GetTC2Features(tc2));
                decodeList.Add(decodeAtr);
            }
            if (TD1.TDPresent && TD1.TD != null)
            {
                // TD2 has to be a CTD for its row and for the deeper levels to appear.
                CTD td2 = TD1.TD as CTD;
                if (td2 != null)
                {
                    decodeAtr = new CDecodeAtr("TD2", TD1.TD.GetAtrByte().ToString("X2"), GetTD2Features(td2));
                    decodeList.Add(decodeAtr);
                    // Passes TD1, not TD2: BuildLevelPlus2 steps to TD1.TD itself and starts
                    // numbering at 3.
                    BuildLevelPlus2(TD1, decodeList);
                }
            }
        }
        /// <summary>
        /// Build level 3, +n decode
        /// </summary>
        /// <param name="TD1"></param>
        /// <param name="decodeList"></param>
        /// <remarks>if TDi is present there is a i+1 ... group is present</remarks>
        private void BuildLevelPlus2(CTD TD1, System.Collections.Generic.List<CDecodeAtr> decodeList)
        {
            CDecodeAtr decodeAtr;
            // td starts as TD2, whose presence bits announce the group-3 bytes read in the loop.
            CTD td = TD1.TD as CTD;
            // i is the group number of the bytes td announces; on the first pass td is TD2 and the
            // rows are labelled TA3, TB3, TC3 and TD3.
            int i = 3;
            while (td != null)
            {
                if (td.TAPresent && td.TA != null)
                {
                    // From group 3 onwards, TA, TB and TC are shown as raw hex only.
                    decodeAtr = new CDecodeAtr("TA" + i.ToString(), td.TA.GetAtrByte().ToString("X2"), GetNoDecode());
                    decodeList.Add(decodeAtr);
                }
                if (td.TBPresent && td.TB != null)
                {
                    decodeAtr = new CDecodeAtr("TB" + i.ToString(), td.TB.GetAtrByte().ToString("X2"), GetNoDecode());
                    decodeList.Add(decodeAtr);
                }
                if (td.TCPresent && td.TC != null)
                {
                    decodeAtr = new CDecodeAtr("TC" + i.ToString(), td.TC.GetAtrByte().ToString("X2"), GetNoDecode());
                    decodeList.Add(decodeAtr);
                }
                if (td.TDPresent && td.TD != null)
                {
                    CTD TD = td.TD as CTD;
                    if (TD != null)
                    {
                        // The row is labelled TDi with the current i, but GetTDiFeatures describes
                        // group i+1, the bytes this TDi announces.
                        decodeAtr = new CDecodeAtr("TD" + i.ToString(), TD.GetAtrByte().ToString("X2"), GetTDiFeatures(TD, i));
                        decodeList.Add(decodeAtr);
                    }
                }
                // Moves on to the next TD even when no TDi row was added. The loop ends once td.TD
                // is null or not a CTD.
                td = td.TD as CTD;
                i++;
            }
        }
        /// <summary>
        /// Get Formated Features for TS
        /// </summary>
        /// <param name="convention"></param>
        /// <returns></returns>
        List<CAtrFeature> GetTSFeatures(EConvention convention)
        {
            // Any convention other than direct or inverse falls to the default case; each case
            // yields one general feature.
            List<CAtrFeature> features = new List<CAtrFeature>(1);
            switch (convention)
            {
                default:
                    features.Add(new CAtrFeature("Not Iso7816 convention", true));
                    break;
                case EConvention.CONVENTION_DIRECT:
                    features.Add(new CAtrFeature("Direct convention", true));
                    break;
                case EConvention.CONVENTION_INVERT:
                    features.Add(new CAtrFeature("Inverse convention", true));
                    break;
            }
            return features;
        }

        /// <summary>
        /// Get Features for T0
        /// </summary>
        /// <param name="T0"></param>
        List<CAtrFeature> GetT0Features(CT0 T0)
        {
            List<CAtrFeature> features = new List<CAtrFeature>();
            // Only the absent cases are flagged general, so the summary shows what absence of a
            // byte implies, while a present byte is described in its own row.
            if (T0.TAPresent)
            {
                features.Add(new CAtrFeature("TA1 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TA1 is absent. F=372 and D=1", true));
            }
            if (T0.TBPresent)
            {
                features.Add(new CAtrFeature("TB1 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TB1 is absent"));
            }
            if (T0.TCPresent)
            {
                features.Add(new CAtrFeature("TC1 is present") );
            }
            else
            {
                features.Add(new CAtrFeature("TC1 is absent. No extra guard time.", true));
            }
            if (T0.TDPresent)
            {
                features.Add(new CAtrFeature("TD1 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TD1 is absent. Negotiable mode. Work waiting integer = 10 (WWT = 9600 etu).", true));
            }
            // The count comes from T0.K, not from the length of the historical array.
            features.Add(new CAtrFeature(T0.K + " historical bytes."));
            return features;
        }
        /// <summary>
        /// Get Features for TA1
        /// </summary>
        /// <param name="TA1"></param>
        /// <returns></returns>
        List<CAtrFeature> GetTA1Features(CTA1 TA1)
        {
            List<CAtrFeature> features = new List<CAtrFeature>();
            // Fi or Di values not listed fall to the empty default and add nothing, so the list
            // can hold zero, one or two entries.
            switch (TA1.Fi)
            {
                default:
                    break;
                case EFiValue.E1024:
                    features.Add(new CAtrFeature("Fi = 1024 ; Max frequency = 10 MHz", true));
                    break;
                case EFiValue.E1116:
                    features.Add(new CAtrFeature("Fi = 1116 ; Max frequency = 12 MHz", true));
                    break;
                case EFiValue.E1488:
                    features.Add(new CAtrFeature("Fi = 1488 ; Max frequency = 16 MHz", true));
                    break;
                case EFiValue.E1536:
                    features.Add(new CAtrFeature("Fi = 1536 ; Max frequency = 15 MHz", true));
                    break;
                case EFiValue.E1860:
                    features.Add(new CAtrFeature("Fi = 1860 ; Max frequency = 20 MHz", true));
                    break;
                case EFiValue.E2048:
                    features.Add(new CAtrFeature("Fi = 2048 ; Max frequency = 20 MHz", true));
                    break;
                case EFiValue.E372:
                    features.Add(new CAtrFeature("Fi = 372 ; Max frequency = 4 MHz", true));
                    break;
                case EFiValue.E372_5MHz:
                    features.Add(new CAtrFeature("Fi = 372 ; Max frequency = 5 MHz", true));
                    break;
                case EFiValue.E512:
                    features.Add(new CAtrFeature("Fi = 512 ; Max frequency = 5 MHz", true));
                    break;
                case EFiValue.E558:
                    features.Add(new CAtrFeature("Fi = 558 ; Max frequency = 6 MHz", true));
                    break;
                case EFiValue.E744:
                    features.Add(new CAtrFeature("Fi = 744 ; Max frequency = 8 MHz", true));
                    break;
                case EFiValue.E768:
                    features.Add(new CAtrFeature("Fi = 768 ; Max frequency = 7.5 MHz", true));
                    break;
            }
            switch (TA1.Di)
            {
                default:
                    break;
                case EDiValue.DI_1:
                    features.Add(new CAtrFeature("Di = 1", true));
                    break;
                case EDiValue.DI_12:
                    features.Add(new CAtrFeature("Di = 12", true));
                    break;
                case EDiValue.DI_16:
                    features.Add(new CAtrFeature("Di = 16", true));
                    break;
                case EDiValue.DI_2:
                    features.Add(new CAtrFeature("Di = 2", true));
                    break;
                case EDiValue.DI_20:
                    features.Add(new CAtrFeature("Di = 20", true));
                    break;
                case EDiValue.DI_32:
                    features.Add(new CAtrFeature("Di = 32", true));
                    break;
                case EDiValue.DI_4:
                    features.Add(new CAtrFeature("Di = 4", true));
                    break;
                case EDiValue.DI_64:
                    features.Add(new CAtrFeature("Di = 64", true));
                    break;
                case EDiValue.DI_8:
                    features.Add(new CAtrFeature("Di = 8", true));
                    break;
            }
            return features;
        }
        /// <summary>
        /// Get Features for TC1
        /// </summary>
        /// <param name="TC1"></param>
        /// <returns></returns>
        List<CAtrFeature> GetTC1Features(STC1 TC1)
        {
            List<CAtrFeature> features = new List<CAtrFeature>();

            // 255 gets its own text; any other value, e.g. N = 2, yields 'Extra guard time N = 2'.
            if( TC1.N == 255) 
            {
                features.Add(new CAtrFeature("N=255 : the minimum delay between the leading edges of two consecutive characters is the same in both directions of transmission. " +
                    "The value of this minimum delay depends upon the transmission protocol in use (12 etu for T=0, 11 etu for T=1).", true));
            }
            else
            {
                features.Add(new CAtrFeature("Extra guard time N = " + TC1.N, true));
            }
            return features;
        }
        /// <summary>
        /// Get Features for TD1
        /// </summary>
        /// <param name="TD1"></param>
        /// <returns></returns>
        List<CAtrFeature> GetTD1Features(CTD TD1)
        {
            List<CAtrFeature> features = new List<CAtrFeature>();
            // As in GetT0Features, only absent TA2, absent TC2 and the protocol line are general;
            // the TB2 and TD2 notes stay in the row details.
            if (TD1.TAPresent)
            {
                features.Add(new CAtrFeature("TA2 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TA2 is absent. Negotiable mode", true));
            }
            if (TD1.TBPresent)
            {
                features.Add(new CAtrFeature("TB2 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TB2 is absent"));
            }
            if (TD1.TCPresent)
            {
                features.Add(new CAtrFeature("TC2 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TC2 is absent. Work waiting integer = 10 (WWT = 9600 etu)", true));
            }
            if (TD1.TDPresent)
            {
                features.Add(new CAtrFeature("TD2 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TD2 is absent."));
            }
            // The protocol announced by TD1 is always flagged general.
            features.Add(new CAtrFeature("T=" + TD1.T + " protocol.", true));
            return features;
        }

        List<CAtrFeature> GetTA2Features(CTA2 TA2)
        {
            List<CAtrFeature> features = new List<CAtrFeature>();
            // This line is always first; each boolean then picks one of two fixed texts, and the
            // protocol T closes the list.
            features.Add(new CAtrFeature("Specific mode", true));

            if (TA2.ImplicitlyDefinedParams)
            {
                features.Add(new CAtrFeature("Parameters implicitly defined", true));
            }
            else
            {
                features.Add(new CAtrFeature("Parameters defined by the interface bytes", true));
            }
            if (TA2.OperationModeCapable)
            {
                features.Add(new CAtrFeature("Capable to change the mode of operation", true));
            }
            else
            {
                features.Add(new CAtrFeature("Unable to change the mode of operation", true));
            }
            features.Add(new CAtrFeature("T = " + TA2.T, true));
            return features;
        }
        List<CAtrFeature> GetTC2Features(STC2 TC2)
        {
            // Work waiting time is 960 × Wi etu; Wi = 10 gives 9600 etu, the figure quoted
            // elsewhere for an absent TD1 or TC2.
            return new List<CAtrFeature>() { new CAtrFeature("Work waiting integer = " + TC2.Wi + " (Work waiting time = " + 960*TC2.Wi + " etu)", true) };
        }
        List<CAtrFeature> GetTD2Features(CTD TD2)
        {
            // Same shape as GetTD1Features one level down, but only the protocol line is general.
            List<CAtrFeature> features = new List<CAtrFeature>();
            if (TD2.TAPresent)
            {
                features.Add(new CAtrFeature("TA3 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TA3 is absent"));
            }
            if (TD2.TBPresent)
            {
                features.Add(new CAtrFeature("TB3 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TB3 is absent"));
            }
            if (TD2.TCPresent)
            {
                features.Add(new CAtrFeature("TC3 is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TC3 is absent"));
            }
            if (TD2.TDPresent)
            {
                features.Add(new CAtrFeature("TD3 is present")); 
            }
            else
            {
                features.Add(new CAtrFeature("TD3 is absent"));
            }
            features.Add(new CAtrFeature("T=" + TD2.T + " protocol.", true));
            return features;
        }

        /// <summary>
        /// level 2 to N
        /// </summary>
        /// <param name="TDi"></param>
        /// <param name="i">decrription level</param>
        /// <returns></returns>
        List<CAtrFeature> GetTDiFeatures(CTD TDi, int i)
        {
            // level is the group this TD byte announces; for TD3, with i = 3, the lines read 'TA4
            // is present' or 'TA4 is absent'.
            int level = i + 1;
            List<CAtrFeature> features = new List<CAtrFeature>();
            if (TDi.TAPresent)
            {
                features.Add(new CAtrFeature("TA" + level + " is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TA" + level + " is absent"));
            }
            if (TDi.TBPresent)
            {
                features.Add(new CAtrFeature("TB" + level + " is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TB" + level + " is absent"));
            }
            if (TDi.TCPresent)
            {
                features.Add(new CAtrFeature("TC" + level + " is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TC" + level + " is absent"));
            }
            if (TDi.TDPresent)
            {
                features.Add(new CAtrFeature("TD" + level + " is present"));
            }
            else
            {
                features.Add(new CAtrFeature("TD" + level + " is absent"));
            }
            features.Add(new CAtrFeature("T=" + TDi.T + " protocol.", true));
            return features;
        }

        List<CAtrFeature> GetDeprecated()
        {
            // Used for TB1 and TB2; the note is not general, so it never reaches the summary.
            return new List<CAtrFeature>() { new CAtrFeature("Deprecated") };
        }

        List<CAtrFeature> GetNoDecode()
        {
            // Used for every TA, TB and TC byte from group 3 on.
            return new List<CAtrFeature>() { new CAtrFeature("No decoding") };
        }

        List<CAtrFeature> GetTCKFeatures(byte TCK)
        {
            // Only shows the value and states the checksum rule; the XOR is not computed here.
            return new List<CAtrFeature>() { new CAtrFeature("TCK = 0x" + TCK.ToString("X2") + ". Exclusive-oring all the bytes T0 to TCK inclusive shall give 0x00.") }; ;
        }

        List<CAtrFeature> GetHistoricalFeatures(byte[] bytes)
        {
            List<CAtrFeature> features = new List<CAtrFeature>();
            // The bytes are decoded with Encoding.Default as they are, so non-printable bytes
            // still land in the text; the line is not flagged general.
            string _ascii = Encoding.Default.GetString(bytes);
            features.Add(new CAtrFeature("ASCII : " + _ascii));

            return features;
        }
        #region Commands
        private void Close()
        {
            // Sends the message on MVVM Light's default messenger; the closing itself is left to
            // whichever recipient is registered for CloseModalDialogMessage.
            Messenger.Default.Send(new CloseModalDialogMessage());
        }
        #endregion
    }
}
