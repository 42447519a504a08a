/*
 * Sends an ISO 14443 Type B slot marker for one slot after a REQB, then splits the returned answer
 * into ATQB fields by fixed character positions. The slot number defaults to 2, and the editor
 * limits it to 2..16. Unlike the Request and Wake Up commands, this command logs the fields but
 * leaves CPersistentContext unchanged.
 */
namespace LanraRa.ScriptCommand.R14443.TypeB
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  using MPSDK;
  using MPSDK.Protocol;

  using LanraRa.ScriptCommand.Bases;
  using LanraRa.ScriptCommand.Interfaces;
  using LanraRa.ScriptCommand.PropertyParameters;

  public class CR14443_B_SlotMarker : CAbstractCommand, IScriptCommand
  {
    #region Fields

    private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Slot Marker" };
    /// <summary>
    /// Starts at 2, the lowest value the editor allows.
    /// </summary>
    private int _slotNumber = 2;

    #endregion

    #region Properties

    [XmlElement]
    public int SlotNumber
    {
      get
      {
        return _slotNumber;
      }

      set
      {
        if (_slotNumber != value)
        {
          _slotNumber = value;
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

    public override IEnumerable<PropertyField> GetProperties()
    {
      // The numeric field allows 2 through 16, matching the help text that puts slot 1 outside
      // this command.
      var temp = new List<PropertyField>
      {
        new NumericUpDownField(
          "Slot Number",
          "Slot number : 2 to N (N is the number of slots coded in the command REQB)",
          PropertyHelper<CR14443_B_SlotMarker>.GetProperty(t => t.SlotNumber), FieldType.NumericUpDown, 2, 16, this),
      };

      return temp;
    }

    #region IScriptNote Members

    [XmlIgnore]
    public override string DefaultName
    {
      get
      {
        return "ISO14443    ".Trim() + " Type B:Slot Marker";
      }
    }

    [XmlIgnore]
    public override string InParameter
    {
      get
      {
        var parameter = string.Empty;
        // For the default, this gives "Slot number: 2".
        parameter += "Slot number: " + _slotNumber;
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
      // Uses the same generic-interface type test as the other Type B commands; a null interface
      // also fails it.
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
        return "Slot Marker";
      }
    }

    public override string DescriptionText
    {
      get
      {
        return "This command can be called after a request B to detect a response in one of the N.";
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
      // Name, expected return code and slot number are copied through the setters.
      var clone = new CR14443_B_SlotMarker
                    {
                      Name = Name,
                      ExpectedReturnCode = ExpectedReturnCode,
                      SlotNumber = _slotNumber
                    };
      return clone;
    }

    public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR14443_TypeB device = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLess);

      // The lines below need a string of at least 28 characters; a shorter one makes Substring
      // throw ArgumentOutOfRangeException.
      string response = device.SlotMarker(_slotNumber);
      Result.AppendLine(string.Format(" ATQB: {0}", response));
      // Positions count hex characters. The first 2 are skipped, the PUPI is characters 2-9 (4
      // bytes), application data is 10-17, protocol info is 18-23 (3 bytes) and the CRC is 24-27.
      Result.AppendLine(string.Format(" PUPI: {0}", response.Substring(2, 8)));
      Result.AppendLine(string.Format(" Application Data: {0}", response.Substring(10, 8)));
      Result.AppendLine(string.Format(" Protocol info: {0}", response.Substring(18, 6)));
      Result.AppendLine(string.Format(" CRC: {0}", response.Substring(24, 4)));
      return;
    }
  }
}
