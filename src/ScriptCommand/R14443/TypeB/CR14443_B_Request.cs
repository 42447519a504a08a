/*
 * Sends an ISO 14443 Type B REQB and decodes the ATQB it gets back. The AFI, slot count and
 * extended-ATQB flag come from the CR14443_B_AbstractReqWup base. A decoded answer writes the PUPI
 * and protocol type into CPersistentContext, where the Halt command reads the PUPI. Each ATQB
 * field is then logged, and the raw response goes to ExecuteGetResultNative.
 */
namespace LanraRa.ScriptCommand.R14443.TypeB
{
  using System.Xml.Serialization;

  using MPModel.Conversions;

  using MPSDK;
  using MPSDK.Protocol;
  using MPSDK.SmartCard.P14443_3.TypeB;

  using LanraRa.ScriptCommand.Interfaces;

  public class CR14443_B_Request : CR14443_B_AbstractReqWup
  {
    #region Fields

    private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Request" };

    #endregion

    #region Constructors and Destructors

    public CR14443_B_Request()
    {
    }

    /// <summary>
    /// Copy constructor, called only by CloneWithSameArgs, so that the base copies the shared
    /// request settings.
    /// </summary>
    private CR14443_B_Request(CR14443_B_AbstractReqWup toClone)
      : base(toClone)
    {
    }

    #endregion

    #region Properties

    [XmlIgnore]
    public override string DefaultName
    {
      get
      {
        return "ISO14443    ".Trim() + " Type B:Request";
      }
    }

    public override string ToolTipText
    {
      get
      {
        return "Request";
      }
    }

    public override string DescriptionText
    {
      get
      {
        return
          "The Type B Request command (REQB) sent by the lower tester is used to probe the field for PICCs of type B.";
      }
    }

    /// <summary>
    /// Arborescence for CRT Tree
    /// </summary>
    public override string[] Arborescence
    {
      get
      {
        return _arborescence;
      }
    }

    protected override string IsoCommand
    {
      get
      {
        return "RequestB";
      }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      var clone = new CR14443_B_Request(this);
      return clone;
    }

    public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);
      // A missing AFI is treated as "00".
      string afi = Afi ?? "00";

      IR14443_TypeB device = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess);
      // Text that is exactly "00" becomes byte 0 without parsing; any other text goes through
      // CHexTools.HexToByte.
      var afiByte = (byte) (afi.CompareTo("00") != 0 ? CHexTools.HexToByte(afi) : 0x00);
      var response = device.RequestB(NumSlot.DataCode, afiByte, ExtendedAtqbSupported);

      // When no ATQB arrives, nothing is stored or logged, and the shared PUPI keeps its previous
      // value.
      if (response == null)
      {
        return;
      }

      var temp = new CAtqB(response.ToString());
      CPersistentContext.NativePupiVar = CHexTools.ConvertBytesToHexString(temp.GetPUPI());
      // Only the low nibble is stored; for example, 0x81 from GetProtocolTypeAndMaxFrameSize
      // becomes 0x01.
      CPersistentContext.NativeProtocolType = (byte) (temp.ProtocolInfo.GetProtocolTypeAndMaxFrameSize() & 0x0F);

      Result.AppendLine(string.Format(" ATQB: {0}", response));
      Result.AppendLineResDecod(string.Format(" PUPI: {0}", CPersistentContext.NativePupiVar));
      Result.AppendLineResDecod(string.Format(" Application Data: {0}", 
        CHexTools.ConvertBytesToHexString(temp.GetApplicationData())));
      Result.AppendLineResDecod(string.Format(" Protocol info: {0}", 
        CHexTools.ConvertBytesToHexString(temp.ProtocolInfo.GetBytes())));
      Result.AppendLineResDecod(string.Format(" CRC: {0}", CHexTools.ConvertBytesToHexString(temp.GetCRC_B())));

      // The raw ATQB text is passed on only after the decoded fields have been logged.
      ExecuteGetResultNative(response.ToString());
    }

    #endregion
  }
}
