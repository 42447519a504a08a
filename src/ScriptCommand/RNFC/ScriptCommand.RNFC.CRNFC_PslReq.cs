/*
 * Builds the BRS and FSL bytes of a PSL_REQ from editor choices and sends them as hex strings
 * through the RNFC interface. Choosing bit rate code 0, 1 or 2 writes a fixed BRS and disables the
 * DRI, DSI and bit 6-7 fields. Code 3 enables those fields, so each edit recomputes BRS from the
 * three parts. Choosing a size length writes FSL as "0" plus the chosen code. Editor field objects
 * are created lazily and kept in fields shared by the setters and GetProperties, so a setter
 * refreshes the very field on screen.
 */
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Property = LanraRa.ScriptCommand.PropertyParameters.PropertyHelper<LanraRa.ScriptCommand.RNFC.CRNFC_PslReq>;

namespace LanraRa.ScriptCommand.RNFC
{
   /// <summary>A routine to configure and run the  parameter selection request</summary>
   /// <date>2017-02-06</date>              
   public class CRNFC_PslReq : CAbstractCommand
   {
      private readonly string[] _arborescence = new[] { "NFC", "Protocol", "Parameter Selection Request (PSL_REQ)" };

      /// <summary>
      /// Hex text is sent as is; both stay "00" until a bit rate or size length is chosen or they
      /// are set directly.
      /// </summary>
      private string _brs = "00";
      private string _fsl = "00";

      private byte _dri;
      private byte _dsi;
      private byte _bit67;

      /// <summary>
      /// Maps each combo label to the code string that BitRate switches on; "custom" is the only
      /// choice that enables manual DRI, DSI and bit 6-7 entry.
      /// </summary>
      private Dictionary<string, object> _bitRateDictionary = new Dictionary<string, object> 
      {
         {"106 kbit/s (fc/128)", "0"},
         {"212 kbit/s (fc/64)", "1"}, 
         {"424 kbit/s (fc/32)", "2"},
         {"custom", "3"}
      };

      /// <summary>
      /// Maps each combo label to the code that SizeLenght turns into FSL, so "Only Byte 1 to Byte
      /// 128" gives FSL "01".
      /// </summary>
      private Dictionary<string, object> _sizeLenghtdDictionary = new Dictionary<string, object> 
      {
         {"Only Byte 1 to Byte 64", "0"},
         {"Only Byte 1 to Byte 128", "1"}, 
         {"Only Byte 1 to Byte 192 ", "2"},
         {"Only Byte 1 to Byte 252", "3"}
      };

      /// <summary>
      /// Editor fields are shared between the setters and GetProperties; whichever runs first
      /// creates them, and later calls reuse the same instances.
      /// </summary>
      private PropertyField _propertyFieldBrs;
      private string _bitRate;
      private string _sizeLenght;
      private ByteNumericUpDownField _byteNumericUpDownFieldDri, _byteNumericUpDownFieldDsi, _byteNumericUpDownFieldbit;
      private StringTextBoxPropertyField _stringTextBoxPropertyFieldFsl;

      [XmlElement]
      public string BRS
      {
         get { return _brs; }
         set
         {
            // Stores the text without checking that it is two hex digits; ChangeBrs and the
            // BitRate setter both overwrite it.
            _brs = value;
         }
      }

      [XmlElement]
      public byte DRI
      {
         get { return _dri; }
         set
         {
            _dri = value;
            // Each part setter recomputes BRS, but ChangeBrs only does so while the part fields
            // are enabled or not yet created.
            ChangeBrs();
         }
      }

      [XmlElement]
      public byte DSI
      {
         get { return _dsi; }
         set
         {
            _dsi = value;
            ChangeBrs();
         }
      }

      [XmlElement]
      public byte Bit67
      {
         get { return _bit67; }
         set
         {
            _bit67 = value;
            ChangeBrs();
         }
      }

      [XmlElement]
      public string FSL
      {
         get { return _fsl; }
         set { _fsl = value; }
      }

