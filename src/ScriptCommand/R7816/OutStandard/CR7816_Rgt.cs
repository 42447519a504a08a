/*
 * Script commands that set ISO 7816 return guard times. CR7816_Rgt sends the general RGT, and its
 * two subclasses send RGT1 and RGT2. The subclasses reuse the base's Param, property field, Exists
 * and clone logic. They change only the defaults, labels, path and the protocol parameter id
 * written by ExecuteNative. Their constructors run after the base field initializers, so they
 * replace the base default of 12 etu with 4464 clock cycles. Every Param or Unit change raises
 * OnUserInterfaceDescriptionChanged.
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

  public class CR7816_Rgt : CAbstractCommand, IScriptCommand
  {
    /// <summary>
    /// Protected so the subclass constructors can replace the default of 12.
    /// </summary>
    [XmlElement]
    protected int m_param = 12;

    /// <summary>
    /// Lower bound exposed through MinimumParam: 10 here and 1 in both subclasses. The up-down
    /// field built by GetProperties uses its own range of 0 to 10,000,000.
    /// </summary>
    [XmlIgnore]
    protected int m_paramMinValue = 10;
    [XmlIgnore]
    public int MinimumParam
    {
      get { return m_paramMinValue; }
    }

    public int Param
    {
      get { return m_param; }
      set
      {
        m_param = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Unit label. The base InParameter always appends CMeasureUnitValues.Etu, whereas the RGT1 and
    /// RGT2 texts append this field.
    /// </summary>
    [XmlIgnore]
    protected string m_unit = "etu";

    public string Unit
    {
      get { return m_unit; }
      set
      {
        m_unit = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }



    #region ICommand implementations

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":RGT"; }
    }

    [XmlIgnore]
    public override string InParameter
    {
      // For example, the default 12 displays as "RGT: 12" followed by the etu unit, formatted with
      // the invariant culture.
      get { return "RGT: " + m_param.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu; }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      List<PropertyField> properties;

      // The subclasses use this same field, and its unit label is fixed at "etu" whatever m_unit
      // holds.
      var field = new NumericUpDownField("Return Guard Time",
                            "Interval between the leading edge of the last character sent by the card " +
                            "and the leading edge of the first character sent by the terminal.",
                            PropertyHelper<CR7816_Rgt>.GetProperty(t => t.Param), FieldType.NumericUpDown, 0, 10000000, this)
              {
                Unit = "etu"
              };

      properties = new List<PropertyField> { field };

      return properties;
    }

    private readonly string[] _arborescence = new string[] { "ISO7816", "Configure", "RGT" };

    public override bool Exists(ICoupler coupler)
    {
      if (coupler == null) return false;
      var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
      return p1 != null;
    }

    public override string ToolTipText
    {
      get { return "RGT"; }
    }

    public override string DescriptionText
    {
      get { return "Select a new value for the Return Guard Time, expressed in clock cycles. " +
                    "See User Manual for a definition of the RGT."; }
    }

    public override string[] Arborescence
    {
      get { return _arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      // Subclasses inherit this method, so the clone is created from the runtime type
      // (CR7816_Rgt, CR7816_Rgt1 or CR7816_Rgt2).
      IScriptCommand cmd = (IScriptCommand)Activator.CreateInstance(GetType());

      // Only Name, ExpectedReturnCode and Param are copied. Unit and the minimum come from the
      // subtype's constructor, which CreateInstance runs through the public parameterless
      // constructor.
      cmd.Name = Name;
      cmd.ExpectedReturnCode = ExpectedReturnCode;

      (cmd as CR7816_Rgt).Param = m_param;

      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      // Parameter id R7816_RGT; the subclasses override this method to send their own ids.
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_RGT, (uint)m_param);
    }

    #endregion
  }

  public class CR7816_Rgt1 : CR7816_Rgt
  {
    private readonly string[] _arborescence = new string[] { "ISO7816", "Configure", "RGT 1" };

    /// <summary>
    /// Runs after CR7816_Rgt's field initializers, so these assignments replace the base defaults
    /// for RGT1.
    /// </summary>
    public CR7816_Rgt1()
    {
      m_paramMinValue = 1;
      m_param = 4464;
      m_unit = CMeasureUnitValues.ClockCycles;
    }

    #region ICommand Implementations

    [XmlIgnore]
    public override string InParameter
    {
      // Uses m_unit, so the default 4464 reads "RGT1: 4,464" followed by the clock-cycle unit.
      get { return "RGT1: " + m_param.ToString("N0", CultureInfo.InvariantCulture) + m_unit; }
    }

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":RGT 1"; }
    }

    public override string[] Arborescence
    {
      get { return _arborescence; }
    }

    public override string DescriptionText
    {
      get
      {
        return "RGT1 is defined as the interval between the leading edge of the procedure " +
               "byte sent by the card and the leading edge of the first data byte sent " +
               "by the terminal.";
      }
    }

    /// <summary>
    /// Writes Param to R7816_RGT1 without calling base.ExecuteNative.
    /// </summary>
    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_RGT1, (uint)m_param);
    }

    #endregion ICommand Implementations
  }

  public class CR7816_Rgt2 : CR7816_Rgt
  {
    private readonly string[] _arborescence = new string[] { "ISO7816", "Configure", "RGT 2" };

    /// <summary>
    /// Same defaults as CR7816_Rgt1: minimum 1, value 4464 and the clock-cycle unit.
    /// </summary>
    public CR7816_Rgt2()
    {
      m_paramMinValue = 1;
      m_param = 4464;
      m_unit = CMeasureUnitValues.ClockCycles;
    }

    #region ICommand Implementations

    [XmlIgnore]
    public override string InParameter
    {
      // Same format as RGT1, with the "RGT2" label, so 4464 reads "RGT2: 4,464" plus the unit.
      get { return "RGT2: " + m_param.ToString("N0", CultureInfo.InvariantCulture) + m_unit; }
    }

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":RGT 2"; }
    }

    public override string[] Arborescence
    {
      get { return _arborescence; }
    }

    public override string DescriptionText
    {
      get
      {
        return "RGT2 is defined as the interval between the leading edge of the last status " +
                     "byte sent by the card and the leading edge of the first byte of the next " +
                     "command sent by the terminal.";
      }
    }

    /// <summary>
    /// Sends Param under R7816_RGT2 and, like CR7816_Rgt1, does not call base.ExecuteNative.
    /// </summary>
    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_RGT2, (uint)m_param);
    }

    #endregion ICommand Implementations
  }

}
