/*
 * Specializes the ISO14443 S(Parameters) script command for type A by reporting the type A command
 * kind, a fixed default name and no tree-view path, and it can copy itself either as this type A
 * class or as the plain base class.
 */
using MPSDK.Protocol;
using LanraRa.ScriptCommand.Interfaces;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
  public class CR14443_A_SParameters : CR14443_SParameters
  {
    public override string[] Arborescence
    {
      get
      {
        // A new empty array is returned on each call, so this command adds no classification nodes
        // to the tree.
        return new string[0];
      }
    }

    [XmlIgnore]
    public override EScriptCommandType ScriptCommandType
    {
      get
      {
        return EScriptCommandType.ScriptContactLessTypeACommand;
      }
    }

    [XmlIgnore]
    public override string DefaultName
    {
      get
      {
        // Trimming the padded literal gives the name "ISO14443:S(Parameters)".
        return "ISO14443    ".Trim() + ":S(Parameters)";
      }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      // The copy is created as CR14443_A_SParameters, and its frame, sizes and expected return code
      // are copied one by one. Commented is not copied here.
      CR14443_SParameters clone = new CR14443_A_SParameters();
      clone.Name = this.Name;
      clone.HexFrame = this.HexFrame;
      clone.Size = this.Size;
      clone.OutHexFrame = this.OutHexFrame;
      clone.OutSize = this.OutSize;
      clone.ExpectedReturnCode = this.ExpectedReturnCode;
      return clone;
    }

    public override IScriptCommand CloneWithoutType()
    {
      // The copy is the base class, so it loses the type A overrides above, and unlike
      // CloneWithSameArgs it also carries Commented over.
      CR14443_SParameters clone = new CR14443_SParameters();
      clone.Name = this.Name;
      clone.HexFrame = this.HexFrame;
      clone.Size = this.Size;
      clone.OutHexFrame = this.OutHexFrame;
      clone.OutSize = this.OutSize;
      clone.ExpectedReturnCode = this.ExpectedReturnCode;
      clone.Commented = this.Commented;
      return clone;
    }
  }
}
