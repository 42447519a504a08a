/*
 * Script command that chooses whether the R7816 interface powers the card off when the ATR step
 * fails. Param holds 0 or 1, picked through a radio-button field that maps "On" to 0 and "Off" to
 * 1. Every change refreshes the description. Execution passes Param unchanged to the
 * R7816_ATI_POW_OFF_FOR_ALL protocol parameter.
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
  public class CR7816_PowerOffOnAtrError : CAbstractCommand, IScriptCommand
  {
    /// <summary>
    /// Defaults to 0, which is shown as ON.
    /// </summary>
    [XmlElement]
    private int _param;

    public int Param
    {
      get { return _param; }
      set
      {
        _param = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    #region ICommand implementations

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":Power Off on ATR Error"; }
    }

    [XmlIgnore]
    public override string InParameter
    {
      // Only 0 reads as ON; 1 or any other value reads as OFF, which agrees with the radio
      // mapping.
      get { return "Power State: " + ((Param == 0) ? "ON" : "OFF"); }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      List<PropertyField> properties;

      // The mapping pairs each radio label with the value stored in Param, so selecting "Off" sets
      // Param to 1.
      var field = new RadioButtonPropertyField("Power state after ATR Error",
                            "If value passed is OFF, voltages on all pin remain applied after Activation " +
                            "sequence, even if the function return an error (time out, invalid ATR…).\r\n" +
                            "If value passed is ON, the deactivation sequence is called if the Activation " +
                            "command returns an error.",
                            PropertyHelper<CR7816_PowerOffOnAtrError>.GetProperty(t => t.Param),
                             true,
                             this)
              {
                ValueMapping = new Dictionary<string, object> { { "On", 0 }, { "Off", 1 } }
              };

      properties = new List<PropertyField> { field };

      return properties;
    }

    private readonly string[] _arborescence = new string[] { "ISO7816", "Configure", "Power Off on ATR Error" };

    public override bool Exists(ICoupler coupler)
    {
      // Returns false for a null coupler, and otherwise true only when the coupler's R7816
      // interface is an IR7816.
      if (coupler == null) return false;
      var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
      return p1 != null;
    }

    public override string ToolTipText
    {
      get { return "Power Off on ATR Error"; }
    }

    public override string DescriptionText
    {
      get { return "If enabled, deactivates the card when an error is detected in the ATR."; }
    }

    public override string[] Arborescence
    {
      get { return _arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      IScriptCommand cmd = new CR7816_PowerOffOnAtrError();
      cmd.Name = Name;
      // Param is copied through its setter, so the clone notifies its own listeners.
      cmd.ExpectedReturnCode = ExpectedReturnCode;
      (cmd as CR7816_PowerOffOnAtrError).Param = _param;
      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      // The int is cast straight to uint; through the radio mapping it is 0 or 1.
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_ATI_POW_OFF_FOR_ALL, (uint)_param);
    }

    #endregion
  }
}
