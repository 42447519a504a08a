/*
 * Script command that sets a timeout, in milliseconds, that the R7816 interface applies while the
 * card keeps answering with NULL bytes or S(WTX) blocks. Param is a long, edited through an
 * up-down field bounded to 0..0xFFFFFFFF. Every change refreshes the description, and execution
 * writes Param to the R7816_TIMEOUT_NULL_BYTE protocol parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816;

namespace LanraRa.ScriptCommand.R7816.OutStandard
{
  public class CR7816_TimeoutNullByte : CAbstractCommand, IScriptCommand
  {
    /// <summary>
    /// Stored as a long so values up to 0xFFFFFFFF fit; defaults to 0.
    /// </summary>
    [XmlElement]
    private long m_param = 0;
    public long Param
    {
      get { return m_param; }
      set
      {
        m_param = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }


    #region ICommand implementations
    /// <summary>
    /// Command name.
    /// </summary>
    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":Timeout Null Byte"; }
    }

    [XmlIgnore]
    public override string InParameter
    {
      // For example, 1500 shows as "Timeout: 1,500" followed by the millisecond unit. The
      // invariant culture fixes the separator.
      get { return "Timeout: " + m_param.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millisecond; }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      List<PropertyField> properties;

      // The bounds 0 and 0xFFFFFFFF span exactly the uint range, so any value allowed here
      // survives the cast in ExecuteNative.
      var field = new LongNumericUpDownField("Null Byte Timeout",
                            "Timeout value, expressed in ms",
                            PropertyHelper<CR7816_TimeoutNullByte>.GetProperty(t => t.Param), FieldType.LongNumericUpDown, 0, 0xFFFFFFFF, this)
              {
                Unit = "ms"
              };

      properties = new List<PropertyField> { field };

      return properties;
    }

    private readonly string[] m_arborescence = new string[] { "ISO7816", "Configure", "Timeout Null Byte" };

    public override bool Exists(ICoupler coupler)
    {
      // Returns false for a null coupler, and otherwise true only when the R7816 interface is an
      // IR7816.
      if (coupler == null) return false;
      var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
      return p1 != null;
    }

    public override string ToolTipText
    {
      get { return "Timeout Null Byte"; }
    }

    public override string DescriptionText
    {
      get
      {
        return "In T=0 (respectively in T=1), a card may send a NULL byte (0x60) (respectively a S(WTX) " +
                   "block) without limit, then hanging the terminal. This value is used to set a " +
                   "time out, expressed in ms, while waiting the card response.";
      }
    }

    public override string[] Arborescence
    {
      get { return m_arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      IScriptCommand cmd = new CR7816_TimeoutNullByte();

      cmd.Name = Name;
      // Param is copied through its setter, so the clone raises its own description-changed event.
      cmd.ExpectedReturnCode = ExpectedReturnCode;

      (cmd as CR7816_TimeoutNullByte).Param = m_param;

      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      // Within the field's range, the (uint) cast keeps the value unchanged; for example,
      // 0xFFFFFFFF stays 4,294,967,295.
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_TIMEOUT_NULL_BYTE, (uint)m_param);
    }

    #endregion
  }
}
