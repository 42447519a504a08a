/*
 * Sends a raw ISO 14443 Type B frame through the protocol-level SendFrameProtocol call and can
 * check the answer against an expected frame. HexFrame, Size, OutHexFrame and OutSize come from
 * CR14443_SendFrame. The Visible override returns false for this command. CloneWithoutType
 * converts it back into the plain base command.
 */
namespace LanraRa.ScriptCommand.R14443.TypeB
{
  using System.Xml.Serialization;

  using MPModel.Enums;
  using MPModel.Exceptions;

  using MPSDK;
  using MPSDK.Protocol;
  using MPSDK.SmartCard;
  using MPSDK.Tools;

  using LanraRa.ScriptCommand.Bases;
  using LanraRa.ScriptCommand.Interfaces;

  public class CR14443_B_SendFrame : CR14443_SendFrame, IScriptCommand
  {
    #region Fields

    private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Send Frame Protocol" };

    #endregion

    #region Properties

    [XmlIgnore]
    public override EScriptCommandType ScriptCommandType
    {
      get
      {
        return EScriptCommandType.ScriptContactLessTypeBCommand;
      }
    }

    [XmlIgnore]
    public override string DefaultName
    {
      get
      {
        return "ISO14443    ".Trim() + " Type B:Send Frame Protocol";
      }
    }

    [XmlIgnore]
    public override bool Visible
    {
      get
      {
        return false;
      }
    }

    #endregion

    public override bool Exists(ICoupler coupler)
    {
      if (coupler == null)
      {
        return false;
      }
      if (!(coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess) is IR14443_TypeB))
      {
        return false;
      }

      return true;
    }

    public override string[] Arborescence
    {
      get
      {
        return _arborescence;
      }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      // Frame data and the expected return code are copied onto a new Type B frame command.
      var clone = new CR14443_B_SendFrame
                    {
                      Name = Name, 
                      HexFrame = HexFrame, 
                      Size = Size,
                      OutHexFrame = OutHexFrame, 
                      OutSize = OutSize, 
                      ExpectedReturnCode = ExpectedReturnCode
                    };
      return clone;
    }

    public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
    {
      IR14443_TypeB device = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess);

      // Size is passed alongside the hex text, and the response is logged with "-" as the
      // separator before any check takes place.
      CFrame response = device.SendFrameProtocol(HexFrame, Size);
      Result.AppendLine(string.Format(" Received frame:{0}", response.ToString("-")));

      // An OutSize of 0 skips the check, so any response passes. Otherwise a response that does
      // not match OutHexFrame aborts the command with a CMPException after the received frame has
      // already been logged.
      if ((OutSize != 0) && (!CStringTools.EqualsWithChar(OutHexFrame, response.ToString(), "xX", true)))
      {
        throw new CMPException(EErrorCode.SCRIPT__CMD_PARAM, "",
          "CR14443_B_SendFrame.ExecuteNative -> Expected frame:  " + OutHexFrame, null);
      }

      return;
    }

    public override IScriptCommand CloneWithoutType()
    {
      // Builds a plain CR14443_SendFrame with the same frame data and Commented flag, so the Type
      // B overrides in this class no longer apply to the copy.
      var clone = new CR14443_SendFrame
                    {
                      Name = Name, 
                      HexFrame = HexFrame, 
                      Size = Size,
                      OutHexFrame = OutHexFrame, 
                      OutSize = OutSize, 
                      ExpectedReturnCode = ExpectedReturnCode, 
                      Commented = Commented
                    };

      return clone;
    }
  }
}
