/*
 * Builds, parses and sends an ISO 14443-4 S(PARAMETERS) block as a script command. The user picks
 * a request or an activation, two data rates and a framing option through combo fields. Each
 * property setter stores its choice and calls UpdateFrame, which writes the hex frame and
 * refreshes the frame editor. In the other direction, FrameUpdated reads a hand-edited hex frame
 * back into the same selections and editor descriptions. It writes the backing fields directly so
 * that no setter rebuilds the frame. The editors exist only after GetProperties runs; until then
 * every editor reference is null and each update path skips them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Tools;

// ReSharper disable once CheckNamespace
namespace LanraRa.ScriptCommand.R14443
{
	/// <summary>
	/// Parameter S block
	/// </summary>
	public class CR14443_SParameters : CR14443_SendFrame
	{
		#region Constants

		/// <summary>
		/// Display strings that serve as the combo-box keys and as the values that UpdateFrame and
		/// FrameUpdated compare against. Editing one changes what the stored selection must equal.
		/// </summary>
		private const string BitRateRequest = "Bit rates request";
		private const string BitRateActivate = "Bit rates activation";
		private const string NoFrame = "No framing options";
		/// <summary>
		/// Framing choices: FrameB1 and FrameB2 append tag 85 with value 01 or 02 to the activation
		/// frame, and NoFrame appends nothing.
		/// </summary>
		private const string FrameB1 = "Start bit and stop bit suppression";
		private const string FrameB2 = "SOF and EOF suppression";

		#endregion

		#region Members

		/// <summary>
		/// Current choices. _selectParameter starts empty, and with that value UpdateFrame leaves
		/// the frame untouched.
		/// </summary>
		private string _selectParameter;
		private string _selectFrameOption;

		private EClDataRateRx _selectDataRatePcd;
		private EClDataRateRx _selectDataRatePicc;

		/// <summary>
		/// Editors created by GetProperties and kept so the setters and FrameUpdated can refresh
		/// them; all are null until GetProperties runs.
		/// </summary>
		private StringTextBoxPropertyField _framePropertyField;
		private StringTextBoxPropertyField _outframePropertyField;

		private ComboBoxPropertyField _paramComboBoxPropertyField;
		private ComboBoxPropertyField _bitRatePcdComboBoxPropertyField;
		private ComboBoxPropertyField _bitRatePiccComboBoxPropertyField;
		private ComboBoxPropertyField _frameOptionComboBoxPropertyField;

		#endregion

		#region Variables

		/// <summary>
		/// Menu path for this command. The trailing spaces on the first entry are removed by Trim
		/// in DefaultName.
		/// </summary>
		private readonly string[] _arborescence = {"ISO14443    ", "S(Parameters)"};

		private readonly List<string> _parameters = new List<string>{BitRateRequest, BitRateActivate};
		private readonly List<string> _framesOption = new List<string> { NoFrame, FrameB1, FrameB2 };
		/// <summary>
		/// Every EClDataRateRx value, offered in both rate combos. Distinct drops the repeats that
		/// Enum.GetValues returns when two names share a number.
		/// </summary>
		private readonly List<EClDataRateRx> _allowedDataRate = Enum.GetValues(typeof(EClDataRateRx)).Cast<EClDataRateRx>().Distinct().ToList();

		#endregion

		#region Initialization

		/// <summary>
		/// Defaults are no parameter, no framing and 106 on both rates, so a first choice of
		/// BitRateActivate yields A00AA3088302010084020100.
		/// </summary>
		public CR14443_SParameters()
		{
			_selectParameter = string.Empty;
			_selectFrameOption = NoFrame;
			_selectDataRatePcd = EClDataRateRx.kDataRateRx_106;
			_selectDataRatePicc = EClDataRateRx.kDataRateRx_106;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Choice between request and activation. Changing it rebuilds the frame and enables the
		/// rate and framing editors only for BitRateActivate.
		/// </summary>
		[XmlIgnore]
		public string SelectParameter
		{
			get
			{
				return _selectParameter;
			}
			set
			{
				if (_selectParameter == value)
				{
					return;
				}

				_selectParameter = value;

				// Rebuilds the frame before the combo fields are touched; a fresh copy has no
				// combo fields yet, so there is nothing more to update.
				UpdateFrame();
				if (_paramComboBoxPropertyField == null)
				{
					return;
				}

				// activate choice for bit rates
				_bitRatePcdComboBoxPropertyField.Enable = _selectParameter == BitRateActivate;
				_bitRatePiccComboBoxPropertyField.Enable = _selectParameter == BitRateActivate;

				// activate choice for framing
				_frameOptionComboBoxPropertyField.Enable = _selectParameter == BitRateActivate;

				if (_selectParameter == BitRateRequest)
				{
					_paramComboBoxPropertyField.Description = "the PCD shall send an S(PARAMETERS) block to request parameters. Tag \"A1\".";
				}
				else if (_selectParameter == BitRateActivate)
				{
					_paramComboBoxPropertyField.Description = "The PCD send an S(PARAMETERS) block to activate selected communication parameters. Tag \"A3\".";
				}
				else
				{
					_paramComboBoxPropertyField.Description = string.Empty;
				}
			}
		}

		/// <summary>
		/// Framing option. Changing it alters the frame only while BitRateActivate is selected,
		/// because UpdateFrame ignores framing for a request.
		/// </summary>
		[XmlIgnore]
		public string SelectFrameOption
		{
			get
			{
				return _selectFrameOption;
			}
			set
			{
				if (_selectFrameOption == value)
				{
					return;
				}

				_selectFrameOption = value;

				UpdateFrame();

				// A fresh copy has no editor yet, so there is no description to set.
				if (_frameOptionComboBoxPropertyField == null)
				{
					return;
				}

				if (_selectFrameOption == FrameB1)
				{
					_frameOptionComboBoxPropertyField.Description = "Start bit and stop bit suppression from PICC to PCD.Tag \"85\".";
				}
				else if (_selectFrameOption == FrameB2)
				{
					_frameOptionComboBoxPropertyField.Description = "SOF and EOF suppression from PICC to PCD. Tag \"85\".";
				}
				else
				{
					_frameOptionComboBoxPropertyField.Description = "No framing option sent.";
				}
			}
		}

		/// <summary>
		/// PCD-to-PICC rate written after tag 83. With a request selected, the value is stored but
		/// does not appear in the frame.
		/// </summary>
		[XmlIgnore]
		public EClDataRateRx SelectDataRatePcd
		{
			get
			{
				return _selectDataRatePcd;
			}
			set
			{
				if (_selectDataRatePcd == value)
				{
					return;
				}

				_selectDataRatePcd = value;
				UpdateFrame();
			}
		}

		/// <summary>
		/// PICC-to-PCD rate written after tag 84. Like the PCD rate, it shapes only the activation
		/// frame.
		/// </summary>
		[XmlIgnore]
		public EClDataRateRx SelectDataRatePicc
		{
			get
			{
				return _selectDataRatePicc;
			}
			set
			{
				if (_selectDataRatePicc == value)
				{
					return;
				}

				_selectDataRatePicc = value;
				UpdateFrame();
			}
		}

		[XmlIgnore]
		public override bool Visible
		{
			get
			{
                return true;
			}
		}

		[XmlIgnore]
		public override string DefaultName
		{
			get
			{
                // Yields ISO14443:S(Parameters).
                return _arborescence[0].Trim() + ":S(Parameters)";
			}
		}

		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
		}

	    /// <summary>
	    /// True only when the coupler exposes an ISO 14443-4 Type A interface that implements
	    /// IR14443_TypeA. A null coupler or an interface of another type gives false.
	    /// </summary>
	    public override bool Exists(ICoupler coupler)
	    {
	        if (coupler == null)
	        {
	            return false;
	        }

            var result = coupler.GetProtocolInterface(EProtocolInterface.kProtocol_ISO14443_4_TypeA) as IR14443_TypeA;
	        if (result == null)
	        {
                return false;
	        }

	        return true;
	    }

        public override string ToolTipText
        {
            get
            {
                return "After the activation sequence, send a S(PARAMETERS) Blocks and receive the S(PARAMETERS) Blocks answer from the PICC as described in the ISO/IEC 14443-4 standard.\r\nS(PARAMETERS) commands are used to select additional parameters such as very high data rates (fc/8 up to 2fc).";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "After the activation sequence, send a S(PARAMETERS) Blocks and receive the S(PARAMETERS) Blocks answer from the PICC as described in the ISO/IEC 14443-4 standard.\r\nS(PARAMETERS) commands are used to select additional parameters such as very high data rates (fc/8 up to 2fc).";
            }
        }

		#endregion

		#region Methods.Private

        /// <summary>
        /// Update frame with selected parameters
        /// </summary>
        private void UpdateFrame()
        {
            // Neither branch matches an empty or unknown parameter, so in that case _hexFrame and
            // the frame editor stay as they were.
            if (_selectParameter == BitRateRequest)
            {
                _hexFrame = "A002A100";
                _framePropertyField?.UpdateValue();
            }

            if (_selectParameter == BitRateActivate)
            {
                // Length bytes grow by three when the three-byte 85 tag is added: A0 0A A3 08 holds
                // two four-byte rate tags, A0 0D A3 0B adds 85 01 xx.
                string frame = _selectFrameOption == NoFrame ? "A00AA308" : "A00DA30B";

                // bit rate PCD
                frame += "8302" + BitRateValue(_selectDataRatePcd);

                // bit rate PICC
                frame += "8402" + BitRateValue(_selectDataRatePicc);

                // Example: PCD 212, PICC 848 and FrameB2 give A00DA30B8302020084020800850102,
                // which is 15 bytes. Length 0D counts the 13 bytes after A0 0D, and 0B counts the
                // 11 bytes after A3 0B.
                if (_selectFrameOption == FrameB1)
                {
                    frame += "850101";
                }
                else if (_selectFrameOption == FrameB2)
                {
                    frame += "850102";
                }

                // The built string replaces the whole frame, so hand edits to the hex frame are
                // overwritten whenever an activation setting changes.
                _hexFrame = frame;
                _framePropertyField?.UpdateValue();
            }
        }

        /// <summary>
        /// Update the differents parameters when the frame is updated.
        /// </summary>
        protected override void FrameUpdated()
        {
            // The tag is read at hex positions 4-5, so shorter frames leave every selection as it
            // is.
            if (_hexFrame.Length < 6)
            {
                return;
            }

            // At least 3 bytes EX: A0 02 A1
            if (_hexFrame.Substring(4, 2) == "A1")
            {
                // Fields are written directly rather than through the setters, whose UpdateFrame
                // call would overwrite the frame being parsed.
                _selectParameter = BitRateRequest;
                if (_paramComboBoxPropertyField != null)
                {
                    _paramComboBoxPropertyField.Description = "the PCD shall send an S(PARAMETERS) block to request parameters. Tag \"A1\".";
                    _paramComboBoxPropertyField.UpdateValue();
                }
            }
            // At least 9 bytes EX: A0 0A A3 06 D3 12 04 00 01 00
            else if (_hexFrame.Substring(4, 2) == "A3")
            {
                _selectParameter = BitRateActivate;
                if (_paramComboBoxPropertyField != null)
                {
                    _paramComboBoxPropertyField.Description = "The PCD send an S(PARAMETERS) block to activate selected communication parameters. Tag \"A3\".";
                    _paramComboBoxPropertyField.UpdateValue();
                }

                // Frames of 6 or 7 characters stop after marking the parameter, without touching
                // rates, framing or their editors.
                if (_hexFrame.Length < 8)
                {
                    return;
                }

                // Rate tags are read at fixed offsets: 83 at 8 with its value at 12-15, then 84 at
                // 16 with its value at 20-23. A different tag at either place leaves that rate
                // unchanged.
                if (_hexFrame.Length >= 16 && _hexFrame.Substring(8, 2) == "83")
                {
                    _selectDataRatePcd = ValueToDataRate(_hexFrame.Substring(12, 4));
                }

                // Below 16 characters no complete PCD tag exists, so parsing stops with rates and
                // framing unchanged and their editors not refreshed.
                if (_hexFrame.Length < 16)
                {
                    return;
                }
    
                // Example: A00DA30B8302010084020400850101 reads PCD 106 from 0100 and PICC 424
                // from 0400. Because position 3 is D and 85 sits at 24, the value 01 at 28 selects
                // FrameB1.
                if (_hexFrame.Length >= 24 && _hexFrame.Substring(16, 2) == "84")
                {
                    _selectDataRatePicc = ValueToDataRate(_hexFrame.Substring(20, 4));
                }

                // Hex position 3 is the low nibble of the length byte; D (length 0D) marks the
                // longer frame with a framing tag, as built in UpdateFrame.
                if (_hexFrame.Substring(3, 1) == "D")
                {
                    // A length ending in D with no 85 tag, or with a value other than 01 or 02,
                    // keeps the previous framing choice.
                    if (_hexFrame.Length >= 30 && _hexFrame.Substring(24, 2) == "85")
                    {
                        if (_hexFrame.Substring(28, 2) == "01")
                        {
                            _selectFrameOption = FrameB1;
                            if (_frameOptionComboBoxPropertyField != null)
                            {
                                _frameOptionComboBoxPropertyField.Description = "Start bit and stop bit suppression from PICC to PCD.Tag \"85\".";
                            }
                        }
                        else if (_hexFrame.Substring(28, 2) == "02")
                        {
                            _selectFrameOption = FrameB2;
                            if (_frameOptionComboBoxPropertyField != null)
                            {
                                _frameOptionComboBoxPropertyField.Description = "SOF and EOF suppression from PICC to PCD. Tag \"85\".";
                            }
                        }
                    }
                }
                else
                {
                    // Any length byte not ending in D means no framing tag, matching the A00AA308
                    // header that UpdateFrame builds for NoFrame.
                    _selectFrameOption = NoFrame;
                    if (_frameOptionComboBoxPropertyField != null)
                    {
                        _frameOptionComboBoxPropertyField.Description = "No framing option sent.";
                    }
                }

                // GetProperties assigns all three editors in one call, so before that they are all
                // null and this refresh is skipped.
                if (_frameOptionComboBoxPropertyField != null && _bitRatePcdComboBoxPropertyField != null && _bitRatePiccComboBoxPropertyField != null)
                {
                    // Update Enable fields for updating UI
                    _bitRatePcdComboBoxPropertyField.Enable = _selectParameter == BitRateActivate;
                    _bitRatePiccComboBoxPropertyField.Enable = _selectParameter == BitRateActivate;
                    _frameOptionComboBoxPropertyField.Enable = _selectParameter == BitRateActivate;

                    _bitRatePcdComboBoxPropertyField.UpdateValue();
                    _bitRatePiccComboBoxPropertyField.UpdateValue();
                    _frameOptionComboBoxPropertyField.UpdateValue();
                }
            }
            else
            {
                // Any tag other than A1 or A3 clears the parameter choice but leaves rates and
                // framing as they were.
                _selectParameter = string.Empty;

                if (_paramComboBoxPropertyField != null)
                {
                    _paramComboBoxPropertyField.Description = string.Empty;
                    _paramComboBoxPropertyField.UpdateValue();
                }
            }
        }

        /// <summary>
        /// Return hex value for give bit rate.
        /// </summary>
        /// <param name="bitrate">Bit rate</param>
        /// <returns>Hex value</returns>
        private string BitRateValue(EClDataRateRx bitrate)
        {
            // Maps each rate to its two-byte code, from 106 as 0100 up to 6780 as 4000, the first
            // byte doubling at each step. A value outside these seven cases returns the empty
            // string.
            string result = string.Empty;

            switch (bitrate)
            {
                case EClDataRateRx.kDataRateRx_106: result = "0100";
                    break;
                case EClDataRateRx.kDataRateRx_212: result = "0200"; 
                    break;
                case EClDataRateRx.kDataRateRx_424: result = "0400"; 
                    break;
                case EClDataRateRx.kDataRateRx_848: result = "0800";
                    break;
                case EClDataRateRx.kDataRateRx_1695: result = "1000"; 
                    break;
                case EClDataRateRx.kDataRateRx_3390: result = "2000"; 
                    break;
                case EClDataRateRx.kDataRateRx_6780: result = "4000"; 
                    break;
            }

            return result;
        }
        
        /// <summary>
        /// Return bit rate for given string.
        /// </summary>
        /// <param name="bitrate">String with 4 letters containing hex bit rate.</param>
        /// <returns>EClDataRateRx matching bit rate</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "It's the only way to do it.")]
        private EClDataRateRx ValueToDataRate(string bitrate)
        {
            // Inverse of BitRateValue. Any code other than the seven listed returns
            // default(EClDataRateRx), the enum's zero value.
            EClDataRateRx result = default(EClDataRateRx);

            switch (bitrate)
            {
                case "0100": result = EClDataRateRx.kDataRateRx_106;
                    break;
                case "0200": result = EClDataRateRx.kDataRateRx_212;
                    break;
                case "0400": result = EClDataRateRx.kDataRateRx_424;
                    break;
                case "0800": result = EClDataRateRx.kDataRateRx_848;
                    break;
                case "1000": result = EClDataRateRx.kDataRateRx_1695;
                    break;
                case "2000": result = EClDataRateRx.kDataRateRx_3390;
                    break;
                case "4000": result = EClDataRateRx.kDataRateRx_6780;
                    break;
            }

            return result;
        }

		#endregion

		#region Methods.Public

		/// <summary>
		/// Creates a fresh set of editors on each call and keeps references to them, so later
		/// setter and FrameUpdated refreshes reach the most recent set.
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			_framePropertyField = new StringTextBoxPropertyField(
				"Frame",
				"Frame to send",
				PropertyHelper<CR14443_SParameters>.GetProperty(t => t.HexFrame),
				FieldType.HexaStringTextBox,
				this);

			_paramComboBoxPropertyField = new ComboBoxPropertyField(
				"Parameter",
				string.Empty,
				PropertyHelper<CR14443_SParameters>.GetProperty(t => t.SelectParameter),
				this)
			{
				PossibleValues = _parameters.ToDictionary(
					t => t,
					t => (object)t),
				DefaultValue = string.Empty,
			};

			// Rate keys are the display names from NameToDisplayInScript, mapped to the enum
			// values. ToDictionary throws if two values share a display name.
			_bitRatePcdComboBoxPropertyField = new ComboBoxPropertyField(
				"PCD to PICC",
				"Selected bit rate from PCD to PICC. Tag \"83\".",
				PropertyHelper<CR14443_SParameters>.GetProperty(t => t.SelectDataRatePcd),
				this)
			{
				PossibleValues = _allowedDataRate.ToDictionary(
					t => t.NameToDisplayInScript(),
					t => (object)t),
				DefaultValue = string.Empty,
				Enable = _selectParameter == BitRateActivate,
			};

			_bitRatePiccComboBoxPropertyField = new ComboBoxPropertyField(
				"PICC to PCD",
				"Selected bit rate from PICC to PCD. Tag \"84\".",
				PropertyHelper<CR14443_SParameters>.GetProperty(t => t.SelectDataRatePicc),
				this)
			{
				PossibleValues = _allowedDataRate.ToDictionary(
					t => t.NameToDisplayInScript(),
					t => (object)t),
				DefaultValue = string.Empty,
				Enable = _selectParameter == BitRateActivate,
			};

			// Like the rate editors, the framing editor starts enabled only when BitRateActivate
			// is already selected.
			_frameOptionComboBoxPropertyField = new ComboBoxPropertyField(
				"Framing option",
				string.Empty,
				PropertyHelper<CR14443_SParameters>.GetProperty(t => t.SelectFrameOption),
				this)
			{
				PossibleValues = _framesOption.ToDictionary(
					t => t,
					t => (object)t),
				DefaultValue = string.Empty,
				Enable = _selectParameter == BitRateActivate,
			};

			_outframePropertyField = new StringTextBoxPropertyField(
				"Expected Frame",
				"Expected received frame",
				PropertyHelper<CR14443_SParameters>.GetProperty(t => t.OutHexFrame),
				FieldType.HexaStringTextBox,
				this);

            var result = new List<PropertyField>
			{
				_framePropertyField,
				_paramComboBoxPropertyField,
				_bitRatePcdComboBoxPropertyField,
				_bitRatePiccComboBoxPropertyField,
				_frameOptionComboBoxPropertyField,
                _outframePropertyField,
			};

			return result;
		}

        /// <summary>
        /// The rates are assigned before SelectParameter and SelectFrameOption, so any UpdateFrame
        /// those later setters run builds the frame from the copied rates.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_SParameters result = new CR14443_SParameters
            {
                Name = Name,
                HexFrame = HexFrame,
                Size = Size,
                OutHexFrame = OutHexFrame,
                OutSize = OutSize,
                SelectDataRatePcd = _selectDataRatePcd,
                SelectDataRatePicc = _selectDataRatePicc,
                SelectParameter = _selectParameter,
                SelectFrameOption = _selectFrameOption,
                ExpectedReturnCode = ExpectedReturnCode
            };

            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Casts without a check, relying on Exists having confirmed the Type A interface.
            var protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.kProtocol_ISO14443_4_TypeA);

            var receivedFrame = protocol.SendSBlockParameters(HexFrame);

            // The log shows the answer with dashes between bytes, while the comparison below uses
            // the plain ToString text.
            string convertedResult = receivedFrame.ToString("-");
            Result.AppendLine(string.Format("Received frame: {0}", convertedResult));

            // An OutSize of zero skips the check. Otherwise the received text is compared with
            // OutHexFrame through EqualsWithChar, and a mismatch throws a compliance error.
            if (OutSize != 0)
            {
                bool ok = CStringTools.EqualsWithChar(OutHexFrame, receivedFrame.ToString(), "xX", true);
                if (!ok)
                {

                    throw new CMPException(
                        EErrorCode.kProtocolReceivedComplianceError,
                        string.Empty,
                        string.Empty,
                        null);
                }
            }

        }

        #endregion
	}
}