      [XmlElement]
      public string SizeLenght
      {
         get { return _sizeLenght; }
         set
         {
            _sizeLenght = value;
            // Prefixes a zero to form the two-digit FSL, so "2" gives "02"; a null choice gives
            // "0".
            _fsl = "0" + _sizeLenght;
            // The FSL field is created here if needed, so UpdateValue can refresh its display even
            // before GetProperties runs.
            if (_stringTextBoxPropertyFieldFsl == null) {
               _stringTextBoxPropertyFieldFsl = new StringTextBoxPropertyField ("FSL", 
                        "The FSL byte defines the maximum value for the Frame Length.", 
                        Property.GetProperty(t => t.FSL), 
                        FieldType.HexaStringTextBoxNoEye, 2, 0, this);
            }
            _stringTextBoxPropertyFieldFsl.UpdateValue();
         }
      }

      [XmlIgnore]
      public Dictionary<string, object> BitRateDictionary
      {
         get { return _bitRateDictionary; }
         set { _bitRateDictionary = value; }
      }

      [XmlIgnore]
      public Dictionary<string, object> SizeLenghtdDictionary
      {
         get { return _sizeLenghtdDictionary; }
         set { _sizeLenghtdDictionary = value; }
      }

      [XmlElement]
      public string BitRate
      {
         get { return _bitRate; }
         set
         {
            _bitRate = value;
            // Unmatched codes, including null, only store the text and change nothing else.
            switch (_bitRate)
            {
               case "0":
                  BRS = "00";
                  ChangePropertyField(false);
                  break;
               case "1":
                  BRS = "09";
                  ChangePropertyField(false);
                  break;
               case "2":
                  BRS = "12";
                  ChangePropertyField(false);
                  break;
               // Custom leaves BRS at its last value until DRI, DSI or bit 6-7 is set again.
               case "3":
                  ChangePropertyField(true);
                  break;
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
            const string fullname = "Parameter Selection Request (PSL_REQ)";
            // Gives "NFC:PSL_REQ", the text between the parentheses.
            return "NFC".Trim() + ":" + fullname.Substring(fullname.IndexOf('(') + 1, fullname.LastIndexOf(')') - fullname.IndexOf('(') - 1);
         }
      }

      [XmlIgnore]
      public override string InParameter
      {
         get
         {
            string result = string.Empty;
            result += "BRS: " + _brs
                + " - FSL: " + _fsl;
            return result;
         }
      }

      [XmlIgnore]
      public override string OutParameter {
         get { return string.Empty; }
      }

      private void ChangeBrs()
      {
         // A disabled field means a preset bit rate is active, so the preset BRS is kept. Missing
         // fields count as enabled, which lets the setters recompute BRS before any editor exists.
         if ((_byteNumericUpDownFieldDri == null || _byteNumericUpDownFieldDri.Enable)
            && (_byteNumericUpDownFieldDsi == null || _byteNumericUpDownFieldDsi.Enable)
            && (_byteNumericUpDownFieldbit == null || _byteNumericUpDownFieldbit.Enable))
         {
            // Bit 6-7 fills the top two bits, DSI bits 3 to 5 and DRI bits 0 to 2. For example,
            // DSI 2 and DRI 1 give 16 + 1 = 17, written "11". The presets 09 and 12 are this
            // formula with DSI and DRI both 1 or both 2. The editor limits of 0 to 3 and 0 to 7
            // keep the sum at most 192 + 56 + 7 = 255.
            var returnvalue = (byte)((Bit67 << 6) + (DSI << 3) + DRI);
            BRS = returnvalue.ToString("X2");
         }

         // Created here as well as in GetProperties, so the refresh below always has a target.
         if (_propertyFieldBrs == null) {
            _propertyFieldBrs = new PropertyField("BRS", 
               "The selected bit rates for Initiator and Target device.",
               Property.GetProperty(t => t.BRS), 
               FieldType.HexaStringTextBoxNoEye, 
               false, 
               this);
         }
         _propertyFieldBrs.UpdateValue();
      }

      /// <summary>
      /// Creates each of the three part fields with the requested enable state, or just toggles the
      /// ones that already exist.
      /// </summary>
      private void ChangePropertyField(bool enable)
      {
         if (_byteNumericUpDownFieldDri == null)
            _byteNumericUpDownFieldDri = new ByteNumericUpDownField("DRI", 
                        "Bit duration of Target to Initiator.\r\nIf DRI = 0, the bit duration is 9.44 µs (bit rate = fc/128).\r\nIf DRI = 1, the bit duration is 4.72 µs (bit rate = fc/64).\r\nIf DRI = 2, the bit duration is 2.36 µs (bit rate = fc/32).\r\nOther values are RFU.", 
                        Property.GetProperty(t => t.DRI), 
                        FieldType.ByteNumericUpDown, 
                        0, 
                        7, 
                        this)
            { Enable = enable };
         else
            _byteNumericUpDownFieldDri.Enable = enable;

         if (_byteNumericUpDownFieldDsi == null)
            _byteNumericUpDownFieldDsi = new ByteNumericUpDownField("DSI", 
                        "Bit duration of Initiator to Target.\r\nIf DRI = 0, the bit duration is 9.44 µs (bit rate = fc/128).\r\nIf DRI = 1, the bit duration is 4.72 µs (bit rate = fc/64).\r\nIf DRI = 2, the bit duration is 2.36 µs (bit rate = fc/32).\r\nOther values are RFU.", 
                        Property.GetProperty(t => t.DSI), 
                        FieldType.ByteNumericUpDown, 
                        0, 
                        7, 
                        this)
            { Enable = enable };
         else
            _byteNumericUpDownFieldDsi.Enable = enable;
         
         if (_byteNumericUpDownFieldbit == null)
            _byteNumericUpDownFieldbit = new ByteNumericUpDownField("Bit 6-7 ", 
                        "Bits RFU.", 
                        Property.GetProperty(t => t.Bit67), 
                        FieldType.ByteNumericUpDown, 
                        0, 
                        3, 
                        this)
            { Enable = enable };
         else
            _byteNumericUpDownFieldbit.Enable = enable;

         // Precondition: _propertyFieldBrs must already exist, created by ChangeBrs or
         // GetProperties. CloneWithSameArgs meets this by assigning Bit67 before BitRate.
         _propertyFieldBrs.UpdateValue();
      }

      public override IEnumerable<PropertyField> GetProperties()
      {
         // Defaults to the first key the dictionary enumerates.
         var bitrate = new ComboBoxPropertyField("Bit rate",
            "The selected bit rates for Initiator and Target device.",
            Property.GetProperty(t => t.BitRate),
            this)
         {
            PossibleValues = BitRateDictionary, 
            DefaultValue = BitRateDictionary.Keys.FirstOrDefault()
         };

         // Part fields not yet made by a setter start disabled to match the preset default; fields
         // that already exist keep their current enable state.
         if (_byteNumericUpDownFieldDri == null)
            _byteNumericUpDownFieldDri = new ByteNumericUpDownField("DRI", 
                        "Bit duration of Target to Initiator.\r\nIf DRI = 0, the bit duration is 9.44 µs (bit rate = fc/128).\r\nIf DRI = 1, the bit duration is 4.72 µs (bit rate = fc/64).\r\nIf DRI = 2, the bit duration is 2.36 µs (bit rate = fc/32).\r\nOther values are RFU.", 
                        Property.GetProperty(t => t.DRI), 
                        FieldType.ByteNumericUpDown, 
                        0, 
                        7, 
                        this)
            { Enable = false };

         if (_byteNumericUpDownFieldDsi == null)
            _byteNumericUpDownFieldDsi = new ByteNumericUpDownField("DSI", 
                        "Bit duration of Initiator to Target.\r\nIf DRI = 0, the bit duration is 9.44 µs (bit rate = fc/128).\r\nIf DRI = 1, the bit duration is 4.72 µs (bit rate = fc/64).\r\nIf DRI = 2, the bit duration is 2.36 µs (bit rate = fc/32).\r\nOther values are RFU.", 
                        Property.GetProperty(t => t.DSI), 
                        FieldType.ByteNumericUpDown, 
                        0, 
                        7, 
                        this)
            { Enable = false };
         
         if (_byteNumericUpDownFieldbit == null)
            _byteNumericUpDownFieldbit = new ByteNumericUpDownField("Bit 6-7 ", 
                        "Bits RFU.", 
                        Property.GetProperty(t => t.Bit67), 
                        FieldType.ByteNumericUpDown, 
                        0, 
                        3, 
                        this)
            { Enable = false };

         if (_propertyFieldBrs == null) {
            _propertyFieldBrs = new PropertyField("BRS", 
               "The selected bit rates for Initiator and Target device.",
               Property.GetProperty(t => t.BRS), 
               FieldType.HexaStringTextBoxNoEye, 
               false, 
               this);
         }

         var sizeLenght = new ComboBoxPropertyField("Size Lenght",
            "The FSL byte defines the maximum value for the Frame Length.",
            Property.GetProperty(t => t.SizeLenght),
            this)
         {
            PossibleValues = SizeLenghtdDictionary, 
            DefaultValue = SizeLenghtdDictionary.Keys.FirstOrDefault()
         };

         if (_stringTextBoxPropertyFieldFsl == null) {
            _stringTextBoxPropertyFieldFsl = new StringTextBoxPropertyField ("FSL", 
                     "The FSL byte defines the maximum value for the Frame Length.", 
                     Property.GetProperty(t => t.FSL), 
                     FieldType.HexaStringTextBoxNoEye, 2, 0, this);
         }

         // Display order is bit rate, the three BRS parts, BRS, size length, then FSL; the part,
         // BRS and FSL fields are the shared instances.
         var listproperty = new List<PropertyField>
         {
            bitrate, 
            _byteNumericUpDownFieldDri, 
            _byteNumericUpDownFieldDsi, 
            _byteNumericUpDownFieldbit, 
            _propertyFieldBrs,
            sizeLenght,
            _stringTextBoxPropertyFieldFsl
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
         get { return "The Initiator may switch parameters for the subsequent transport protocol using the Parameter Selection Request (PSL_REQ) command."; }
      }

      public override string DescriptionText
      {
         get { return "PSL_REQ is used to change the data rate and frame size lenght.\n"
                     + "The Initiator may switch parameters for the subsequent transport protocol using the Parameter Selection Request (PSL_REQ) command.\n"
                     + "The data rate is not automatically changed, use Select Data Rate command"; }
      }

      public override string[] Arborescence
      {
         get { return _arborescence; }
      }

      public override IScriptCommand CloneWithSameArgs()
      {
          // Initializer order matters. Bit67 creates the BRS field and recomputes BRS from the
          // parts. BitRate then applies a preset or enables the parts. DRI and DSI recompute BRS
          // again unless a preset disabled the part fields, and SizeLenght rewrites FSL from the
          // size code. BitRateDictionary ends up shared by reference with the source.
          return
             new CRNFC_PslReq
             {
                Name                    = Name, 
                ExpectedReturnCode      = ExpectedReturnCode, 
                BRS                     = _brs, 
                FSL                     = _fsl,
                Bit67                   = Bit67,
                BitRate                 = BitRate, 
                DRI                     = DRI,
                DSI                     = DSI,
                SizeLenght              = SizeLenght,
                Timeout                 = Timeout,
                BitRateDictionary       = this.BitRateDictionary
             };
      }

      public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
      {
         base.ExecuteNative(coupler, args, parent);
         // The direct cast throws when the interface is missing or of another type; Exists is the
         // check for that.
         var protocol = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.ContactLess_RNFC);
         // Sends BRS and FSL as the stored strings, with no format check here.
         protocol.PslReq(_brs, _fsl);
      }
   }
}
