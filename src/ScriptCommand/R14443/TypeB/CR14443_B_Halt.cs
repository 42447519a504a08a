/*
 * Sends the ISO 14443 Type B HLTB command to the card whose PUPI is held in
 * CPersistentContext.NativePupiVar. The Request and Wake Up commands fill that value from each
 * ATQB they decode, so one of them is expected to run earlier in a script. Both Exists and
 * ExecuteNative look up the generic contactless protocol interface and treat it as IR14443_TypeB.
 * The Identifier setting is serialized and cloned along with the name and expected return code.
 */
namespace LanraRa.ScriptCommand.R14443.TypeB
{
  using System;
  using System.Xml.Serialization;

  using MPSDK;
  using MPSDK.Protocol;

  using LanraRa.ScriptCommand.Bases;
  using LanraRa.ScriptCommand.Interfaces;

  public class CR14443_B_Halt : CAbstractCommand, IScriptCommand
  {
    #region Fields
    private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Halt" };
    private string _identifier;
    #endregion

    #region Properties

    [XmlElement]
    public string Identifier
    {
      get
      {
        return _identifier;
      }

      set
      {
        if (_identifier != value)
        {
          _identifier = value;
          OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
      }
    }

    [XmlIgnore]
    public override EScriptCommandType ScriptCommandType
    {
      get
      {
        return EScriptCommandType.ScriptContactLessTypeBCommand;
      }
    }

    #endregion


    #region IScriptNote Members

    [XmlIgnore]
    public override string DefaultName
    {
      get
      {
        // Trimming the padded literal gives "ISO14443 Type B:Halt".
        return "ISO14443    ".Trim() + " Type B:Halt";
      }
    }

    [XmlIgnore]
    public override string InParameter
    {
      get
      {
        var parameter = string.Empty;
        return parameter;
      }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get
      {
        return string.Empty;
      }
    }

    #endregion
    public override bool Exists(ICoupler coupler)
    {
      if (coupler == null)
      {
        return false;
      }
      // Type B commands fetch the generic contactless interface and test its type, whereas Type A
      // has its own interface key. A null interface also fails the is test.
      if (!(coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess) is IR14443_TypeB))
      {
        return false;
      }

      return true;
    }

    public override string ToolTipText
    {
      get
      {
        return "Halt";
      }
    }

    public override string DescriptionText
    {
      get
      {
        return "The HLTB Command is used to set a type B card in HALT state and stop responding to a REQB. After answering to this command the PICC shall ignore any commands except the WUPB Command.";
      }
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
      // Name, expected return code and Identifier are copied through the setters onto a fresh
      // command.
      var clone = new CR14443_B_Halt
                    {
                      Name = Name, 
                      ExpectedReturnCode = ExpectedReturnCode,
                      Identifier = _identifier
                    };
      return clone;
    }

    public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      // The cast throws InvalidCastException on a coupler for which Exists returns false.
      IR14443_TypeB device = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess);      
      // The PUPI comes from shared context and not from this command's settings, so it is whatever
      // the most recently decoded ATQB stored.
      device.HaltB(CPersistentContext.NativePupiVar);    
      return;
    }
  }
}
