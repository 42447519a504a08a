/*
 * Script command that turns the R7816 protocol timeout on or off. Param stores 1 for ON and 0 for
 * OFF and is edited through a radio-button field with the matching mapping. Each change refreshes
 * the description. Execution writes Param to the R7816_PROTOCOL_TIMEOUT protocol parameter.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816;

namespace LanraRa.ScriptCommand.R7816.OutStandard
{
  public class CR7816_ProtocolTimeout : CAbstractCommand, IScriptCommand
  {
    [XmlElement]
    private int m_param = 1; //ON by default

    public int Param
    {
      get { return m_param; }
      set
      {
        m_param = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    #region ICommand implementations

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":Protocol Timeout"; }
    }

    [XmlIgnore]
    public override string InParameter
    {
      // Only 0 reads as OFF; any other value, not just 1, reads as ON.
      get { return "Protocol Timeout: " + ((Param == 0) ? "OFF" : "ON"); }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      List<PropertyField> properties;

      var field = new RadioButtonPropertyField("Protocol Timeout", "This parameter is used to enable (ON) or disable (OFF) the " +
          "transmission of R(NAK) block in case of detection of an error in a received " +
          "block during the management of the half duplex 14443-4 protocol.",
                            PropertyHelper<CR7816_ProtocolTimeout>.GetProperty(t => t.Param), true, this);
      // The values run the opposite way from the Power Off on ATR Error command: here "On" maps to
      // 1 and "Off" to 0.
      field.ValueMapping = new Dictionary<string, object>();
      field.ValueMapping.Add("On", 1);
      field.ValueMapping.Add("Off", 0);

      properties = new List<PropertyField> { field };

      return properties;
    }

    private readonly string[] m_arborescence = new string[] { "ISO7816", "Configure", "Protocol Timeout" };

    public override bool Exists(ICoupler coupler)
    {
      // Returns false for a null coupler instead of throwing, and true only if the R7816 interface
      // is an IR7816.
      if (coupler == null) return false;
      var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
      return p1 != null;
    }

    public override string ToolTipText
    {
      get { return "Protocol Timeout"; }
    }

    public override string DescriptionText
    {
      get { return "If disable, the device will ignore protocol timeouts and won't raise any errors in " +
                   "such case. Default : Enabled."; }
    }

    public override string[] Arborescence
    {
      get { return m_arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      IScriptCommand cmd = new CR7816_ProtocolTimeout();
      cmd.Name = Name;
      // Param is copied through its setter, which raises the clone's description-changed event.
      cmd.ExpectedReturnCode = ExpectedReturnCode;
      (cmd as CR7816_ProtocolTimeout).Param = m_param;
      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      // Sent as uint with no range check; through the radio mapping the value is 0 or 1.
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_PROTOCOL_TIMEOUT, (uint)m_param);
    }

    #endregion
  }
}
