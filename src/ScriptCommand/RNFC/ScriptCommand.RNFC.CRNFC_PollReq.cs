/*
 * Holds the time slot number, system code and request code of a POLL_REQ and sends them through
 * the coupler's RNFC interface. The editor shows TSN as a combo box and shows the other two as hex
 * text boxes. Those text boxes are bound to private string properties that format and parse the
 * integers. Each public setter raises the interface-description change event only when the value
 * really changes. Execution reads the reply as an array and publishes its NFCID2 through
 * CPersistentContext. It then writes NFCID2, pad and, when RC is 1, request data into Result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using System.Xml.Serialization;
using Property = LanraRa.ScriptCommand.PropertyParameters.PropertyHelper<LanraRa.ScriptCommand.RNFC.CRNFC_PollReq>;

namespace LanraRa.ScriptCommand.RNFC
{
   /// <summary>A poll request command</summary>
   /// <date>2017-02-06</date>
   public class CRNFC_PollReq : CAbstractCommand
   {
      private readonly string[] _arborescence = new[] { "NFC", "Passive Initiator 212/424kbits/s", "Polling request  (POLL_REQ)" };
      private int _rc;
      /// <summary>
      /// Defaults to 0xFFFF, so a new command shows FFFF in the System Code box.
      /// </summary>
      private int _systemCode = 0xFFFF;
      private int _tsn;

      private string HexSystemCode
      {
         get { return SystemCode.ToString("X2"); }
         // Text is parsed as an unsigned 16-bit hex number without a prefix. Values above FFFF
         // throw OverflowException and non-hex text throws FormatException.
         set { SystemCode = UInt16.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture); }
      }

      /// <summary>
      /// Bridges the hex text box and the integer Rc property.
      /// </summary>
      private string HexRc
      {
         get { return Rc.ToString("X2"); }
         // Accepts 00 to FF only; larger text makes Byte.Parse throw rather than being truncated.
         set { Rc = Byte.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture); }
      }

      /// <summary>
      /// Gets or sets the system code
      /// </summary>
      [XmlElement]
      public int SystemCode
      {
         get { return _systemCode; }
         set
         {
            // Equal values return early, so only real changes raise the event.
            if (_systemCode != value)
            {
               _systemCode = value;
               OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
         }
      }

      [XmlElement]
      public int Rc
      {
         get { return _rc; }
         set
         {
            if (_rc != value)
            {
               _rc = value;
               OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
         }
      }

      [XmlElement]
      public int Tsn
      {
         get { return _tsn; }
         set
         {
            if (_tsn != value)
            {
               _tsn = value;
               OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
         }
      }

      /// <summary>Gets the script command type</summary>
      [XmlIgnore]
      public override EScriptCommandType ScriptCommandType
      {
         get { return EScriptCommandType.ScriptContactLessCommand; }
      }

      /// <summary>Gets the default name</summary>
      [XmlIgnore]
      public override string DefaultName
      {
         get
         {
            const string fullname = "Polling request  (POLL_REQ)";
            // Takes the text between the first '(' and the last ')', giving "NFC:POLL_REQ".
            return "NFC".Trim() + ":" + fullname.Substring(fullname.IndexOf('(') + 1, fullname.LastIndexOf(')') - fullname.IndexOf('(') - 1);
         }
      }

      [XmlIgnore]
      public override string InParameter
      {
         get
         {
            string result = string.Empty;
            // The casts keep only the low 8 bits of TSN and RC and the low 16 bits of the system
            // code.
            result += "TSN: " + CHexTools.ByteToHex((byte)_tsn)
                + " - System Code: " + CHexTools.ShortToHex((short)_systemCode)
                + " - RC: " + CHexTools.ByteToHex((byte)_rc);
            return result;
         }
      }

      [XmlIgnore]
      public override string OutParameter {
         get { return string.Empty; }
      }

      /// <summary>
      /// Gets the properties
      /// </summary>
      public override IEnumerable<PropertyField> GetProperties()
      {
         // Keys are two-digit hex labels and values are boxed ints, so a combo choice writes an
         // int straight into Tsn. Duplicate entries in TSNPossibleValues would make ToDictionary
         // throw.
         var tsnValues = CCommandValues.TSNPossibleValues.Select(tsn => tsn).ToDictionary(t => t.ToString("X2"), t => (object)(int)t);

         var tsnField = new ComboBoxPropertyField("Time Slot Number", 
            "Maximum number of the Time Slot used to avoid Card Collision.",
            Property.GetProperty(t => t.Tsn),
            this)
         {
            PossibleValues = tsnValues,
            DefaultValue = Tsn
         };

         // System Code and Request Code are bound to HexSystemCode and HexRc, so typed text
         // reaches the integer properties only through their hex parsing.
         var listproperty = new List<PropertyField>
            {
               tsnField,
               new StringTextBoxPropertyField ("System Code", 
                    "System Code.",
                    Property.GetProperty(t => t.HexSystemCode),
                    FieldType.HexaStringTextBox, 
                    4, 
                    0, 
                    this),

               new StringTextBoxPropertyField("Request Code", 
                    "Request",
                    Property.GetProperty(t => t.HexRc), 
                    FieldType.HexaStringTextBox, 
                    2, 
                    0, 
                    this )
            };
         return listproperty;
      }

      /// <summary>Determines whether [true] the command exists</summary>
      /// <returns> [true] if the command exists; otherwise, [false]</returns>
      /// <param name="coupler">An MPCom coupler device</param>
      /// <date>2008-02-18</date>
      public override bool Exists(ICoupler coupler)
      {
         if (coupler == null)
            return false;

         var protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.ContactLess_RNFC) as IRNfc;
         return null != protocolInterface;
      }

      public override string ToolTipText
      {
         get { return "Send a POLL_REQ"; }
      }

      public override string DescriptionText
      {
         get { return "Used by the initiator to detect targets in passive communication mode at 212 or 424 kbits/s"; }
      }

      public override string[] Arborescence
      {
         get { return _arborescence; }
      }

      public override IScriptCommand CloneWithSameArgs()
      {
         // Backing fields are assigned directly, bypassing the setters, so building the clone
         // raises no change events.
         return new CRNFC_PollReq
         {
            Name = Name,
            ExpectedReturnCode = ExpectedReturnCode,
            _tsn = _tsn, _systemCode = _systemCode, _rc = _rc
         };
      }

      public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
      {
         base.ExecuteNative(coupler, args, parent);
        // The direct cast throws if the interface is not IRNfc, and a null interface fails on the
        // next call; Exists is the check for both.
        var protocol = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.ContactLess_RNFC);
         var result = protocol.PollReq(_systemCode, _rc, _tsn);
         // The NFCID2 goes into CPersistentContext, state kept outside this command.
         CPersistentContext.NativeNfcId2 = result[0];

         Result.AppendLine(string.Format(" NFCID2: {0}", result[0]));
         Result.AppendLine(string.Format(" Pad: {0}", result[1]));

        // Only a request code of 1 makes this read a third element; for other codes only the first
        // two are used.
        if (_rc == 1)
        {
            Result.AppendLine(string.Format(" Request Data: {0}", result[2]));       
        }
      }
   }
}
