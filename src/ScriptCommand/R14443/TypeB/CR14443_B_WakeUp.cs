/*
 * Sends an ISO 14443 Type B WUPB and decodes the ATQB it returns, following the same steps as the
 * Request command but calling WakeUpB in place of RequestB. Its settings come from
 * CR14443_B_AbstractReqWup. A decoded answer overwrites the PUPI and protocol type shared through
 * CPersistentContext, and the Halt command later addresses that PUPI.
 */
namespace LanraRa.ScriptCommand.R14443.TypeB
{
  using System.Xml.Serialization;

  using MPModel.Conversions;

  using MPSDK;
  using MPSDK.Protocol;
  using MPSDK.SmartCard.P14443_3.TypeB;

  using LanraRa.ScriptCommand.Interfaces;

  public class CR14443_B_WakeUp : CR14443_B_AbstractReqWup
  {
    #region Fields

    private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Wake Up" };

    #endregion

    #region Constructors and Destructors

    public CR14443_B_WakeUp()
    {
    }

    /// <summary>
    /// Public copy constructor; CloneWithSameArgs passes this so that the base copies the request
    /// settings.
    /// </summary>
    public CR14443_B_WakeUp(CR14443_B_AbstractReqWup toClone)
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
        return "ISO14443    ".Trim() + " Type B:Wake Up";
      }
    }

    public override string ToolTipText
    {
      get
      {
        return "Wake Up";
      }
    }

    public override string DescriptionText
    {
      get
      {
        return
          "The Type B Wake Up command (WUPB) is used to wake up a PICC which is in the HALT State. PICCs in IDLE state or READY state or HALT state shall process this command. This command is identical to the command RequestB but the bit b4 of the byte PARAM included in the command is set to 1. The PICC enters in READY DECLARED state after it received a valid WUPB command and transmitted its\nATQB.";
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
        return "WakeUpB";
      }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      var clone = new CR14443_B_WakeUp(this);
      return clone;
    }

    public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);
      // A null AFI falls back to "00".
      string afi = Afi ?? "00";

      IR14443_TypeB device = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess);
      // Text that is exactly "00" becomes byte 0 with no parsing; any other text is converted by
      // CHexTools.HexToByte.
      var afiByte = (byte)(afi.CompareTo("00") != 0 ? CHexTools.HexToByte(afi) : 0x00);
      var response = device.WakeUpB(NumSlot.DataCode, afiByte, ExtendedAtqbSupported);

      // When no ATQB arrives, nothing is stored or logged, and the earlier PUPI stays in place for
      // later commands.
      if (response == null)
      {
        return;
      }

      var temp = new CAtqB(response.ToString());
      // Overwrites the PUPI left by any earlier Request or Wake Up, so a later Halt targets this
      // card.
      CPersistentContext.NativePupiVar = CHexTools.ConvertBytesToHexString(temp.GetPUPI());
      // Only the low four bits are kept; for example, 0x81 gives 0x01.
      CPersistentContext.NativeProtocolType = (byte)(temp.ProtocolInfo.GetProtocolTypeAndMaxFrameSize() & 0x0F);

      Result.AppendLine(string.Format(" ATQB: {0}", response));
      Result.AppendLineResDecod(string.Format(" PUPI: {0}", CPersistentContext.NativePupiVar));
      Result.AppendLineResDecod(string.Format(" Application Data: {0}",
        CHexTools.ConvertBytesToHexString(temp.GetApplicationData())));
      Result.AppendLineResDecod(string.Format(" Protocol info: {0}",
        CHexTools.ConvertBytesToHexString(temp.ProtocolInfo.GetBytes())));
      Result.AppendLineResDecod(string.Format(" CRC: {0}", CHexTools.ConvertBytesToHexString(temp.GetCRC_B())));

      // The raw ATQB text goes to ExecuteGetResultNative after the decoded fields have been
      // logged.
      ExecuteGetResultNative(response.ToString());
    }

    #endregion
  }
}
