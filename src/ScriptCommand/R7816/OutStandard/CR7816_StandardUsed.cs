/*
 * Script command that selects which standard the R7816 interface uses to compute its timings.
 * Param holds the integer value of an EStandard member. The radio-button field lists every member
 * of that enum by name, so the choices follow the enum's members. Execution writes Param to the
 * R7816_STANDARD protocol parameter, and each change of Param refreshes the description.
 */
using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816;

namespace LanraRa.ScriptCommand.R7816.OutStandard
{
  public class CR7816_StandardUsed : CAbstractCommand, IScriptCommand
  {
    /// <summary>
    /// Defaults to 0, which the description text lists as STD_ISO_7816.
    /// </summary>
    [System.Xml.Serialization.XmlElement]
    private int m_param = 0;

    public int Param
    {
      get { return m_param; }
      set
      {
        m_param = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    #region ICommand Implementations

    /// <summary>
    /// Command name.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":Standard Used"; }
    }

    [System.Xml.Serialization.XmlIgnore]
    public override string InParameter
    {
      // Enum.GetName returns null for a value that no EStandard member has, and the concatenation
      // then gives just "Standard: ".
      get { return "Standard: " + Enum.GetName(typeof(EStandard), m_param); }
    }

    [System.Xml.Serialization.XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      List<PropertyField> properties;

      var field = new RadioButtonPropertyField("Standard",
                            "Defines the standard used to compute the timings",
                            PropertyHelper<CR7816_StandardUsed>.GetProperty(t => t.Param), true, this);

      field.ValueMapping = new Dictionary<string, object>();

      // Each member's name becomes a radio label mapped to its numeric value. For example,
      // choosing a member whose value is 1 stores 1 in Param.
      foreach (object val in Enum.GetValues(typeof(EStandard)))
      {
        field.ValueMapping.Add(val.ToString(), (int)val);
      }

      properties = new List<PropertyField> { field };

      return properties;
    }

    private readonly string[] m_arborescence = new string[] { "ISO7816", "Configure", "Standard Used" };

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
      get { return "Standard Used"; }
    }

    public override string DescriptionText
    {
      get { return "The allowed parameters are:\n" + "-STD_ISO_7816 (0): The timing are computed from\n" + 
                   "ISO7816 standard.\n" + "-STD_EMV_2000 (1): The timing are computed from\n" +
                   "EMV 2000 specification.\n" + "-STD_3GPP (2):The timings are computed from 3GPP\n" +
                   "specification."; }
    }

    public override string[] Arborescence
    {
      get { return m_arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      IScriptCommand cmd = new CR7816_StandardUsed();

      cmd.Name = Name;
      // Param is copied through its setter, which raises the clone's description-changed event.
      cmd.ExpectedReturnCode = ExpectedReturnCode;

      (cmd as CR7816_StandardUsed).Param = m_param;

      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      // Sent as uint without checking that it matches an EStandard member.
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_STANDARD, (uint)m_param);
    }

    #endregion
  }
}
